/*
 * Writes and reads log entries through IRepository_Logs, taking the user name from the session
 * when writing.
 */
using System;
using System.Collections.Generic;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Logs : IService_Logs
    {
        private IRepository_Logs _repLogs;

        public Service_Logs(IRepository_Logs repLogs)
        {
            _repLogs = repLogs;
        }

        public void AddLog(string mensaje, TiposDeLogs tipoDeLog, string funcionalidad, string entidad, long? entidadId, CurrentSession_DTO currentSession)
        {
            // Any exception from the repository is swallowed, so a failed log write never reaches
            // the caller. A null session logs an empty user name, while a session whose User is
            // null throws inside the try and is swallowed as well.
            try
            {
                _repLogs.AddLog(mensaje, currentSession == null ? "" : currentSession.User.userName, tipoDeLog, funcionalidad, entidad, entidadId);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ObtenerLogs has two overloads: one filters by date range and log type, the other by
        /// entity name and id.
        /// </summary>
        public List<VIEW_Logs_DTO> ObtenerLogs(DateTime fechaDesde, DateTime fechaHasta, TiposDeLogs tipo, CurrentSession_DTO currentSession)
        {
            return _repLogs.ObtenerLogs(fechaDesde, fechaHasta, tipo);
        }
        public List<VIEW_Logs_DTO> ObtenerLogs(string entidad, long entidadId, CurrentSession_DTO currentSession)
        {
            return _repLogs.ObtenerLogs(entidad, entidadId);
        }
    }
}
