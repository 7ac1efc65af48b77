using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Configuraciones : IRepository_Configuraciones
    {
        public Configuraciones_DTO Create_Configuraciones(Configuraciones_DTO configuracion)
        {
            throw new NotImplementedException();
        }

        public void Delete_Configuracion(int id)
        {
            throw new NotImplementedException();
        }

        public List<Configuraciones_DTO> ObtenerConfiguraciones()
        {
            throw new NotImplementedException();
        }

        public void Update_Configuraciones(Configuraciones_DTO configuracion)
        {
            throw new NotImplementedException();
        }
    }
}
