namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Web;
    using DalveDor.Common.Entities.DTOs;

    public interface IService_Reportes
    {
        /// <summary>
        /// Obtiene la lista de reportes a los que tiene permisos un usuario.
        /// </summary>
        /// <param name="currentSession"></param>
        /// <returns></returns>
        List<Reporte_DTO> ObtenerReportesDelUsuario(CurrentSession_DTO currentSession);

        /// <summary>
        /// Obtiene el reporte de cuenta corriente de un cliente.
        /// </summary>
        /// <param name="currentSession"></param>
        /// <returns></returns>
        byte[] ObtenerReporteDeCuentaCorriente(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);
    }
}
