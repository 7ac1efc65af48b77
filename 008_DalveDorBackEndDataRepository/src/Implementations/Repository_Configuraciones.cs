/*
 * Stores key–value configuration rows through Dapper over a connection from BaseDeDatos, with
 * create, update, delete and a read sorted by key. Create and update first pass through
 * ValidarConfiguracion, which rejects a null DTO or a blank key and trims the key in place, so
 * both the stored key and the duplicate checks use the trimmed text. A count query before each
 * write keeps keys unique. A write that touches no row is reported as a missing id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Configuraciones : IRepository_Configuraciones
    {
        public Configuraciones_DTO Create_Configuraciones(Configuraciones_DTO configuracion)
        {
            ValidarConfiguracion(configuracion);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Any existing row with the same trimmed key blocks the insert, e.g. " iva " and
                // "iva" collide.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Configuraciones WHERE \"key\" = @key", configuracion) > 0)
                    throw new Exception("Ya existe una configuración con la clave " + configuracion.key);

                // last_insert_rowid() in the same command returns the SQLite row id, which is
                // narrowed from long to int and written back onto the returned DTO.
                configuracion.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Configuraciones (\"key\", \"value\") VALUES (@key, @value); SELECT last_insert_rowid();", configuracion);
            }
            return configuracion;
        }

        public void Delete_Configuracion(int id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Zero affected rows means the id is not there, and this is reported as an error.
                if (conexion.Execute("DELETE FROM Configuraciones WHERE id = @id", new { id }) == 0)
                    throw new Exception("No existe la configuración " + id);
            }
        }

        public List<Configuraciones_DTO> ObtenerConfiguraciones()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<Configuraciones_DTO>("SELECT id, \"key\", \"value\" FROM Configuraciones ORDER BY \"key\"").ToList();
            }
        }

        public void Update_Configuraciones(Configuraciones_DTO configuracion)
        {
            ValidarConfiguracion(configuracion);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The row's own id is excluded, so saving a configuration with its key unchanged
                // passes.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Configuraciones WHERE \"key\" = @key AND id <> @id", configuracion) > 0)
                    throw new Exception("Ya existe una configuración con la clave " + configuracion.key);

                if (conexion.Execute("UPDATE Configuraciones SET \"key\" = @key, \"value\" = @value WHERE id = @id", configuracion) == 0)
                    throw new Exception("No existe la configuración " + configuracion.id);
            }
        }

        private static void ValidarConfiguracion(Configuraciones_DTO configuracion)
        {
            if (configuracion == null || string.IsNullOrWhiteSpace(configuracion.key))
                throw new Exception("La clave de la configuración es obligatoria");
            configuracion.key = configuracion.key.Trim();
        }
    }
}
