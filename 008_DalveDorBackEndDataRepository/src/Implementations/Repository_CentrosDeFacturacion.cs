using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_CentrosDeFacturacion : IRepository_CentrosDeFacturacion
    {
        public List<VIEW_CentrosDeFacturacion_DTO> ObtenerCentrosDeFacturacion(CurrentSession_DTO currentSession, bool soloActivos)
        {
            throw new NotImplementedException();
        }

        public CentrosDeFacturacion_DTO Create_CentrosDeFacturacion(CentrosDeFacturacion_DTO centro)
        {
            throw new NotImplementedException();
        }

        public void Update_CentrosDeFacturacion(CentrosDeFacturacion_DTO centro)
        {
            throw new NotImplementedException();
        }

        public void Delete_CentrosDeFacturacion(int centro_id)
        {
            throw new NotImplementedException();
        }
    }
}
