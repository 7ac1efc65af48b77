using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_PlanificacionDeCarga : IRepository_PlanificacionDeCarga
    {
        public VIEW_PlanificacionDeCarga_DTO ObtenerPlanificacion(DateTime fecha, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public VIEW_PlanificacionDeCarga_DTO GenerarPlanificacion(List<DateTime> fechasReferencia, DateTime fecha, decimal factor, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void GuardarModificacionesDeCantidades(List<ArticulosXPlanificacionDeCarga_DTO> articulos, long planificacionId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public VIEW_PlanificacionDeCarga_DTO ObtenerPlanificacionDeCargaPorHojaDeRuta(long hojaDeRutaId)
        {
            throw new NotImplementedException();
        }
    }
}
