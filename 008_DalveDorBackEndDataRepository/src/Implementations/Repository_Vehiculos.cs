using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Vehiculos : IRepository_Vehiculos
    {
        public Vehiculo_DTO Create_Vehiculo(Vehiculo_DTO vehiculo)
        {
            throw new NotImplementedException();
        }

        public void Delete_Vehiculo(int vehiculo_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Vehiculos_DTO> GetVehiculos(CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<Vehiculo_DTO> ObtenerVehiculosActivos()
        {
            throw new NotImplementedException();
        }

        public void Update_Vehiculo(Vehiculo_DTO vehiculo)
        {
            throw new NotImplementedException();
        }
    }
}
