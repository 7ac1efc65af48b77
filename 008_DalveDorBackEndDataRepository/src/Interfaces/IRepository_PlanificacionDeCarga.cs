/*
 * Declares reading, generating and editing a VIEW_PlanificacionDeCarga_DTO, looked up by date or
 * by long route-sheet id.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_PlanificacionDeCarga
    {
        VIEW_PlanificacionDeCarga_DTO ObtenerPlanificacion(DateTime fecha, CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes a list of reference dates, the target date and a decimal factor.
        /// </summary>
        VIEW_PlanificacionDeCarga_DTO GenerarPlanificacion(List<DateTime> fechasReferencia, DateTime fecha, decimal factor, CurrentSession_DTO currentSession);

        /// <summary>
        /// Edits apply to one plan identified by a long planificacionId.
        /// </summary>
        void GuardarModificacionesDeCantidades(List<ArticulosXPlanificacionDeCarga_DTO> articulos, long planificacionId, CurrentSession_DTO currentSession);

        VIEW_PlanificacionDeCarga_DTO ObtenerPlanificacionDeCargaPorHojaDeRuta(long hojaDeRutaId);
    }
}
