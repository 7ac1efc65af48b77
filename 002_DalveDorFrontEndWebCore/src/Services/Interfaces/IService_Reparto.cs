namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Web;
    using DalveDor.Common.Entities.DTOs;
    using DalveDor.FrontEnd.WebCore.Entities.Models;

    public interface IService_Reparto
    {
        List<RepartoDTO> ObtenerRepartos(string token);

        List<VIEW_Repartos_DTO> ObtenerRepartosDetalles(CurrentSession_DTO currentSession);

        /// <summary>
        /// Obtener un reparto
        /// </summary>
        /// <param name="reparto_id"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        RepartoDTO ObtenerReparto(int reparto_id, string token = null);

        /// <summary>
        /// Looks a route up by its code instead of its identifier.
        /// </summary>
        RepartoDTO ObtenerReparto(string codigoDeReparto, CurrentSession_DTO currentSession);

        /// <summary>
        /// obtener los clientes de un reparto en un día
        /// </summary>
        /// <param name="reparto_id"></param>
        /// <param name="dia_id"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        List<VIEW_ClientesXRepartos_DTO> ObtenerClientesDeReparto(int reparto_id, int dia_id, string token);

        /// <summary>
        /// Saves route client changes without a token or session.
        /// </summary>
        void GuardarCambiosHojaDeRuta(List<VIEW_ClientesXRepartos_DTO> clientes);

        /// <summary>
        /// Lists the routes and days on which a client is visited.
        /// </summary>
        List<VIEW_ClientesXRepartos_DTO> ObtenerVisitasDeClientes(int cliente_id, String token);

        /// <summary>
        /// Reassigns many clients to one route and set of days at once; mantenerOrden keeps their
        /// current visit order.
        /// </summary>
        void ModificacionMasivaRepartoDias(List<int> clientes,int reparto_id, List<int> dias_reparto, bool mantenerOrden, CurrentSession_DTO currentSession);
    }
}
