/*
 * Reads a client's account movements: consumptions and invoice movements by client and date range,
 * the articles of one sale or delivery movement, and client visits. It also reads articles
 * available by subscription validity and client operations. The first two members take no session;
 * the rest do.
 */
namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Web;
    using DalveDor.Common.Entities.DTOs;

    public interface IService_Movimientos
    {
        List<VIEW_MovimientosConsumos_DTO> ObtenerMovimientos_Consumos(int cliente_id, DateTime fechaDesde, DateTime fechaHasta);

        List<VIEW_MovimientosFacturas_DTO> ObtenerMovimientos_Facturas(int cliente_id, DateTime fechaDesde, DateTime fechaHasta);

        List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerDetalleMovimientoVentaEntrega(long movimiento_id, CurrentSession_DTO currentSession);

        List<VIEW_VisitasAClientes_DTO> ObtenerVisitasACliente(DateTime fechaDesde, DateTime fechaHasta, int cliente_id, CurrentSession_DTO currentSession);

        MovimientosFacturacion_DTO ObtenerMovimientoFactura(long movimiento_id, CurrentSession_DTO currentSession);

        /// <summary>
        /// Filters by client and by a date range, returning articles that are available within that
        /// validity.
        /// </summary>
        List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDisponiblesPorVigencia(int cliente_id, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession);

        /// <summary>
        /// Finds operations from a single visit id.
        /// </summary>
        OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(long visita_id, CurrentSession_DTO currentSession);

        /// <summary>
        /// Overload that takes a date range and no client id, unlike the visit-id version above.
        /// </summary>
        OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);

        List<VIEW_VisitasDeHojasDeRutas_DTO> ObtenerVisitasDeHojasDeRutas(DateTime desde, DateTime hasta, int clienteId, CurrentSession_DTO currentSession);
    }
}
