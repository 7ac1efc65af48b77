/*
 * Handles invoices, receipts, collections, credit notes, billing adjustments and electronic
 * invoicing by forwarding calls to the invoice repository. Electronic generation for a single
 * invoice goes through the fiscal-vouchers repository instead. That is the only method that
 * combines calls: it creates the PDF only after generation succeeds and turns the outcome into an
 * integer code.
 */
using System;
using System.Collections.Generic;
using System.Web;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.Common.Entities.Afip;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Facturas : IService_Facturas
    {
        private IRepository_Facturas _repFacturas;
        private IRepository_General _repGeneral;
        private IRepository_Transacciones _repTransacciones;
        /// <summary>
        /// Used only by `GenerarFacturaElectronica`, for both the electronic invoice and its PDF.
        /// </summary>
        private IRepository_ComprobantesFiscales _repComprobantesFiscales;

        /// <summary>
        /// Initializes a new instance of the Service_Facturas class.
        /// </summary>
        public Service_Facturas(IRepository_Facturas repFacturas, IRepository_General repGeneral,
            IRepository_Transacciones repTransacciones, IRepository_ComprobantesFiscales repComprobantesFiscales)
        {
            this._repFacturas = repFacturas;
            this._repGeneral = repGeneral;
            this._repTransacciones = repTransacciones;
            this._repComprobantesFiscales = repComprobantesFiscales;
        }

        /// <summary>
        /// Returns only the given client's invoices that are still unpaid.
        /// </summary>
        public List<VIEW_Facturas_DTO> ObtenerImpagasFacturasDelCliente(int cliente_id, CurrentSession_DTO session)
        {
            return _repFacturas.ObtenerImpagasFacturasDelCliente(cliente_id);
        }

        public Factura_DTO GuardarNuevaFactura(Factura_DTO factura, CurrentSession_DTO session)
        {
            return _repFacturas.GuardarNuevaFactura(factura);
        }

        public CobrosFactura_DTO AgregarCobroFactura(CobrosFactura_DTO cobro, CurrentSession_DTO session)
        {
            // Returns the collection as the repository saved it.
            return _repFacturas.AgregarCobroFactura(cobro);
        }

        public List<VIEW_Facturas_DTO> ObtenerFacturasDelCliente(Int32 cliente_id, DateTime desde, DateTime hasta, CurrentSession_DTO session)
        {
            return _repFacturas.ObtenerFacturasDelCliente(cliente_id, desde, hasta);
        }

        public List<VIEW_Remitos_DTO> ObtenerRemitosDelCliente(Int32 cliente_id, DateTime desde, DateTime hasta, CurrentSession_DTO session)
        {
            // Unlike the other client queries here, this one passes the session on to the
            // repository.
            return _repFacturas.ObtenerRemitosDelCliente(cliente_id, desde, hasta, session);
        }

        /// <summary>
        /// `soloConErrores` limits the list to invoices the repository marks as having errors,
        /// within the date range.
        /// </summary>
        public List<VIEW_Facturas_DTO> ObtenerFacturas(bool soloConErrores, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            return _repFacturas.ObtenerFacturas(soloConErrores, desde, hasta);
        }

        public List<VIEW_ItemsFacturas_DTO> ObtenerItemsFactura(long factura_id, CurrentSession_DTO session)
        {
            return _repFacturas.ObtenerItemsFactura(factura_id);
        }

        public List<VIEW_NotasDeCredito_DTO> ObtenerNotasDeCreditoDeCliente(int cliente_id, DateTime desde, DateTime hasta, CurrentSession_DTO session)
        {
            return _repFacturas.ObtenerNotasDeCreditoDeCliente(cliente_id, desde, hasta);
        }

        public int GenerarFacturaElectronica(long factura_id, CurrentSession_DTO session)
        {
            // The PDF is created only when electronic generation returns true; if it returns
            // false, no PDF call is made.
            var reslt = _repComprobantesFiscales.GenerarFacturaElectronicaDeFactura(factura_id, true, session);

            //En el proceso de generar la factura electrónica hace un rollback y los items de la factura no quedaba cargados.
            if (reslt)
                _repComprobantesFiscales.GenerarPdfDeFactura(factura_id, session);

            // The boolean becomes a status code, with 0 for success and 1 for failure. A true
            // result, for example, returns 0.
            return reslt ? 0 : 1;
        }

        public void GenerarFacturasElectronicasPendientes(CurrentSession_DTO session)
        {
            // Runs generation for all pending invoices in the repository, not for one invoice.
            _repFacturas.GenerarFacturasElectronicasPendientes(session);
        }

        public AjustesFacturacion_DTO GuardarAjusteFacturacion(AjustesFacturacion_DTO ajuste, CurrentSession_DTO currentSession, Object currentDb)
        {
            // Saves the adjustment through the invoice repository and returns the stored DTO.
            return _repFacturas.GuardarAjusteFacturacion(ajuste, currentSession);
        }

        public List<VIEW_AjustesFacturacion_DTO> ObtenerAjustesFacturacionDeCliente(Int32 clienteId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession, Object currentDb)
        {
            return _repFacturas.ObtenerAjustesFacturacionDeCliente(clienteId, fechaDesde, fechaHasta, currentSession);
        }

        public VIEW_Facturas_DTO ObtenerFacturaDetalles(long facturaId, CurrentSession_DTO currentSession)
        {
            return _repFacturas.ObtenerFacturaDetalles(facturaId, currentSession);
        }

        public List<VIEW_AjustesFacturacion_DTO> ObtenerAjustesFacturacion(DateTime fechaDesde, DateTime fechaHasta, bool soloConErrores, CurrentSession_DTO currentSession, Object currentDb)
        {
            // Unlike the other adjustment methods, this one passes `currentDb` on to the
            // repository.
            return _repFacturas.ObtenerAjustesFacturacion(fechaDesde, fechaHasta, soloConErrores, currentSession, currentDb);
        }


        public ConsultarComprobanteResponse ConsultarComprobanteElectronicoPorIdFactra(long facturaId)
        {
            // Looks up an electronic voucher by invoice id and returns the response type from the
            // Afip entities namespace.
            return _repFacturas.ConsultarComprobanteElectronicoPorIdFactra(facturaId);
        }

        public TokenAcceso_DTO ObtenerConfiguracionFacturaElectronica(CurrentSession_DTO currentSession, int centroDeFacturacionId)
        {
            // Electronic-invoicing settings are fetched for one billing centre, given by
            // `centroDeFacturacionId`.
            return _repFacturas.ObtenerConfiguracionFacturaElectronica(currentSession, centroDeFacturacionId);
        }

        public void FacturarVentas(List<long> ventasIds, int clienteId, CurrentSession_DTO currentSession)
        {
            // Bills every sale id in the list for one client in a single repository call.
            _repFacturas.FacturarVentas(ventasIds, clienteId, currentSession);
        }
    }
}
