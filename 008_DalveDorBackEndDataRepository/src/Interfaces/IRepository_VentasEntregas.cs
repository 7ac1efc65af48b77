/*
 * A contract for sales and deliveries. It offers date-range searches, either by optional reparto
 * and repartidor or by one client, plus reads and edits of sold items and visit confirmation. Its
 * document lookups for one receipt, one remito or a zip of remitos each return a
 * Dictionary<string, string>.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_VentasEntregas
    {
        List<VIEW_VentasEntregas_DTO> BuscarVentasEntregas(DateTime desde, DateTime hasta, int? reparto_id, int? repartidor_id);

        List<VIEW_VentasEntregas_DTO> BuscarVentasEntregasPorCliente(DateTime desde, DateTime hasta, int clienteId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Coordinates come as strings in the order longitud then latitud, the reverse of the
        /// RegistrarAusente and RegistrarNoGestion signatures.
        /// </summary>
        void ConfirmarVisita(int clienteId, long hojaDeRutaId, bool esAusente, string longitud, string latitud);

        /// <summary>
        /// Both cantidad and precioUnitario are nullable, while the item id is required.
        /// </summary>
        void ModificarItemVendido(int? cantidad, decimal? precioUnitario, long idItemVendido);

        List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerArticulosXVentaEntrega(long ventaEntrega_id);

        List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerArticulosXVentaEntregaPorCliente(int cliente_id, DateTime desde, DateTime hasta);

        Dictionary<string, string> ObtenerPathDeReciboPorCobroConsumos(long cobroConsumo_id, CurrentSession_DTO currentSession);

        Dictionary<string, string> ObtenerPathDeReciboPorCobroFactura(long cobroFactura_id, CurrentSession_DTO currentSession);

        Dictionary<string, string> ObtenerPathDeRemitoPorVenta(long ventaEntrega_id, CurrentSession_DTO currentSession);

        Dictionary<string, string> ObtenerZipRemitosDeFactura(long factura_id, CurrentSession_DTO currentSession);

        Dictionary<string, string> ObtenerZipRemitosPorVentas(List<long> idsVentas, CurrentSession_DTO currentSession);
    }
}
