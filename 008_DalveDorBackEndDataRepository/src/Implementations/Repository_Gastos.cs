/*
 * Stores and reads a route's expenses in GastosReparto, each tied to a route sheet (a HojasDeRuta
 * row) rather than directly to the route. Create and update take a route id and a date and resolve
 * them through HojaDeRuta to the sheet id. That id is written onto the DTO before the SQL runs, so
 * the sheet must already exist. Each method opens and disposes its own connection, and a missing
 * row on read, update or delete surfaces as an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    /// <summary>
    /// Expenses of a route on a date, kept on that route's sheet of the date.
    /// </summary>
    public class Repository_Gastos : IRepository_Gastos
    {
        /// <summary>
        /// Column list for reads of a single expense; callers append the WHERE clause.
        /// </summary>
        private const string SELECT_GASTO = "SELECT id, tipoGasto_ids, monto, hojaDeRuta_id, descripcionGasto FROM GastosReparto";

        public GastosReparto_DTO Create_Gasto(GastosReparto_DTO gasto, int idReparto, DateTime fechaReparto)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Overwrites any sheet id the caller set, and throws before inserting when the
                // route has no live sheet that day.
                gasto.hojaDeRuta_id = HojaDeRuta(conexion, idReparto, fechaReparto);
                // The insert and last_insert_rowid run as one batch on the same connection, so the
                // id read back is this row's; the caller's DTO is returned with it filled in.
                gasto.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO GastosReparto (tipoGasto_ids, monto, hojaDeRuta_id, descripcionGasto) VALUES (@tipoGasto_ids, @monto, @hojaDeRuta_id, @descripcionGasto); " +
                    "SELECT last_insert_rowid();", gasto);
            }
            return gasto;
        }

        public void Delete_Gasto(int itemId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                if (conexion.Execute("DELETE FROM GastosReparto WHERE id = @itemId", new { itemId }) == 0)
                    throw new Exception("No existe el gasto " + itemId);
            }
        }

        public List<VIEW_GastosReparto> GetAllGastos(int repartoId, DateTime fecha)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // date() on both sides compares only the day, so a sheet dated 14:30 matches a
                // fecha at any time on that date.
                return conexion.Query<VIEW_GastosReparto>(
                    "SELECT * FROM VIEW_GastosReparto WHERE reparto_id = @repartoId AND date(fechaRuta) = date(@fecha) ORDER BY id", new { repartoId, fecha = fecha.Date }).ToList();
            }
        }

        public GastosReparto_DTO GetGastoById(int itemId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var gasto = conexion.QuerySingleOrDefault<GastosReparto_DTO>(SELECT_GASTO + " WHERE id = @itemId", new { itemId });
                if (gasto == null)
                    throw new Exception("No existe el gasto " + itemId);
                return gasto;
            }
        }

        public void Update_Gasto(GastosReparto_DTO gasto, int idReparto, DateTime fechaReparto)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Resolving the sheet again means changing the date moves the expense onto that
                // day's sheet of the route.
                gasto.hojaDeRuta_id = HojaDeRuta(conexion, idReparto, fechaReparto);
                if (conexion.Execute(
                    "UPDATE GastosReparto SET tipoGasto_ids = @tipoGasto_ids, monto = @monto, hojaDeRuta_id = @hojaDeRuta_id, descripcionGasto = @descripcionGasto WHERE id = @id",
                    gasto) == 0)
                    throw new Exception("No existe el gasto " + gasto.id);
            }
        }

        private static long HojaDeRuta(IDbConnection conexion, int reparto_id, DateTime fecha)
        {
            // Only sheets with eliminada = 0 count; if several match, the first row returned is
            // used.
            var hojaDeRuta_id = conexion.QueryFirstOrDefault<long?>(
                "SELECT id FROM HojasDeRuta WHERE reparto_id = @reparto_id AND date(fechaRuta) = date(@fecha) AND eliminada = 0", new { reparto_id, fecha = fecha.Date });
            if (!hojaDeRuta_id.HasValue)
                throw new Exception("El reparto " + reparto_id + " no tiene hoja de ruta el " + fecha.ToString("dd/MM/yyyy"));
            return hojaDeRuta_id.Value;
        }
    }
}
