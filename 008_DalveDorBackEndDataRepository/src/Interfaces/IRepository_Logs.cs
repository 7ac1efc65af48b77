/*
 * Declares writing a log entry and two ways to read entries back: by date range and TiposDeLogs,
 * or by entity name and long entity id.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Logs
    {
        /// <summary>
        /// entidadId is long? here, while the read overload below requires it.
        /// </summary>
        void AddLog(string mensaje, string userName, TiposDeLogs tipoDeLog, string funcionalidad, string entidad, long? entidadId);

        List<VIEW_Logs_DTO> ObtenerLogs(DateTime fechaDesde, DateTime fechaHasta, TiposDeLogs tipo);

        List<VIEW_Logs_DTO> ObtenerLogs(string entidad, long entidadId);
    }
}
