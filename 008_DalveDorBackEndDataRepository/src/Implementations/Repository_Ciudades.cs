using System;
using System.Collections.Generic;
using System.Data;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Ciudades : IRepository_Ciudades
    {
        public List<VIEW_CiudadesDTO> ObtenerCiudades()
        {
            throw new NotImplementedException();
        }

        public CiudadDTO Create_Ciudad(CiudadDTO ciudad, IDbTransaction transaction)
        {
            throw new NotImplementedException();
        }

        public void Update_Ciudad(CiudadDTO ciudad, IDbTransaction transaction)
        {
            throw new NotImplementedException();
        }

        public void Delete_Ciudad(int ciudad_id, IDbTransaction transaction)
        {
            throw new NotImplementedException();
        }
    }
}
