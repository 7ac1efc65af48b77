/*
 * Report service that asks IRepository_Reportes for the current user's list of reports and for a
 * client's account-statement report.
 */
using System;
using System.Collections.Generic;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Reportes :IService_Reportes
    {
        private IRepository_Reportes _repReportes;

        public Service_Reportes(IRepository_Reportes repReportes)
        {
            _repReportes = repReportes;
        }

        public List<Reporte_DTO> ObtenerReportesDelUsuario(CurrentSession_DTO currentSession)
        {
            // Passes the session and null as the repository's second argument.
            return _repReportes.ObtenerReportesDelUsuario(currentSession, null);
        }

        /// <summary>
        /// Returns the report as the raw bytes the repository produces for the client and date
        /// range.
        /// </summary>
        public byte[] ObtenerReporteDeCuentaCorriente(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            return _repReportes.ObtenerReporteDeCuentaCorriente(clienteId, desde, hasta,
                currentSession);
        }
    }
}
