/*
 * Declares the contract for a Factura data repository in twenty-five members. They take invoice,
 * client or route-sheet identifiers, date ranges and often a CurrentSession_DTO, and return DTOs,
 * lists of view DTOs, strings, a bool or nothing. Invoice identifiers are long in every member and
 * client identifiers are int. ConsultarComprobanteElectronicoPorIdFactra's return type is the only
 * type taken from the Afip namespace.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.Afip;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Facturas
    {
        void ActualizarMovimientosFacturacion(int clienteId);

        CobrosFactura_DTO AgregarCobroFactura(CobrosFactura_DTO cobro);

        ConsultarComprobanteResponse ConsultarComprobanteElectronicoPorIdFactra(long facturaId);

        void EnviarMailDeFactura(long facturaId, bool reenviar);

        void FacturarVentas(List<long> ventasIds, int clienteId, CurrentSession_DTO session);

        void GenerarFacturasElectronicasPendientes(CurrentSession_DTO session);

        void GenerarPDFLiquidacionesMensualPendientes(DateTime desde, DateTime hasta);

        AjustesFacturacion_DTO GuardarAjusteFacturacion(AjustesFacturacion_DTO ajuste, CurrentSession_DTO session);

        Factura_DTO GuardarNuevaFactura(Factura_DTO factura);

        /// <summary>
        /// Returns object rather than a typed DTO, so callers must cast the result. The client id
        /// is int?, so the signature allows null.
        /// </summary>
        object IniciarClientesFamilia(int? clienteId, CurrentSession_DTO session);

        /// <summary>
        /// This is the only member here with a parameter typed object (currentDb). Implementations
        /// receive it untyped and must check its runtime type themselves.
        /// </summary>
        List<VIEW_AjustesFacturacion_DTO> ObtenerAjustesFacturacion(DateTime fechaDesde, DateTime fechaHasta, bool soloConErrores, CurrentSession_DTO session, object currentDb);

        /// <summary>
        /// Takes the same date range as the previous member plus a required client id, but has no
        /// currentDb and no soloConErrores flag.
        /// </summary>
        List<VIEW_AjustesFacturacion_DTO> ObtenerAjustesFacturacionDeCliente(int clienteId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO session);

        List<VIEW_CobrosFacturas_DTO> ObtenerCobrosPorFactura(long facturaId, CurrentSession_DTO session);

        TokenAcceso_DTO ObtenerConfiguracionFacturaElectronica(CurrentSession_DTO session, int centroDeFacturacionId);

        VIEW_Facturas_DTO ObtenerFacturaDetalles(long facturaId, CurrentSession_DTO session);

        List<VIEW_Facturas_DTO> ObtenerFacturas(bool soloConErrores, DateTime desde, DateTime hasta);

        List<VIEW_Facturas_DTO> ObtenerFacturasDelCliente(int cliente_id, DateTime desde, DateTime hasta);

        List<VIEW_Facturas_DTO> ObtenerImpagasFacturasDelCliente(int cliente_id);

        /// <summary>
        /// Has the same return type as ObtenerImpagasFacturasDelCliente, but also takes a long
        /// route-sheet id.
        /// </summary>
        List<VIEW_Facturas_DTO> ObtenerImpagasFacturasDelClienteParaVentaTemporal(int cliente_id, long hojaDeRutaId);

        List<VIEW_ItemsFacturas_DTO> ObtenerItemsFactura(long factura_id);

        List<VIEW_NotasDeCredito_DTO> ObtenerNotasDeCreditoDeCliente(int cliente_id, DateTime desde, DateTime hasta);

        List<VIEW_Remitos_DTO> ObtenerRemitosDelCliente(int cliente_id, DateTime desde, DateTime hasta, CurrentSession_DTO session);

        /// <summary>
        /// The only member that returns bool. It takes a single date and the session.
        /// </summary>
        bool VerificarFechaDeFacturacion(DateTime fecha, CurrentSession_DTO session);

        /// <summary>
        /// Both PDF members return a string rather than a byte array.
        /// </summary>
        string generarPDFDeFacturas(CurrentSession_DTO session, DateTime desde, DateTime hasta);

        /// <summary>
        /// Besides the long route-sheet id, takes three independent bool switches: regenerar,
        /// incluirElectronicas and incluirManuales.
        /// </summary>
        string generarPDFDeFacturasParaHojaDeRuta(long hojaDeRutaId, bool regenerar, bool incluirElectronicas, bool incluirManuales, CurrentSession_DTO session);
    }
}
