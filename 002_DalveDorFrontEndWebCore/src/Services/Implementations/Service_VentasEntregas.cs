/*
 * Sales-and-deliveries service that forwards searches and visit confirmation to
 * IRepository_VentasEntregas. Searches return view rows for a date range, either by route and
 * delivery person or by client.
 */
using System;
using System.Collections.Generic;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_VentasEntregas :  IService_VentasEntregas
    {
        private IRepository_VentasEntregas _repVentasEntregas;

        public Service_VentasEntregas(IRepository_VentasEntregas repVentasEntregas) 
        {
            _repVentasEntregas = repVentasEntregas;
        }

        /// <summary>
        /// Route and delivery person are optional. The session is not forwarded in this search,
        /// unlike in BuscarVentasEntregasPorCliente.
        /// </summary>
        public List<VIEW_VentasEntregas_DTO> BuscarVentasEntregas(DateTime desde, 
            DateTime hasta, int? reparto_id, int? repartidor_id, CurrentSession_DTO session)
        {
            return _repVentasEntregas.BuscarVentasEntregas(desde, hasta, reparto_id, repartidor_id);           
        }

        public List<VIEW_VentasEntregas_DTO> BuscarVentasEntregasPorCliente(DateTime desde, DateTime hasta, int clienteId, CurrentSession_DTO currentSession)
        {

            return _repVentasEntregas.BuscarVentasEntregasPorCliente(desde, hasta, clienteId, currentSession);
        }

        /// <summary>
        /// Forwards to ObtenerArticulosXVentaEntregaPorCliente, moving the client id ahead of the
        /// dates.
        /// </summary>
        public List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerArticulosVendidosPorCliente(int cliente_id, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            return _repVentasEntregas.ObtenerArticulosXVentaEntregaPorCliente(cliente_id, desde, hasta);
        }
        /// <summary>
        /// Coordinates are forwarded as longitud then latitud, the reverse of the order
        /// RegistrarAusente uses in the temporary-transactions service.
        /// </summary>
        public void ConfirmarVisita(int clienteId, long hojaDeRutaId, bool esAusente, string longitud, string latitud, CurrentSession_DTO currentSession)
        {
             _repVentasEntregas.ConfirmarVisita(clienteId, hojaDeRutaId, esAusente, longitud, latitud);           
        }
        }
}
