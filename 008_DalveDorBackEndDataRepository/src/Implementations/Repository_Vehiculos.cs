/*
 * Keeps the vehicle list. Create and update first pass through ValidarVehiculo, which requires a
 * name and trims it. Updates and deletes only touch active rows. Delete only clears activo. The
 * two read methods run the same query on VIEW_Vehiculos, listing active vehicles by name, and map
 * it to different DTOs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Vehiculos : IRepository_Vehiculos
    {
        public Vehiculo_DTO Create_Vehiculo(Vehiculo_DTO vehiculo)
        {
            ValidarVehiculo(vehiculo);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The insert and last_insert_rowid run as one command, and the new row always
                // starts active.
                vehiculo.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Vehiculos (nombreVehiculo, estadoVehiculo_ids, marcaVehiculo_ids, añoVehiculo, kilometrajeActual, kilosDeCarga, activo) " +
                    "VALUES (@nombreVehiculo, @estadoVehiculo_ids, @marcaVehiculo_ids, @añoVehiculo, @kilometrajeActual, @kilosDeCarga, 1); SELECT last_insert_rowid();",
                    vehiculo);
            }
            vehiculo.activo = true;
            return vehiculo;
        }

        public void Delete_Vehiculo(int vehiculo_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Route sheets and routes keep the vehicle's id, so it is deactivated rather than deleted.
                if (conexion.Execute("UPDATE Vehiculos SET activo = 0 WHERE id = @vehiculo_id AND activo = 1", new { vehiculo_id }) == 0)
                    throw new Exception("No existe el vehículo " + vehiculo_id);
            }
        }

        public List<VIEW_Vehiculos_DTO> GetVehiculos(CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_Vehiculos_DTO>("SELECT * FROM VIEW_Vehiculos WHERE activo = 1 ORDER BY nombreVehiculo").ToList();
            }
        }

        public List<Vehiculo_DTO> ObtenerVehiculosActivos()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<Vehiculo_DTO>("SELECT * FROM VIEW_Vehiculos WHERE activo = 1 ORDER BY nombreVehiculo").ToList();
            }
        }

        public void Update_Vehiculo(Vehiculo_DTO vehiculo)
        {
            ValidarVehiculo(vehiculo);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Zero affected rows means the id is missing or already deactivated; both cases
                // give the same error. activo is not written, so an update never revives a deleted
                // vehicle.
                if (conexion.Execute(
                    "UPDATE Vehiculos SET nombreVehiculo = @nombreVehiculo, estadoVehiculo_ids = @estadoVehiculo_ids, marcaVehiculo_ids = @marcaVehiculo_ids, " +
                    "añoVehiculo = @añoVehiculo, kilometrajeActual = @kilometrajeActual, kilosDeCarga = @kilosDeCarga WHERE id = @id AND activo = 1",
                    vehiculo) == 0)
                    throw new Exception("No existe el vehículo " + vehiculo.id);
            }
        }

        /// <summary>
        /// Trimming changes the caller's object, so the trimmed name is both what is stored and
        /// what the caller sees afterwards.
        /// </summary>
        private static void ValidarVehiculo(Vehiculo_DTO vehiculo)
        {
            if (vehiculo == null || string.IsNullOrWhiteSpace(vehiculo.nombreVehiculo))
                throw new Exception("El nombre del vehículo es obligatorio");
            vehiculo.nombreVehiculo = vehiculo.nombreVehiculo.Trim();
        }
    }
}
