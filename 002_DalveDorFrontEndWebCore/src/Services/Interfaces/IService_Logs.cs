/*
 * Writes log entries and reads them back either by date range and log type or by entity name and
 * id. AddLog's entidadId is nullable, so an entry need not be tied to an entity, while the read by
 * entity requires a long id.
 */
namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Web;
    using DalveDor.Common.Entities.BusinessEntities;
    using DalveDor.Common.Entities.DTOs;

    public interface IService_Logs
    {
        void AddLog(string mensaje, TiposDeLogs tipoDeLog, string funcionalidad, string entidad, long? entidadId, CurrentSession_DTO currentSession);

        List<VIEW_Logs_DTO> ObtenerLogs(DateTime fechaDesde, DateTime fechaHasta, TiposDeLogs tipo, CurrentSession_DTO currentSession);

        List<VIEW_Logs_DTO> ObtenerLogs(string entidad, long entidadId, CurrentSession_DTO currentSession);
    }
}
