using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.Afip;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Facturas : IRepository_Facturas
    {
        public void ActualizarMovimientosFacturacion(int clienteId)
        {
            throw new NotImplementedException();
        }

        public CobrosFactura_DTO AgregarCobroFactura(CobrosFactura_DTO cobro)
        {
            throw new NotImplementedException();
        }

        public ConsultarComprobanteResponse ConsultarComprobanteElectronicoPorIdFactra(long facturaId)
        {
            throw new NotImplementedException();
        }

        public void EnviarMailDeFactura(long facturaId, bool reenviar)
        {
            throw new NotImplementedException();
        }

        public void FacturarVentas(List<long> ventasIds, int clienteId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public void GenerarFacturasElectronicasPendientes(CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public void GenerarPDFLiquidacionesMensualPendientes(DateTime desde, DateTime hasta)
        {
            throw new NotImplementedException();
        }

        public AjustesFacturacion_DTO GuardarAjusteFacturacion(AjustesFacturacion_DTO ajuste, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public Factura_DTO GuardarNuevaFactura(Factura_DTO factura)
        {
            throw new NotImplementedException();
        }

        public object IniciarClientesFamilia(int? clienteId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_AjustesFacturacion_DTO> ObtenerAjustesFacturacion(DateTime fechaDesde, DateTime fechaHasta, bool soloConErrores, CurrentSession_DTO session, object currentDb)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_AjustesFacturacion_DTO> ObtenerAjustesFacturacionDeCliente(int clienteId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_CobrosFacturas_DTO> ObtenerCobrosPorFactura(long facturaId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public TokenAcceso_DTO ObtenerConfiguracionFacturaElectronica(CurrentSession_DTO session, int centroDeFacturacionId)
        {
            throw new NotImplementedException();
        }

        public VIEW_Facturas_DTO ObtenerFacturaDetalles(long facturaId, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Facturas_DTO> ObtenerFacturas(bool soloConErrores, DateTime desde, DateTime hasta)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Facturas_DTO> ObtenerFacturasDelCliente(int cliente_id, DateTime desde, DateTime hasta)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Facturas_DTO> ObtenerImpagasFacturasDelCliente(int cliente_id)
        {
            // Invoices come with the billing issue: a client has no unpaid one until then
            return new List<VIEW_Facturas_DTO>();
        }

        public List<VIEW_Facturas_DTO> ObtenerImpagasFacturasDelClienteParaVentaTemporal(int cliente_id, long hojaDeRutaId)
        {
            // Invoices come with the billing issue: a client has no unpaid one until then
            return new List<VIEW_Facturas_DTO>();
        }

        public List<VIEW_ItemsFacturas_DTO> ObtenerItemsFactura(long factura_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_NotasDeCredito_DTO> ObtenerNotasDeCreditoDeCliente(int cliente_id, DateTime desde, DateTime hasta)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Remitos_DTO> ObtenerRemitosDelCliente(int cliente_id, DateTime desde, DateTime hasta, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public bool VerificarFechaDeFacturacion(DateTime fecha, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }

        public string generarPDFDeFacturas(CurrentSession_DTO session, DateTime desde, DateTime hasta)
        {
            throw new NotImplementedException();
        }

        public string generarPDFDeFacturasParaHojaDeRuta(long hojaDeRutaId, bool regenerar, bool incluirElectronicas, bool incluirManuales, CurrentSession_DTO session)
        {
            throw new NotImplementedException();
        }
    }
}
