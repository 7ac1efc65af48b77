/*
 * Declares the reporting contract. Dashboards and lists come back as typed objects, while parallel
 * export members return a byte array for Excel files or a string for PDFs and statements. Most
 * dashboard members have an Excel sibling with the same filters.
 * ObtenerArticulosEntregadosPorHojaDeRuta and ObtenerClientes differ from theirs, and
 * ObtenerReportesDelUsuario is the only member taking an IDbTransaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.Reportes;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Reportes
    {
        /// <summary>
        /// Takes a list of int client ids and a date range, and returns one string.
        /// </summary>
        string GenerarResumenesDeCuenta(List<int> clientesIds, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession);

        /// <summary>
        /// rubroId is a required int while every other filter is nullable.
        /// </summary>
        List<REP_ArticulosEntregados_DTO> ObtenerArticulosEntregados(DateTime? fechaDesde, DateTime? fechaHasta, int? repartidorId, int? repartoId, int rubroId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes no session, and its date bounds come first and are required.
        /// </summary>
        RepArticulosEntregadosPorHojaDeRuta ObtenerArticulosEntregadosPorHojaDeRuta(DateTime fechaDesde, DateTime fechaHasta, int? repartoId, int? repartidorId);

        /// <summary>
        /// Takes the filters of the member above, but with reparto and repartidor first and a
        /// CurrentSession_DTO added. Callers passing arguments by position cannot reuse the other
        /// member's order.
        /// </summary>
        byte[] ObtenerArticulosEntregadosPorHojaDeRutaExcel(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession);

        RepCajasDeReparto ObtenerCajaDiariaDeRepartosPorDia(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession);

        byte[] ObtenerCajaDiariaDeRepartosPorDiaExcel(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession);

        /// <summary>
        /// Every list filter is a List&lt;int&gt; and every date bound is nullable. Two bool flags,
        /// incluirGraficos and incluirLista, are added.
        /// </summary>
        RepClientesDashboard ObtenerClientes(List<int> idsRepartos, List<int> idsPromotores, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados, List<int> idsZonas, List<int> idsCiudades, List<int> idsCondicionesIva, DateTime? fechaAltaDesde, DateTime? fechaAltaHasta, DateTime? fechaBajaDesde, DateTime? fechaBajaHasta, bool incluirGraficos, bool incluirLista);

        /// <summary>
        /// Takes every filter of ObtenerClientes in the same order, except incluirGraficos and
        /// incluirLista.
        /// </summary>
        byte[] ObtenerClientesExcel(List<int> idsRepartos, List<int> idsPromotores, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados, List<int> idsZonas, List<int> idsCiudades, List<int> idsCondicionesIva, DateTime? fechaAltaDesde, DateTime? fechaAltaHasta, DateTime? fechaBajaDesde, DateTime? fechaBajaHasta);

        /// <summary>
        /// porcentajeDeduccion is a decimal, and the Excel sibling below takes it too.
        /// </summary>
        DashboardComisiones ObtenerComisiones(DateTime desde, DateTime hasta, List<int> idsRepartos, List<int> idsRepartidores, decimal porcentajeDeduccion);

        byte[] ObtenerComisionesExcel(DateTime desde, DateTime hasta, List<int> idsRepartos, List<int> idsRepartidores, decimal porcentajeDeduccion);

        DetalleDeCajaDeReparto ObtenerDetalleDeCajaDeReparto(long hojaDeRutaId, CurrentSession_DTO currentSession);

        RepEnvasesPorHojaDeRuta ObtenerEnvasesPorHojaDeRuta(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession);

        byte[] ObtenerEnvasesPorHojaDeRutaExcel(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession);

        List<RepComprobanteEnviadoPorMail> ObtenerErroresDeEnviosDeEmails(DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession);

        /// <summary>
        /// diasUltimaEntrega, diasUltimoCobro and soloConSaldo are nullable, unlike the list
        /// filters.
        /// </summary>
        EstadoDeCuentaDeCliente ObtenerEstadosDeCuentas(List<int> idsRepartos, List<int> idsTiposClientes, List<int> idsDiasDeSemana, List<int> idsEstados, int? diasUltimaEntrega, int? diasUltimoCobro, bool? soloConSaldo);

        byte[] ObtenerEstadosDeCuentasExcel(List<int> idsRepartos, List<int> idsTiposClientes, List<int> idsDiasDeSemana, List<int> idsEstados, int? diasUltimaEntrega, int? diasUltimoCobro, bool? soloConSaldo);

        /// <summary>
        /// Two nullable date ranges, creation and expiry, plus nullable client and state, and a
        /// required esFacturaElectronica bool.
        /// </summary>
        List<REP_Facturas_DTO> ObtenerFacturas(DateTime? fechaCreacionDesde, DateTime? fechaCreacionHasta, DateTime? fechaVencimientoDesde, DateTime? fechaVencimientoHasta, int? clienteId, int? estadoFactura, bool esFacturaElectronica, CurrentSession_DTO currentSession);

        /// <summary>
        /// ObtenerGestionesPorHojaDeRuta has two overloads: filtered by reparto, repartidor and
        /// dates, or for one long route-sheet id.
        /// </summary>
        RepGestionesPorHojaDeRuta ObtenerGestionesPorHojaDeRuta(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession);

        RepGestionesPorHojaDeRuta ObtenerGestionesPorHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession);

        byte[] ObtenerGestionesPorHojaDeRutaExcel(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession);

        /// <summary>
        /// Differs from ObtenerLibroIva below only in letter case, which C# treats as a distinct
        /// member. This one takes a date range and an optional client, and returns a list of
        /// VIEW_LibroAfip_DTO.
        /// </summary>
        List<VIEW_LibroAfip_DTO> ObtenerLibroIVA(DateTime fechaDesde, DateTime fechaHasta, int? clienteId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Identifies the period by a string rather than dates, and takes an int
        /// centroDeFacturacionId.
        /// </summary>
        RepComprobantesFiscales ObtenerLibroIva(string periodo, int centroDeFacturacionId);

        byte[] ObtenerLibroIvaExcel(string periodo, int centroDeFacturacionId);

        /// <summary>
        /// Adds an int folio and a string libro to the period and centro, and returns a string
        /// rather than bytes.
        /// </summary>
        string ObtenerLibroIvaPdf(string periodo, int folio, string libro, int centroDeFacturacionId);

        /// <summary>
        /// The only filter beyond the date range is a list of repartidor ids.
        /// </summary>
        RepLiquidacionDashboard ObtenerLiquidacionDeArticulosEnvases(DateTime desde, DateTime hasta, List<int> idsRepartidores);

        byte[] ObtenerLiquidacionDeArticulosEnvasesExcel(DateTime desde, DateTime hasta, List<int> idsRepartidores);

        string ObtenerPdfAlertasClientesHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes four list filters and no dates.
        /// </summary>
        RepAntiguedadDeDeudaDashboard ObtenerRepAntiguedadDeDeudaDashboard(List<int> idsRepartos, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados);

        byte[] ObtenerRepAntiguedadDeDeudaExcel(List<int> idsRepartos, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados);

        /// <summary>
        /// Returns a byte array, while the two statement members below return a string for the same
        /// client and date range.
        /// </summary>
        byte[] ObtenerReporteDeCuentaCorriente(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);

        string ObtenerReporteDeFacturasYCobros(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes an IDbTransaction, so it can read within a transaction the caller already holds.
        /// </summary>
        List<Reporte_DTO> ObtenerReportesDelUsuario(CurrentSession_DTO currentSession, IDbTransaction transaction);

        string ObtenerResumenDeCuentaConsumosCobros(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);

        /// <summary>
        /// Has the same parameters as ObtenerArticulosEntregados, with rubroId required.
        /// </summary>
        List<REP_VentasPorArticulo_DTO> ObtenerVentasPorArituclo(DateTime? fechaDesde, DateTime? fechaHasta, int? repartidorId, int? repartoId, int rubroId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Matches the member above without rubroId.
        /// </summary>
        List<REP_VentasPorRubro_DTO> ObtenerVentasPorRubro(DateTime? fechaDesde, DateTime? fechaHasta, int? repartidorId, int? repartoId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes the date range and reparto ids, with no session; the Excel member below takes the
        /// same.
        /// </summary>
        RepVentasPorRepartoDasboard ObtenerVentasYCobrosPorRepartos(DateTime desde, DateTime hasta, List<int> idsRepartos);

        byte[] ObtenerVentasYCobrosPorRepartosExcel(DateTime desde, DateTime hasta, List<int> idsRepartos);
    }
}
