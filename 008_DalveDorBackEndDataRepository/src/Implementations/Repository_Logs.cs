using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Logs : IRepository_Logs
    {
        public void AddLog(string mensaje, string userName, TiposDeLogs tipoDeLog, string funcionalidad, string entidad, long? entidadId)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Logs_DTO> ObtenerLogs(DateTime fechaDesde, DateTime fechaHasta, TiposDeLogs tipo)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Logs_DTO> ObtenerLogs(string entidad, long entidadId)
        {
            throw new NotImplementedException();
        }
    }
}
