/*
 * Declares read-only queries over a client's movements: consumption and billing lists by int
 * client and date range, single movements by long id, articles available by vigencia, operations
 * and visits. Only ObtenerVisitasDeHojasDeRutas takes a session.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Movimientos
    {
        List<VIEW_MovimientosConsumos_DTO> ObtenerMovimientos_Consumos(int cliente_id, DateTime fechaDesde, DateTime fechaHasta);

        List<VIEW_MovimientosFacturas_DTO> ObtenerMovimientos_Facturas(int cliente_id, DateTime fechaDesde, DateTime fechaHasta);

        MovimientosCuentasConsumo_DTO ObtenerMovimientoConsumo(long movimiento_id);

        MovimientosFacturacion_DTO ObtenerMovimientoFactura(long movimiento_id);

        List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDisponiblesPorVigencia(int cliente_id, DateTime fechaDesde, DateTime fechaHasta);

        /// <summary>
        /// ObtenerOperacionesConCliente_HojaDeRuta is overloaded: one visit by long id, or a date
        /// range with no client parameter.
        /// </summary>
        OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(long visita_id);

        OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(DateTime desde, DateTime hasta);

        List<VIEW_VisitasDeHojasDeRutas_DTO> ObtenerVisitasDeHojasDeRutas(DateTime desde, DateTime hasta, int clienteId, CurrentSession_DTO currentSession);
    }
}
