/*
 * A contract for vehicles: create, update, delete by id, a VIEW_Vehiculos_DTO list for a session,
 * and ObtenerVehiculosActivos.
 */
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Vehiculos
    {
        Vehiculo_DTO Create_Vehiculo(Vehiculo_DTO vehiculo);

        void Delete_Vehiculo(int vehiculo_id);

        List<VIEW_Vehiculos_DTO> GetVehiculos(CurrentSession_DTO currentSession);

        List<Vehiculo_DTO> ObtenerVehiculosActivos();

        void Update_Vehiculo(Vehiculo_DTO vehiculo);
    }
}
