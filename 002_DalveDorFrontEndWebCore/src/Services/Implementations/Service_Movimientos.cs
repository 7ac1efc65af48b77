/*
 * Queries a client's movimientos, visits and operations for the front end, spreading the work
 * across IRepository_Movimientos, IRepository_VentasEntregas and IRepository_VisitasAClientes.
 * Most methods are single-call delegations. ObtenerDetalleMovimientoVentaEntrega chains two
 * repositories: it first loads a movimiento, then uses that movimiento's ventaEntrega_id to fetch
 * the articles.
 */
using System;
using System.Collections.Generic;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Movimientos : Service_Base, IService_Movimientos
    {
        private IRepository_Movimientos _repMovimientos;
        private IRepository_General _repGeneral;
        private IRepository_VentasEntregas _repVentasEntregas;
        private IRepository_VisitasAClientes _repositoryVisitas;

        public Service_Movimientos(IRepository_Movimientos repMovimientos, IRepository_General repGeneral, IRepository_VentasEntregas repVentasEntregas, IRepository_VisitasAClientes repositoryVisitas)
        {
            _repMovimientos = repMovimientos;
            _repGeneral = repGeneral;
            _repVentasEntregas = repVentasEntregas;
            _repositoryVisitas = repositoryVisitas;
        }
        public List<VIEW_MovimientosConsumos_DTO> ObtenerMovimientos_Consumos(int cliente_id, DateTime fechaDesde, DateTime fechaHasta)
        {
            return _repMovimientos.ObtenerMovimientos_Consumos(cliente_id, fechaDesde, fechaHasta);
        }

        public List<VIEW_MovimientosFacturas_DTO> ObtenerMovimientos_Facturas(int cliente_id, DateTime fechaDesde, DateTime fechaHasta)
        {
            return _repMovimientos.ObtenerMovimientos_Facturas(cliente_id, fechaDesde, fechaHasta);
        }

        /// <summary>
        /// Loads the movimiento first because only its ventaEntrega_id links to the venta-entrega
        /// articles. If ventaEntrega_id is 42, the articles of venta-entrega 42 are returned; if it
        /// is null, an Exception is thrown. A null movimiento from the repository throws a
        /// NullReferenceException at the HasValue check.
        /// </summary>
        public List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerDetalleMovimientoVentaEntrega(long movimiento_id, CurrentSession_DTO currentSession)
        {
            var movimiento = _repMovimientos.ObtenerMovimientoConsumo(movimiento_id);
            if (!movimiento.ventaEntrega_id.HasValue)
                throw new Exception("El movimiento solicitado no corresponde a una venta-entrega");

            return _repVentasEntregas.ObtenerArticulosXVentaEntrega(movimiento.ventaEntrega_id.Value);
        }

        /// <summary>
        /// Unlike the movimiento queries above, this takes the dates before cliente_id, and all
        /// three are passed to ObtenerVisitas in the order received.
        /// </summary>
        public List<VIEW_VisitasAClientes_DTO> ObtenerVisitasACliente(DateTime fechaDesde, DateTime fechaHasta, int cliente_id, CurrentSession_DTO currentSession)
        {
            return _repositoryVisitas.ObtenerVisitas(fechaDesde, fechaHasta, cliente_id);
        }

        public MovimientosFacturacion_DTO ObtenerMovimientoFactura(long movimiento_id, CurrentSession_DTO currentSession)
        {
            return _repMovimientos.ObtenerMovimientoFactura(movimiento_id);
        }

        public List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDisponiblesPorVigencia(int cliente_id, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            return _repMovimientos.ObtenerArticulosDisponiblesPorVigencia(cliente_id, fechaDesde, fechaHasta);
        }

        /// <summary>
        /// This overload covers a single visita_id. The next one covers the range between desde and
        /// hasta and has no client parameter.
        /// </summary>
        public OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(long visita_id, CurrentSession_DTO currentSession)
        {
            return _repMovimientos.ObtenerOperacionesConCliente_HojaDeRuta(visita_id);
        }

        public OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            return _repMovimientos.ObtenerOperacionesConCliente_HojaDeRuta(desde, hasta);
        }
        public List<VIEW_VisitasDeHojasDeRutas_DTO> ObtenerVisitasDeHojasDeRutas(DateTime desde, DateTime hasta, int clienteId, CurrentSession_DTO currentSession)
        {
            // Passes the session on to the repository; no other query in this class does so.
            return _repMovimientos.ObtenerVisitasDeHojasDeRutas(desde, hasta, clienteId, currentSession);
        }
    }
}
