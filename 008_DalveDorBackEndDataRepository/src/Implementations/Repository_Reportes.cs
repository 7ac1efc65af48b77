using System;
using System.Collections.Generic;
using System.Data;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.Reportes;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Reportes : IRepository_Reportes
    {
        public string GenerarResumenesDeCuenta(List<int> clientesIds, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<REP_ArticulosEntregados_DTO> ObtenerArticulosEntregados(DateTime? fechaDesde, DateTime? fechaHasta, int? repartidorId, int? repartoId, int rubroId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public RepArticulosEntregadosPorHojaDeRuta ObtenerArticulosEntregadosPorHojaDeRuta(DateTime fechaDesde, DateTime fechaHasta, int? repartoId, int? repartidorId)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerArticulosEntregadosPorHojaDeRutaExcel(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public RepCajasDeReparto ObtenerCajaDiariaDeRepartosPorDia(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerCajaDiariaDeRepartosPorDiaExcel(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public RepClientesDashboard ObtenerClientes(List<int> idsRepartos, List<int> idsPromotores, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados, List<int> idsZonas, List<int> idsCiudades, List<int> idsCondicionesIva, DateTime? fechaAltaDesde, DateTime? fechaAltaHasta, DateTime? fechaBajaDesde, DateTime? fechaBajaHasta, bool incluirGraficos, bool incluirLista)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerClientesExcel(List<int> idsRepartos, List<int> idsPromotores, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados, List<int> idsZonas, List<int> idsCiudades, List<int> idsCondicionesIva, DateTime? fechaAltaDesde, DateTime? fechaAltaHasta, DateTime? fechaBajaDesde, DateTime? fechaBajaHasta)
        {
            throw new NotImplementedException();
        }

        public DashboardComisiones ObtenerComisiones(DateTime desde, DateTime hasta, List<int> idsRepartos, List<int> idsRepartidores, decimal porcentajeDeduccion)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerComisionesExcel(DateTime desde, DateTime hasta, List<int> idsRepartos, List<int> idsRepartidores, decimal porcentajeDeduccion)
        {
            throw new NotImplementedException();
        }

        public DetalleDeCajaDeReparto ObtenerDetalleDeCajaDeReparto(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public RepEnvasesPorHojaDeRuta ObtenerEnvasesPorHojaDeRuta(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerEnvasesPorHojaDeRutaExcel(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<RepComprobanteEnviadoPorMail> ObtenerErroresDeEnviosDeEmails(DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public EstadoDeCuentaDeCliente ObtenerEstadosDeCuentas(List<int> idsRepartos, List<int> idsTiposClientes, List<int> idsDiasDeSemana, List<int> idsEstados, int? diasUltimaEntrega, int? diasUltimoCobro, bool? soloConSaldo)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerEstadosDeCuentasExcel(List<int> idsRepartos, List<int> idsTiposClientes, List<int> idsDiasDeSemana, List<int> idsEstados, int? diasUltimaEntrega, int? diasUltimoCobro, bool? soloConSaldo)
        {
            throw new NotImplementedException();
        }

        public List<REP_Facturas_DTO> ObtenerFacturas(DateTime? fechaCreacionDesde, DateTime? fechaCreacionHasta, DateTime? fechaVencimientoDesde, DateTime? fechaVencimientoHasta, int? clienteId, int? estadoFactura, bool esFacturaElectronica, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public RepGestionesPorHojaDeRuta ObtenerGestionesPorHojaDeRuta(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public RepGestionesPorHojaDeRuta ObtenerGestionesPorHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerGestionesPorHojaDeRutaExcel(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_LibroAfip_DTO> ObtenerLibroIVA(DateTime fechaDesde, DateTime fechaHasta, int? clienteId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public RepComprobantesFiscales ObtenerLibroIva(string periodo, int centroDeFacturacionId)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerLibroIvaExcel(string periodo, int centroDeFacturacionId)
        {
            throw new NotImplementedException();
        }

        public string ObtenerLibroIvaPdf(string periodo, int folio, string libro, int centroDeFacturacionId)
        {
            throw new NotImplementedException();
        }

        public RepLiquidacionDashboard ObtenerLiquidacionDeArticulosEnvases(DateTime desde, DateTime hasta, List<int> idsRepartidores)
        {
            throw new NotImplementedException();
        }

        public string ObtenerPdfAlertasClientesHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public RepAntiguedadDeDeudaDashboard ObtenerRepAntiguedadDeDeudaDashboard(List<int> idsRepartos, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerRepAntiguedadDeDeudaExcel(List<int> idsRepartos, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerReporteDeCuentaCorriente(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public string ObtenerReporteDeFacturasYCobros(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<Reporte_DTO> ObtenerReportesDelUsuario(CurrentSession_DTO currentSession, IDbTransaction transaction)
        {
            throw new NotImplementedException();
        }

        public string ObtenerResumenDeCuentaConsumosCobros(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<REP_VentasPorArticulo_DTO> ObtenerVentasPorArituclo(DateTime? fechaDesde, DateTime? fechaHasta, int? repartidorId, int? repartoId, int rubroId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public List<REP_VentasPorRubro_DTO> ObtenerVentasPorRubro(DateTime? fechaDesde, DateTime? fechaHasta, int? repartidorId, int? repartoId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public RepVentasPorRepartoDasboard ObtenerVentasYCobrosPorRepartos(DateTime desde, DateTime hasta, List<int> idsRepartos)
        {
            throw new NotImplementedException();
        }

        public byte[] ObtenerVentasYCobrosPorRepartosExcel(DateTime desde, DateTime hasta, List<int> idsRepartos)
        {
            throw new NotImplementedException();
        }
    }
}
