/*
 * Declares searches of sales and deliveries over a date range, filtered by reparto and repartidor
 * or by one client, a query of articles sold to a client, and confirmation of a client visit on a
 * route sheet.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    public interface IService_VentasEntregas
    {
        List<VIEW_VentasEntregas_DTO> BuscarVentasEntregas(DateTime desde, DateTime hasta, int? reparto_id, int? repartidor_id
                                                           , CurrentSession_DTO session);

        List<VIEW_VentasEntregas_DTO> BuscarVentasEntregasPorCliente(DateTime desde, DateTime hasta, int clienteId
                                                           , CurrentSession_DTO currentSession);

        List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerArticulosVendidosPorCliente(int cliente_id, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);

        /// <summary>
        /// Longitude comes before latitude here, the reverse of RegistrarAusente, and a flag marks
        /// the visit as an absence.
        /// </summary>
        void ConfirmarVisita(int clienteId, long hojaDeRutaId, bool esAusente, string longitud, string latitud, 
            CurrentSession_DTO currentSession);
    }
}
