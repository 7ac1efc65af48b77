/*
 * Covers invoicing: invoices and their items, collections, credit notes, billing adjustments and
 * electronic invoices, plus invoicing a set of sales. The Afip import supplies
 * ConsultarComprobanteResponse, which the electronic-voucher lookup returns. That lookup takes
 * only an invoice id, no session. The three adjustment members accept an optional object currentDb
 * that defaults to null, so callers may omit it.
 */
using DalveDor.Common.Entities.Afip;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Web;
    using DalveDor.Common.Entities.DTOs;

    public interface IService_Facturas
    {
        List<VIEW_Facturas_DTO> ObtenerImpagasFacturasDelCliente(int cliente_id, CurrentSession_DTO session);
        
        Factura_DTO GuardarNuevaFactura(Factura_DTO factura, CurrentSession_DTO session);

        CobrosFactura_DTO AgregarCobroFactura(CobrosFactura_DTO cobro, CurrentSession_DTO session);

        List<VIEW_Facturas_DTO> ObtenerFacturasDelCliente(int cliente_id,DateTime desde,DateTime hasta, CurrentSession_DTO session);

        List<VIEW_Remitos_DTO> ObtenerRemitosDelCliente(int cliente_id, DateTime desde, DateTime hasta, CurrentSession_DTO session);

        /// <summary>
        /// The soloConErrores flag comes before the date range here but after it in
        /// ObtenerAjustesFacturacion, so positional calls to the two methods differ.
        /// </summary>
        List<VIEW_Facturas_DTO> ObtenerFacturas(bool soloConErrores, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);

        List<VIEW_ItemsFacturas_DTO> ObtenerItemsFactura(long factura_id, CurrentSession_DTO session);

        List<VIEW_NotasDeCredito_DTO> ObtenerNotasDeCreditoDeCliente(int cliente_id, DateTime desde, DateTime hasta, CurrentSession_DTO session);

        /// <summary>
        /// Works on one invoice id and returns an int; GenerarFacturasElectronicasPendientes below
        /// covers the pending set in one call with only the session.
        /// </summary>
        int GenerarFacturaElectronica(long factura_id, CurrentSession_DTO session);

        void GenerarFacturasElectronicasPendientes(CurrentSession_DTO session);

        /// <summary>
        /// currentDb is typed object and defaults to null, so callers that pass no database object
        /// still compile.
        /// </summary>
        AjustesFacturacion_DTO GuardarAjusteFacturacion(AjustesFacturacion_DTO ajuste, CurrentSession_DTO currentSession, object currentDb=null);

        List<VIEW_AjustesFacturacion_DTO> ObtenerAjustesFacturacionDeCliente(int clienteId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession, object currentDb=null);

        VIEW_Facturas_DTO ObtenerFacturaDetalles(long facturaId, CurrentSession_DTO currentSession);

        List<VIEW_AjustesFacturacion_DTO> ObtenerAjustesFacturacion(DateTime fechaDesde, DateTime fechaHasta, bool soloConErrores, CurrentSession_DTO currentSession, object currentDb = null);

        ConsultarComprobanteResponse ConsultarComprobanteElectronicoPorIdFactra(long facturaId);

        /// <summary>
        /// Needs a centroDeFacturacionId besides the session, so the result is chosen per billing
        /// centre.
        /// </summary>
        TokenAcceso_DTO ObtenerConfiguracionFacturaElectronica(CurrentSession_DTO currentSession, int centroDeFacturacionId);

        /// <summary>
        /// Invoices several sales, by their long ids, for one client in a single call.
        /// </summary>
        void FacturarVentas(List<long> ventasIds, int clienteId, CurrentSession_DTO currentSession);
    }
}
