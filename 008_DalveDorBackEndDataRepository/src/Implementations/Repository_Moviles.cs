/*
 * Manages delivery devices and the positions they report, with soft deletion through the activo
 * flag. Every read and update here on Moviles by id or code sees only rows with activo = 1. Create
 * and update first run ValidarMovil on the same connection, which trims the text fields in place
 * and rejects an identification code already used by another active device. InformarUbicacion
 * finds the device by code, inserts the position and copies it onto the device row in one
 * transaction, so the history and the last position change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Moviles : IRepository_Moviles
    {
        public List<VIEW_Moviles_DTO> ObtenerMoviles(CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_Moviles_DTO>("SELECT * FROM VIEW_Moviles WHERE activo = 1 ORDER BY descripcion").ToList();
            }
        }

        public MovilDTO ObtenerMovil(int movilId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // None for a new device: its page asks for the drivers and states with movilId 0.
                return conexion.QuerySingleOrDefault<MovilDTO>("SELECT * FROM Moviles WHERE id = @movilId AND activo = 1", new { movilId });
            }
        }

        public MovilDTO Create_Movil(MovilDTO movil)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                ValidarMovil(conexion, movil);
                // NULLIF stores an unset state or driver (0) as NULL. last_insert_rowid() returns
                // the new SQLite row id as a long, which is narrowed to int. activo is always
                // inserted as 1, whatever the DTO holds.
                movil.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Moviles (descripcion, numeroTelefono, codigoIdentificacionDeMovil, activo, ultimaUbicacionEstado_ids, repartidor_id) " +
                    "VALUES (@descripcion, @numeroTelefono, @codigoIdentificacionDeMovil, 1, NULLIF(@ultimaUbicacionEstado_ids, 0), NULLIF(@repartidor_id, 0)); SELECT last_insert_rowid();",
                    movil);
            }
            // Mirrors the literal 1 written by the insert.
            movil.activo = true;
            return movil;
        }

        public void Update_Movil(MovilDTO movil)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                ValidarMovil(conexion, movil);
                // Zero affected rows means the id does not exist or is already deactivated.
                // Validation runs first, so a bad code is reported before a missing device.
                if (conexion.Execute(
                    "UPDATE Moviles SET descripcion = @descripcion, numeroTelefono = @numeroTelefono, codigoIdentificacionDeMovil = @codigoIdentificacionDeMovil, " +
                    "ultimaUbicacionEstado_ids = NULLIF(@ultimaUbicacionEstado_ids, 0), repartidor_id = NULLIF(@repartidor_id, 0) WHERE id = @id AND activo = 1",
                    movil) == 0)
                    throw new Exception("No existe el móvil " + movil.id);
            }
            movil.activo = true;
        }

        public void Delete_Movil(int movil_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Routes and the positions it posted keep the device's id, so it is deactivated rather than deleted.
                if (conexion.Execute("UPDATE Moviles SET activo = 0 WHERE id = @movil_id AND activo = 1", new { movil_id }) == 0)
                    throw new Exception("No existe el móvil " + movil_id);
            }
        }

        /// <summary>
        /// Stores a position posted by the device with that code and makes it the device's last position.
        /// </summary>
        public void InformarUbicacion(UbicacionesMovile_DTO ubicacion, string codigoIdentificacionMovil)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Only active devices can report. An unknown or deactivated code throws, and the
                // transaction is disposed without a commit.
                var movil = conexion.QueryFirstOrDefault<MovilDTO>(
                    "SELECT * FROM Moviles WHERE codigoIdentificacionDeMovil = @codigoIdentificacionMovil AND activo = 1", new { codigoIdentificacionMovil }, transaccion);
                if (movil == null)
                    throw new Exception("No existe el móvil con el código " + codigoIdentificacionMovil);

                ubicacion.movilId = movil.id;
                // A position posted without a driver takes the device's current driver, or 0 when
                // the device has none. Unlike Moviles, this insert has no NULLIF, so 0 is stored
                // as is.
                if (ubicacion.repartidor_id == 0)
                    ubicacion.repartidor_id = movil.repartidor_id ?? 0;
                // A position with no timestamp gets the server time.
                if (ubicacion.fechaHora == default(DateTime))
                    ubicacion.fechaHora = Misc.DateNow();
                ubicacion.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO UbicacionesMoviles (longitud, latitud, fechaHora, movilId, repartidor_id, reparto_id, hojaDeRuta_id, estadoMovil_ids) " +
                    "VALUES (@longitud, @latitud, @fechaHora, @movilId, @repartidor_id, @reparto_id, @hojaDeRuta_id, @estadoMovil_ids); SELECT last_insert_rowid();",
                    ubicacion, transaccion);
                // Each report overwrites the device's last-position fields, even when its
                // fechaHora is older than the one already stored.
                conexion.Execute(
                    "UPDATE Moviles SET ultimaUbicacionLatitud = @latitud, ultimaUbicacionLongitud = @longitud, ultimaUbicacionFechaHora = @fechaHora, " +
                    "ultimaUbicacionEstado_ids = @estadoMovil_ids WHERE id = @movilId",
                    ubicacion, transaccion);
                // Both writes take effect only here. Leaving the using block before this line
                // discards them.
                transaccion.Commit();
            }
        }

        public List<VIEW_UbicacionesDeMoviles_DTO> ObtenerUbicacionesDeMovil(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Ordering by time and then id returns one route sheet's positions in the order
                // the path was travelled.
                return conexion.Query<VIEW_UbicacionesDeMoviles_DTO>(
                    "SELECT * FROM VIEW_UbicacionesDeMoviles WHERE hojaDeRuta_id = @hojaDeRutaId ORDER BY fechaHora, id", new { hojaDeRutaId }).ToList();
            }
        }

        /// <summary>
        /// The device reports its positions by its identification code, so the code is unique among active devices.
        /// </summary>
        private static void ValidarMovil(System.Data.IDbConnection conexion, MovilDTO movil)
        {
            // A null DTO or a blank description or code is rejected before any query runs.
            if (movil == null || string.IsNullOrWhiteSpace(movil.descripcion) || string.IsNullOrWhiteSpace(movil.codigoIdentificacionDeMovil))
                throw new Exception("La descripción y el código de identificación del móvil son obligatorios");
            // Trimming comes before the uniqueness check, so " ABC " and "ABC" collide. The caller
            // then stores the trimmed values, because it passes on the same object.
            movil.descripcion = movil.descripcion.Trim();
            movil.codigoIdentificacionDeMovil = movil.codigoIdentificacionDeMovil.Trim();
            // id <> @id keeps a device from matching itself on update. On create the id is
            // normally 0, so every active device is compared.
            if (conexion.ExecuteScalar<long>(
                "SELECT COUNT(*) FROM Moviles WHERE codigoIdentificacionDeMovil = @codigoIdentificacionDeMovil AND id <> @id AND activo = 1", movil) > 0)
                throw new Exception("Ya existe un móvil con el código " + movil.codigoIdentificacionDeMovil);
        }
    }
}
