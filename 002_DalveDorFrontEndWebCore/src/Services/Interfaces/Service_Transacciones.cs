/*
 * Coordinates sales transactions and billing by spreading calls over four injected repositories.
 * The first handles transactions: sale and delivery confirmation, subscription charging, the daily
 * process, bulk price changes and pending PDF invoices. The second runs the billing process:
 * generating today's processes, listing pending ones, invoicing a process and listing items to
 * invoice. The third, for fiscal documents, renders one invoice PDF. The fourth, for invoices, is
 * never called directly. It is handed to the transactions repository when pending invoice PDFs are
 * generated. Some methods forward the session and others drop it.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    public class Service_Transacciones : IServiceTransacciones
    {
        /// <summary>
        /// Target of most calls, including the sale confirmation, subscription charging, the daily
        /// process, bulk price changes and pending PDFs.
        /// </summary>
        private IRepository_Transacciones _repTransacciones;
        /// <summary>
        /// Used only as an argument to GenerarFacturasPdfPendientes, never called from this class.
        /// </summary>
        private IRepository_Facturas _repFacturas;
        /// <summary>
        /// Used only to render a single invoice PDF by id.
        /// </summary>
        private IRepository_ComprobantesFiscales _repComprobantesFiscales;
        /// <summary>
        /// Serves the billing-process methods: generation, pending listing, invoicing and listing
        /// items to invoice.
        /// </summary>
        private IRepository_ProcesoDeFacturacion _repProcesoFacturacion;

        public Service_Transacciones(
                IRepository_Transacciones repTransacciones
                , IRepository_Facturas repFacturas
                , IRepository_ComprobantesFiscales repComprobantesFiscales
                , IRepository_ProcesoDeFacturacion repProcesoFacturacion
        )
        {

            _repTransacciones = repTransacciones;
            _repFacturas = repFacturas;
            _repComprobantesFiscales = repComprobantesFiscales;
            _repProcesoFacturacion = repProcesoFacturacion;
        }


        /// <summary>
        /// Forwards only the confirmation data. The session does not reach the repository.
        /// </summary>
        public void TransaccionVentaEntregaCobro(Confirmacion_VentaEntrega datosConfirmacion, CurrentSession_DTO currentSession)
        {
            _repTransacciones.TransaccionVentaEntregaCobro(datosConfirmacion);
        }

        /// <summary>
        /// The repository call takes no date argument and no session.
        /// </summary>
        public void GenerarProcesosDeFacturacion_HOY(CurrentSession_DTO currentSession)
        {
            _repProcesoFacturacion.GenerarProcesosDeFacturacion_HOY();
        }

        /// <summary>
        /// pendientes, repartoId and diaId are nullable filters, while tipoClienteId is required.
        /// All of them are passed through unchanged.
        /// </summary>
        public List<VIEW_ProcesosFacturacion_DTO> ObtenerProcesosDeFacturacionPendientes(DateTime fechaProcesoFacturacion, bool? pendientes, int? repartoId, int? diaId, int tipoClienteId, CurrentSession_DTO currentSession)
        {
            return _repProcesoFacturacion.ObtenerProcesosDeFacturacionPendientes(fechaProcesoFacturacion, pendientes, repartoId, diaId, tipoClienteId);
        }


        /// <summary>
        /// A null fechaDeFacturacion is passed as null, so the repository picks the effective date.
        /// Unlike the other billing calls, this one forwards the session.
        /// </summary>
        public Factura_DTO FacturarProceso(long procesoFacturacion_id, DateTime? fechaDeFacturacion, CurrentSession_DTO currentSession)
        {
            return _repProcesoFacturacion.FacturarProceso(procesoFacturacion_id, fechaDeFacturacion, currentSession);
        }

        public void ImputarAbonosDeCliente_Hoy(CurrentSession_DTO currentSession)
        {
            _repTransacciones.ImputarAbonosDeCliente_Hoy(currentSession);
        }

        /// <summary>
        /// Overload for an explicit date. The _Hoy variant above takes no date, and the overload
        /// below narrows the call to one client and chosen subscriptions.
        /// </summary>
        public void ImputarAbonosDeCliente(DateTime fecha, CurrentSession_DTO currentSession)
        {
            _repTransacciones.ImputarAbonosDeCliente(fecha, currentSession);
        }

        public void ImputarAbonosDeCliente(DateTime fecha, int cliente_id, List<long> abonosIds, CurrentSession_DTO currentSession)
        {
            _repTransacciones.ImputarAbonosDeCliente(fecha, cliente_id, abonosIds, currentSession);
        }



        /// <summary>
        /// Passes null for the repository's extra fifth argument, which this service never exposes.
        /// The repository's long result is returned to the caller.
        /// </summary>
        public long EjecutarProcesoDiario(DateTime fechaDeProceso, long procesoId, int? repartoId, int? diaId, CurrentSession_DTO currentSession)
        {
            return _repTransacciones.EjecutarProcesoDiario(fechaDeProceso, procesoId, repartoId, diaId, null, currentSession);
        }

        public List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerItemsAFacturar(long proceso_id, CurrentSession_DTO currentSession)
        {
            return _repProcesoFacturacion.ObtenerItemsAFacturar(proceso_id);
        }


        /// <summary>
        /// All price parameters go through as given, and the session is dropped. tipoModificacion
        /// is not examined here, so it is up to the repository which of percentage, amount, cap or
        /// final price apply.
        /// </summary>
        public void CambiarPreciosMasivamenteAbonos(DalveDor.Common.Entities.BusinessEntities.TiposDeModificacionDePrecio tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente, decimal precioFinal, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids, CurrentSession_DTO currentSession)
        {
            _repTransacciones.CambiarPreciosMasivamenteAbonos(tipoModificacion, porcentajeAumento, montoAumento, topeMaximoFinal, tipoDeCliente, precioFinal, clientesIncluidos, clientesExcluidos, zona_ids);
        }

        /// <summary>
        /// Same pass-through as the subscription change, with optional category (rubro_id) and
        /// product filters added.
        /// </summary>
        public void CambiarPreciosMasivamenteArticulosDeAbono(DalveDor.Common.Entities.BusinessEntities.TiposDeModificacionDePrecio tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente, decimal precioFinal, int? rubro_id, int? producto, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids, CurrentSession_DTO currentSession)
        {
            _repTransacciones.CambiarPreciosMasivamenteArticulosDeAbono(tipoModificacion, porcentajeAumento, montoAumento, topeMaximoFinal, tipoDeCliente, precioFinal, rubro_id, producto, clientesIncluidos, clientesExcluidos, zona_ids);
        }

        public void CambiarPreciosMasivamenteComodatos(DalveDor.Common.Entities.BusinessEntities.TiposDeModificacionDePrecio tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente, decimal precioFinal, int? rubro_id, int? producto, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids, CurrentSession_DTO currentSession)
        {
            _repTransacciones.CambiarPreciosMasivamenteComodatos(tipoModificacion, porcentajeAumento, montoAumento, topeMaximoFinal, tipoDeCliente, precioFinal, rubro_id, producto, clientesIncluidos, clientesExcluidos, zona_ids);
        }

        /// <summary>
        /// Passes the invoices repository into the transactions repository, letting that call work
        /// against invoices without this service touching them.
        /// </summary>
        public void GenerarFacturasPdfPendientes(CurrentSession_DTO currentSession)
        {
            _repTransacciones.GenerarFacturasPdfPendientes(_repFacturas, currentSession);
        }


        /// <summary>
        /// Goes to the fiscal documents repository, not the transactions one, for a single invoice.
        /// </summary>
        public void GenerarFacturaPdf(long facturaId, CurrentSession_DTO currentSession)
        {
            _repComprobantesFiscales.GenerarPdfDeFactura(facturaId, currentSession);
        }
    }
}
