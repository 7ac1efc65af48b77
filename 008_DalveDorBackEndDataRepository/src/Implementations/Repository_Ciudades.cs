/*
 * Lists, creates, updates and deletes cities with Dapper, each call on its own connection. Create
 * and update first pass through ValidarCiudad, which requires a name and trims it. A province or
 * external code of 0 is stored as NULL, so 0 means "none".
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
    public class Repository_Ciudades : IRepository_Ciudades
    {
        public List<VIEW_CiudadesDTO> ObtenerCiudades()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_CiudadesDTO>("SELECT * FROM VIEW_Ciudades ORDER BY nombreCiudad").ToList();
            }
        }

        public CiudadDTO Create_Ciudad(CiudadDTO ciudad, IDbTransaction transaction)
        {
            ValidarCiudad(ciudad);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // NULLIF(x, 0) turns 0 into NULL, so a city with provincia_ids 0 is saved with no
                // province rather than pointing at id 0; the same goes for codigoExterno.
                ciudad.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Ciudades (nombreCiudad, provincia_ids, codigoExterno) " +
                    "VALUES (@nombreCiudad, NULLIF(@provincia_ids, 0), NULLIF(@codigoExterno, 0)); SELECT last_insert_rowid();",
                    ciudad);
            }
            return ciudad;
        }

        public void Update_Ciudad(CiudadDTO ciudad, IDbTransaction transaction)
        {
            ValidarCiudad(ciudad);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                if (conexion.Execute(
                    "UPDATE Ciudades SET nombreCiudad = @nombreCiudad, provincia_ids = NULLIF(@provincia_ids, 0), " +
                    "codigoExterno = NULLIF(@codigoExterno, 0) WHERE id = @id", ciudad) == 0)
                    throw new Exception("No existe la ciudad " + ciudad.id);
            }
        }

        public void Delete_Ciudad(int ciudad_id, IDbTransaction transaction)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // This is a hard delete, unlike the soft deletes used for clients and billing
                // centres; a missing id throws.
                if (conexion.Execute("DELETE FROM Ciudades WHERE id = @ciudad_id", new { ciudad_id }) == 0)
                    throw new Exception("No existe la ciudad " + ciudad_id);
            }
        }

        /// <summary>
        /// Throws for a null city or a blank name, and trims the name in place, so the trimmed
        /// value is the one both the insert and the update write.
        /// </summary>
        private static void ValidarCiudad(CiudadDTO ciudad)
        {
            if (ciudad == null || string.IsNullOrWhiteSpace(ciudad.nombreCiudad))
                throw new Exception("El nombre de la ciudad es obligatorio");
            ciudad.nombreCiudad = ciudad.nombreCiudad.Trim();
        }
    }
}
