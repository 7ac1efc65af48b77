/*
 * Defines plain data-transfer classes made only of auto-properties, so they carry values between
 * layers and do no computing, validating or defaulting of their own. Several are composites:
 * VIEW_PlanificacionDeCarga_DTO holds its article rows and per-reparto vehicles,
 * Registro_VentaEntrega_DTO holds sold articles and invoice payments, ClienteVisitadoMobile_DTO
 * holds lists of payments, returns, cheques and deposits, and CierreControlDePlaya_DTO bundles
 * totals and view lists for one hojaDeRuta. Records relate only through id properties such as
 * cliente_id, articulo_id, reparto_id and hojaDeRuta_id, and nothing here checks that nested ids
 * agree. List properties have no initializer, so they stay null until a producer assigns them.
 * Non-nullable value properties read as 0, false or DateTime.MinValue when never set.
 */
namespace DalveDor.Common.Entities.DTOs
{
    using System;
    using System.Collections.Generic;

    #region DTOs

    /// <summary>
    /// One row per articulo and reparto inside a planning. planificacion_id has the same long type
    /// as VIEW_PlanificacionDeCarga_DTO.id, whose Articulos list holds these rows.
    /// </summary>
    public class VIEW_ArticulosXPlanificacionDeCarga_DTO
    {
        public long id { get; set; }
        public long planificacion_id { get; set; }
        public int articulo_id { get; set; }
        public int reparto_id { get; set; }
        /// <summary>
        /// cantidadCalculada and cantidadFinal are independent ints; nothing here derives one from
        /// the other, so a producer that sets only the first leaves cantidadFinal at 0.
        /// </summary>
        public int cantidadCalculada { get; set; }
        public int cantidadFinal { get; set; }
        public string codigoInterno { get; set; }
        public string nombreArticulo { get; set; }
        /// <summary>
        /// pesoKilos, cantidadXPack, tipoEnvase_ids and medidaUnidad are nullable here but
        /// non-nullable in ArticuloDTO, so copying between the two must decide what null becomes,
        /// for example 0 through GetValueOrDefault.
        /// </summary>
        public Nullable<decimal> pesoKilos { get; set; }
        public Nullable<int> cantidadXPack { get; set; }
        public Nullable<int> tipoEnvase_ids { get; set; }
        public string tipoEnvase { get; set; }
        public string unidadArticulo { get; set; }
        public Nullable<decimal> medidaUnidad { get; set; }
        public string nombreReparto { get; set; }
    }

    /// <summary>
    /// Parent of a planning: scalar header fields plus three lists and a single vehicle, all of
    /// which must be filled separately by the producer.
    /// </summary>
    public class VIEW_PlanificacionDeCarga_DTO
    {
        public long id { get; set; }
        public System.DateTime fechaDeCarga { get; set; }
        /// <summary>
        /// factor is only carried; no property here multiplies it into cantidadCalculada or
        /// cantidadFinal.
        /// </summary>
        public decimal factor { get; set; }
        public System.DateTime fechaDeGeneracion { get; set; }
        public int usuarioGenera_id { get; set; }
        public string usuario { get; set; }
        public List<DateTime> Fechas { get; set; }
        public List<VIEW_ArticulosXPlanificacionDeCarga_DTO> Articulos { get; set; }
        /// <summary>
        /// A consumer matches an article row to its vehicle by comparing the row's reparto_id with
        /// VehiculoDeReparto.reparto_id. Duplicate reparto_id entries are not prevented, and a
        /// keyed lookup such as ToDictionary would throw on them.
        /// </summary>
        public List<VehiculoDeReparto> Vehiculos { get; set; }
        /// <summary>
        /// Held apart from Vehiculos, so it can be set, null or different from every per-reparto
        /// vehicle without conflict.
        /// </summary>
        public Vehiculo_DTO VehiculoDeHojaDeRuta { get; set; }
    }

    /// <summary>
    /// Pairs one reparto_id with a Vehiculo_DTO so that Vehiculos can carry a vehicle per reparto.
    /// </summary>
    public class VehiculoDeReparto
    {
        public int reparto_id { get; set; }
        public Vehiculo_DTO Vehiculo { get; set; }
    }


    /// <summary>
    /// fechaDeBaja is a non-nullable DateTime, so a record with no end date still carries a
    /// concrete value, DateTime.MinValue if never assigned. eliminado is a separate flag and is not
    /// derived from the dates.
    /// </summary>
    public class PreciosExcedentesPorCliente_DTO
    {
        public int id { get; set; }
        public int articulo_id { get; set; }
        public int cliente_id { get; set; }
        public decimal precio { get; set; }
        public System.DateTime fechaDeAlta { get; set; }
        public System.DateTime fechaDeBaja { get; set; }
        public bool eliminado { get; set; }
    }

    /// <summary>
    /// Totals per articulo with no cliente; the next class carries the same cantidadAdeudada split
    /// per cliente_id. Both keep it nullable, so a sum over rows must treat null, for example as 0.
    /// </summary>
    public class PrestamosDeEnvasesAcumuladosDeHojaDeRuta_DTO
    {
        public int id { get; set; }
        public int articulo_id { get; set; }
        public string nombreArticulo { get; set; }
        public Nullable<int> cantidadAdeudada { get; set; }
    }

    public class PrestamosPendientesDeClientePorHojaDeRuta_DTO
    {
        public int id { get; set; }
        public int cliente_id { get; set; }
        public string cliente { get; set; }
        public Nullable<int> cantidadAdeudada { get; set; }
        public string nombreArticulo { get; set; }
        public int articulo_id { get; set; }
    }

    /// <summary>
    /// One sale/delivery input: what was sold, which invoices were paid and how much, plus a single
    /// consumption amount. Visita_id and Reparto_id are nullable, so a record can be built without
    /// either.
    /// </summary>
    public class Registro_VentaEntrega_DTO
    {
        public List<ArticuloVendido_DTO> ArticulosVendidos { get; set; }
        public int Cliente_id { get; set; }
        public Nullable<long> Visita_id { get; set; }
        public List<CobroFactura_DTO> CobrosFactura { get; set; }
        /// <summary>
        /// A single decimal, unlike invoice payments, which are itemized per Factura_id in
        /// CobrosFactura.
        /// </summary>
        public decimal CobroConsumos { get; set; }
        public Nullable<int> Reparto_id { get; set; }
        public DateTime FechaVenta { get; set; }
    }

    public class ArticuloVendido_DTO
    {
        public int Articulo_id { get; set; }
        public int Cantidad { get; set; }
    }

    /// <summary>
    /// One payment against one invoice. Several rows may name the same Factura_id; nothing here
    /// merges or totals them.
    /// </summary>
    public class CobroFactura_DTO
    {
        public long Factura_id { get; set; }
        public decimal MontoCobrado { get; set; }
    }

    /// <summary>
    /// Flat invoice record that also carries its items in ItemsFactura.
    /// </summary>
    public class REP_Facturas_DTO
    {
        public long id { get; set; }
        public string nroFactura { get; set; }
        public System.DateTime fechaFactura { get; set; }
        public string tipoFactura { get; set; }
        public decimal montoFacturaTotal { get; set; }
        public decimal montoFacturaIVA { get; set; }
        /// <summary>
        /// Three optional due dates. Only the second and third have an interest field,
        /// interesVencimiento2 and interesVencimiento3.
        /// </summary>
        public Nullable<System.DateTime> fechaVencimiento1 { get; set; }
        public Nullable<System.DateTime> fechaVencimiento2 { get; set; }
        public Nullable<System.DateTime> fechaVencimiento3 { get; set; }
        /// <summary>
        /// cobrado is non-nullable and saldoPendiente is nullable, and neither is computed. With
        /// montoFacturaTotal 1000 and cobrado 400, saldoPendiente stays null unless the producer
        /// sets it to 600.
        /// </summary>
        public decimal cobrado { get; set; }
        public Nullable<decimal> saldoPendiente { get; set; }
        public int cliente_id { get; set; }
        public string estadoFactura { get; set; }
        public Nullable<decimal> interesVencimiento2 { get; set; }
        public Nullable<decimal> interesVencimiento3 { get; set; }
        public int estadoFactura_ids { get; set; }
        public string leyenda1 { get; set; }
        public string leyenda2 { get; set; }
        public string leyenda3 { get; set; }
        public string leyenda4 { get; set; }
        public string codigoAfip { get; set; }
        public bool eliminada { get; set; }
        public string pathFactura { get; set; }
        /// <summary>
        /// facturaElectronica_id through fechaVencimientoComprobante are nullable or strings, so a
        /// row is valid with none of them filled.
        /// </summary>
        public Nullable<long> facturaElectronica_id { get; set; }
        public Nullable<int> resultado { get; set; }
        public string mensaje { get; set; }
        public string cae { get; set; }
        public Nullable<long> numeroComprobante { get; set; }
        public Nullable<System.DateTime> fechaVencimientoCae { get; set; }
        public Nullable<System.DateTime> fechaVencimientoComprobante { get; set; }
        public string observaciones { get; set; }
        public Nullable<decimal> montoTotalNeto { get; set; }
        public bool facturarAfip { get; set; }
        public Nullable<int> puntoDeVenta { get; set; }
        public Nullable<int> tipoComprobanteAfip { get; set; }
        public string pathFacturaDuplicado { get; set; }
        /// <summary>
        /// The delivery flags and their dates are set independently; a true flag with a null date
        /// is not prevented.
        /// </summary>
        public bool entregadaPapel { get; set; }
        public bool entregadaEmail { get; set; }
        public Nullable<System.DateTime> fechaEntregadaPapel { get; set; }
        public Nullable<System.DateTime> fechaEntregadaEmail { get; set; }
        public List<VIEW_ItemsFacturas_DTO> ItemsFactura { get; set; }
    }

    /// <summary>
    /// Per-article sales with rubro fields repeated on each row. Grouping these rows by rubro_ids
    /// gives the shape of REP_VentasPorRubro_DTO, but nothing here does that grouping.
    /// </summary>
    public class REP_VentasPorArticulo_DTO
    {
        public int rubro_ids { get; set; }
        public string rubroArticulo { get; set; }
        public Nullable<int> cantidad { get; set; }
        public int articulo_id { get; set; }
        public string nombreArticulo { get; set; }
        public Nullable<decimal> ventas { get; set; }
    }

    /// <summary>
    /// Flattened row that repeats article, cliente, reparto and repartidor names next to their ids,
    /// so a report needs no further lookup. Only repartidor_id is nullable.
    /// </summary>
    public class REP_ArticulosEntregados_DTO
    {
        public long id { get; set; }
        public int articulo_id { get; set; }
        public Nullable<long> abono_id { get; set; }
        public string nombreArticulo { get; set; }
        public int cantidad { get; set; }
        public decimal precio { get; set; }
        public int cliente_id { get; set; }
        public string nombreCliente { get; set; }
        public string codigoInterno { get; set; }
        public decimal comisionEmpresa { get; set; }
        public decimal comisionFamilia { get; set; }
        public int rubro_ids { get; set; }
        public string rubroArticulo { get; set; }
        public int cantidadXPack { get; set; }
        public decimal medidaUnidad { get; set; }
        public int tipoEnvase_ids { get; set; }
        public string tipoEnvase { get; set; }
        public long hojaDeRuta_id { get; set; }
        public System.DateTime fechaRuta { get; set; }
        public int reparto_id { get; set; }
        public string nombreReparto { get; set; }
        public Nullable<int> repartidor_id { get; set; }
        public string nombreRepartidor { get; set; }
    }

    public class REP_VentasPorRubro_DTO
    {
        public int rubro_ids { get; set; }
        public string rubroArticulo { get; set; }
        public Nullable<int> cantidad { get; set; }
        public Nullable<decimal> ventas { get; set; }
    }

    /// <summary>
    /// cicloActualInicio, cicloActualFin and fechaVigenciaHasta are nullable, so an abono can have
    /// no current cycle and no end of validity, while fechaVigencia is always a concrete date.
    /// </summary>
    public class AbonosClienteDTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public string leyendaFactura { get; set; }
        public System.DateTime fechaVigencia { get; set; }
        public decimal precio { get; set; }
        public bool eliminado { get; set; }
        public Nullable<System.DateTime> cicloActualInicio { get; set; }
        public Nullable<System.DateTime> cicloActualFin { get; set; }
        public int cantidadAbonos { get; set; }
        public bool bloqueado { get; set; }
        public Nullable<System.DateTime> fechaVigenciaHasta { get; set; }
        public int ivaNoExcentos { get; set; }
        public int ivaExcentos { get; set; }
        /// <summary>
        /// Articulos and DispensersAsociados are null until assigned, so a consumer must check
        /// before iterating.
        /// </summary>
        public List<VIEW_ArticulosXAbonoDTO> Articulos { get; set; }

        public List<VIEW_Dispensers_DTO> DispensersAsociados { get; set; }
    }

    /// <summary>
    /// montoAjuste and the Articulos lines are independent; no property ties the amount to the sum
    /// of cantidad times precioUnitario.
    /// </summary>
    public class AjustesCuenta_DTO
    {
        public long id { get; set; }
        public string textoEnMovimiento { get; set; }
        public int cliente_id { get; set; }
        public decimal montoAjuste { get; set; }
        public int tipoAjuste_ids { get; set; }
        public bool facturar { get; set; }
        public int creadoPor { get; set; }
        public System.DateTime fechaCreacion { get; set; }
        public int motivoAjuste_ids { get; set; }
        public string comentarios { get; set; }
        public System.DateTime fechaAjuste { get; set; }


        public List<ArticuloAjusteCuenta_DTO> Articulos { get; set; }
    }

    /// <summary>
    /// factura_id is nullable, so an adjustment may exist without pointing at any invoice.
    /// ItemsFacturacion carries its own lines.
    /// </summary>
    public class AjustesFacturacion_DTO
    {
        public long id { get; set; }
        public Nullable<long> factura_id { get; set; }
        public string textoEnMovimiento { get; set; }
        public string comentarios { get; set; }
        public int tipoAjuste_ids { get; set; }
        public int motivoAjuste_ids { get; set; }
        public bool comprobanteAfip { get; set; }
        public System.DateTime fechaCreacion { get; set; }
        public int creadoPor { get; set; }
        public Nullable<long> facturaElectronica_id { get; set; }
        public string pathArchivo { get; set; }
        public string pathArchivoDuplicado { get; set; }
        public bool anulacionDeFactura { get; set; }
        public bool liberarVentasParaFacturar { get; set; }
        public Nullable<System.DateTime> fechaEntregadaPapel { get; set; }
        public Nullable<System.DateTime> fechaEntregadaEmail { get; set; }
        public bool impresa { get; set; }
        public Nullable<System.DateTime> fechaEntregadaConfirmadaEmail { get; set; }
        /// <summary>
        /// A string here, while REP_Facturas_DTO.numeroComprobante is Nullable&lt;long&gt;, so
        /// moving a value between them needs a conversion.
        /// </summary>
        public string numeroComprobante { get; set; }
        public List<ItemsAjusteFacturacion_DTO> ItemsFacturacion { get; set; }
    }

    /// <summary>
    /// idEntidad and entidad are paired: the string names the kind of record and the nullable id
    /// points at one of them, so an attachment may have no owner id.
    /// </summary>
    public class ArchivosAdjunto_DTO
    {
        public long id { get; set; }
        public string nombreArchivo { get; set; }
        public string pathArchivo { get; set; }
        public Nullable<long> idEntidad { get; set; }
        public string entidad { get; set; }
        public string tags { get; set; }
        public string usuarioSubio { get; set; }
        public System.DateTime fecha { get; set; }
        public string pathArchivoServer { get; set; }
    }

    /// <summary>
    /// One adjusted line. factorIva travels with each line rather than with the parent
    /// AjustesCuenta_DTO.
    /// </summary>
    public class ArticuloAjusteCuenta_DTO
    {
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        public decimal precioUnitario { get; set; }
        public decimal factorIva { get; set; }
    }

    /// <summary>
    /// precioMinimo/precioMaximo and stockMinimo/stockMaximo are plain values; nothing here
    /// enforces minimum not greater than maximum, or stockActual within that range.
    /// </summary>
    public class ArticuloDTO
    {
        public int id { get; set; }
        public string codigoInterno { get; set; }
        public int rubro_ids { get; set; }
        public string nombreArticulo { get; set; }
        public int unidad_ids { get; set; }
        public decimal medidaUnidad { get; set; }
        public int cantidadXPack { get; set; }
        public int tipoEnvase_ids { get; set; }
        public decimal comisionFamilia { get; set; }
        public decimal comisionEmpresa { get; set; }
        public int tipoDeIva_consumidorFinal { get; set; }
        public int tipoDeIva_facturaA { get; set; }
        public decimal precioMaximo { get; set; }
        public decimal precioMinimo { get; set; }
        public bool exportarAMovil { get; set; }
        public bool eliminado { get; set; }
        public bool controlableEnPlaya { get; set; }
        public decimal pesoKilos { get; set; }
        public int rubroFiscal_ids { get; set; }
        public int tipoArticulo_ids { get; set; }
        public int marca_ids { get; set; }
        public string modelo { get; set; }
        public int stockActual { get; set; }
        public int stockMinimo { get; set; }
        public int stockMaximo { get; set; }
        public bool esFrecuente { get; set; }
    }

    /// <summary>
    /// abono_id is long, the same type as AbonosClienteDTO.id.
    /// </summary>
    public class ArticulosXAbonoDTO
    {
        public long id { get; set; }
        public int articulo_id { get; set; }
        public long abono_id { get; set; }
        public int cantidad { get; set; }
        public decimal precioExcendente { get; set; }
    }

    /// <summary>
    /// Three separate counts for one articulo in one control; no total is stored or derived.
    /// </summary>
    public class ArticulosXControlDePlaya_DTO
    {
        public long id { get; set; }
        public long controlDePlaya_id { get; set; }
        public int articulo_id { get; set; }
        public int cantidadVacios { get; set; }
        public int cantidadLlenos { get; set; }
        public int cantidadFallados { get; set; }
    }

    /// <summary>
    /// articulo_id, articuloComodato_id, articuloAbono_id and abono_id are all nullable, so a row
    /// may reference any combination of them or none.
    /// </summary>
    public class ArticulosXVentasEntrega_DTO
    {
        public long id { get; set; }
        public Nullable<long> ventaEntrega_id { get; set; }
        public int tipoItem_id { get; set; }
        public Nullable<long> articuloComodato_id { get; set; }
        public Nullable<long> articuloAbono_id { get; set; }
        public Nullable<int> articulo_id { get; set; }
        public decimal precioUnitario { get; set; }
        public int cantidad { get; set; }
        public decimal factorIVA { get; set; }
        public Nullable<long> abono_id { get; set; }


        /// <summary>
        /// Declared virtual, so a derived type can override the accessor. Nothing in this class
        /// sets it from articulo_id.
        /// </summary>
        public virtual ArticuloDTO Articulo { get; set; }
    }

    public class Barrio_DTO
    {
        public int id { get; set; }
        public Nullable<int> codigoExterno { get; set; }
        public Nullable<int> ciudad_id { get; set; }
        public string nombreBarrio { get; set; }
    }

    /// <summary>
    /// Same first four fields as DeclaracionEfectivoMobile, which adds cantidad.
    /// </summary>
    public class Billete_DTO
    {
        public int id { get; set; }
        public decimal valorNominal { get; set; }
        public bool esMoneda { get; set; }
        public string valorDisplay { get; set; }
        public bool activo { get; set; }
    }

    /// <summary>
    /// Mobile-side cheque with an int id. The server-side Cheque_DTO below uses a long id,
    /// banco_ids instead of banco_id and nroSucursalBanco instead of nroSucursal, so mapping
    /// between them must pair these fields by hand.
    /// </summary>
    public class ChequeMobile_DTO
    {
        public int cheque_id { get; set; }
        public string librador { get; set; }
        public string nroCheque { get; set; }
        public int banco_id { get; set; }
        public decimal importe { get; set; }
        public System.DateTime fechaVencimiento { get; set; }
        public string nroSucursal { get; set; }
        public int cliente_id { get; set; }
    }

    public class Cheque_DTO
    {
        public long id { get; set; }
        public string librador { get; set; }
        public string nroCheque { get; set; }
        public int banco_ids { get; set; }
        public decimal importe { get; set; }
        public System.DateTime fechaVencimiento { get; set; }
        public Nullable<int> clienteEntrega_id { get; set; }
        public bool cobrado { get; set; }
        public string nroSucursalBanco { get; set; }
        /// <summary>
        /// Nullable&lt;int&gt;, the same type as ChequeMobile_DTO.cheque_id.
        /// </summary>
        public Nullable<int> chequeMobile_id { get; set; }
        public Nullable<long> hojaDeRuta_id { get; set; }
        public Nullable<System.DateTime> fechaRecibido { get; set; }
    }

    /// <summary>
    /// CicloActual is a flag held apart from the dates and is not computed from them.
    /// </summary>
    public class CicloCliente_DTO
    {
        public int Cliente_id { get; set; }
        public DateTime FechaInicioCiclo { get; set; }
        public DateTime FechaFinCiclo { get; set; }
        public bool CicloActual { get; set; }
    }

    /// <summary>
    /// diaInicio and diaFin are plain ints with no range check here. Unlike the bool eliminado
    /// fields elsewhere in this file, eliminado is an int, so it can carry more than two values.
    /// </summary>
    public class CiclosDeFacturacionDTO
    {
        public long id { get; set; }
        public int dactosFacturacion_id { get; set; }
        public int diaInicio { get; set; }
        public int diaFin { get; set; }
        public bool imputarAbonos { get; set; }
        public bool facturarAbonoEnInicio { get; set; }
        public bool facturarAbonoEnFin { get; set; }
        public int eliminado { get; set; }
    }

    /// <summary>
    /// Aggregate for closing one hojaDeRuta: article liquidations, cobro and retention totals, the
    /// registered cheques, cash declarations, deposits and expenses, and client lists. Every list
    /// is null until assigned.
    /// </summary>
    public class CierreControlDePlaya_DTO
    {
        public List<ObtenerLiquidacionesEnvases_Result_DTO> Articulos { get; set; }
        public VIEW_HojasDeRutas_DTO HojaDeRuta { get; set; }
        public decimal MontoCobrosConsumos { get; set; }
        public decimal MontoCobrosFacturas { get; set; }
        /// <summary>
        /// Three TotalCobro instances share one shape, each splitting an amount into efectivo,
        /// cheques and depositos. Their sums are not checked against MontoCobrosConsumos or
        /// MontoCobrosFacturas.
        /// </summary>
        public TotalCobro TotalesCobrosXMediosConsumos { get; set; }
        public TotalCobro TotalesCobrosXMediosFacturas { get; set; }
        public TotalCobro TotalesCobrosXMediosPagosACuenta { get; set; }
        public TotalRetencionesHojaDeRuta Retenciones { get; set; }
        public List<VIEW_Cheques_DTO> ChequesRegistrados { get; set; }
        public List<VIEW_DeclaracionesEfectivo_DTO> DeclaracionesEfectivo { get; set; }
        public List<VIEW_Depositos_DTO> DepositosRegistrados { get; set; }
        public List<VIEW_GastosRepartoDto> Gastos { get; set; }

        /// <summary>
        /// CantidadClientesHojaDeRuta is stored, not counted from the two lists, so it can differ
        /// from their lengths.
        /// </summary>
        public List<VIEW_ClientesXHojaDeRuta_DTO> ClientesPedidos { get; set; }
        public List<VIEW_ClientesXHojaDeRuta_DTO> ClientesAusentesNoVisitados { get; set; }
        public int CantidadClientesHojaDeRuta { get; set; }
    }

    /// <summary>
    /// Totals for one hojaDeRuta_id. The three non-nullable amounts default to 0 when unset.
    /// </summary>
    public class TotalCobro
    {
        public long hojaDeRuta_id { get; set; }

        public decimal montoEfectivo { get; set; }

        public decimal montoCheques { get; set; }

        public decimal montoDepositos { get; set; }
    }

    /// <summary>
    /// Every retention is nullable, unlike the non-nullable retention fields in
    /// CobroFacturaMobile_DTO, so adding the two requires choosing a value for null.
    /// </summary>
    public class TotalRetencionesHojaDeRuta
    {
        public long hojaDeRuta_id { get; set; }
        public Nullable<decimal> cobroReal { get; set; }
        public Nullable<decimal> retencionIVA { get; set; }
        public Nullable<decimal> retencionIngresosBrutos { get; set; }
        public Nullable<decimal> retencionSUSS { get; set; }
        public Nullable<decimal> retencionGanancias { get; set; }
        public Nullable<decimal> retencionComInd { get; set; }
        public Nullable<decimal> retencionOtras { get; set; }
    }

    /// <summary>
    /// Counts and percentages are stored, not derived. If a producer sets cantidadAdeudada 10 and
    /// cantidadRecuperada 4, cantidadPendienteDeRecuperacion stays 0 and porcentajeDeRecuperacion
    /// stays 0 unless they are assigned too.
    /// </summary>
    public class GestionDeEnvases
    {
        public List<PrestamoPendiente> PrestamosPendientes { get; set; }

        public decimal porcentajeDeRecuperacion { get; set; }

        public int cantidadAdeudada { get; set; }

        public int cantidadRecuperada { get; set; }

        public int cantidadPendienteDeRecuperacion { get; set; }

        public List<VIEW_TEMP_Envases_DTO> PrestamosRealizadosEnHojaDeRuta { get; set; }

        public List<VIEW_TEMP_Envases_DTO> RelevamientosRealizados { get; set; }


        public List<VIEW_SolicitudDeStock_DTO> SolicitudesCreadas { get; set; }

        public decimal porcentajeDePrestamosPorVentas { get; set; }
    }

    /// <summary>
    /// Pending loan for one cliente_id and articulo_id pair, with its own stored
    /// porcentajeDeRecuperacion, which is not calculated from the two counts.
    /// </summary>
    public class PrestamoPendiente
    {
        public int cliente_id { get; set; }
        public string cliente { get; set; }
        public int cantidadAdeudada { get; set; }
        public string nombreArticulo { get; set; }
        public int articulo_id { get; set; }
        public int cantidadRecuperada { get; set; }

        public decimal porcentajeDeRecuperacion { get; set; }
    }

    /// <summary>
    /// Closing sent from the mobile side. montoDeclarado is stored beside the itemized
    /// declaracionEfectivo list, and nothing here checks that they agree.
    /// </summary>
    public class CierreHojaDeRutaMobile_DTO
    {
        public int usuarioRepartidor_id { get; set; }

        public long hojaDeRuta_id { get; set; }

        public decimal montoDeclarado { get; set; }

        public List<DeclaracionEfectivoMobile> declaracionEfectivo { get; set; }

        public List<GastoRepartoMobile> gastosReparto { get; set; }
    }

    /// <summary>
    /// One denomination line of a cash declaration. cantidad is a count of that denomination, and
    /// the line's value is not stored.
    /// </summary>
    public class DeclaracionEfectivoMobile
    {
        public int id { get; set; }

        public decimal valorNominal { get; set; }

        public bool esMoneda { get; set; }

        public string valorDisplay { get; set; }

        public int cantidad { get; set; }
    }

    /// <summary>
    /// tipoGasto_id is a plain int, with descripcion and montoGasto carried as given.
    /// </summary>
    public class GastoRepartoMobile
    {
        public int tipoGasto_id { get; set; }
        public string descripcion { get; set; }

        public decimal montoGasto { get; set; }
    }

    /// <summary>
    /// Has no members, so an instance carries no data.
    /// </summary>
    public class ClienteDeHojaDeRuta_DTO
    {
    }

    /// <summary>
    /// One cliente inside one hojaDeRuta. orden is a plain int; uniqueness or a gap-free sequence
    /// within a hojaDeRuta is not enforced here.
    /// </summary>
    public class ClientesXHojasDeRuta_DTO
    {
        public long id { get; set; }
        public long hojaDeRuta_id { get; set; }
        public int cliente_id { get; set; }
        public int orden { get; set; }
        public Nullable<int> estadoVisita_ids { get; set; }
        /// <summary>
        /// saldoFacturacion, saldoConsumos and creditoDisponible are independent decimals, and none
        /// is computed from the others.
        /// </summary>
        public decimal saldoFacturacion { get; set; }
        public decimal saldoConsumos { get; set; }
        public bool permiteVender { get; set; }
        public bool permiteCobrar { get; set; }
        public bool permitePrestarEnvases { get; set; }
        public bool enviarSMS { get; set; }
        public bool esPedido { get; set; }
        public Nullable<System.DateTime> fechaUltimaCompra { get; set; }
        public Nullable<System.DateTime> fechaUltimaVisita { get; set; }
        public string comunicacion1 { get; set; }
        public string comunicacion2 { get; set; }
        public string comunicacion3 { get; set; }
        public string comunicacion4 { get; set; }
        public decimal creditoDisponible { get; set; }
    }

    /// <summary>
    /// Everything reported for one cliente_id from a mobile visit: state flags, coordinates as
    /// strings, and the lists of operations performed. Any list can be null.
    /// </summary>
    public class ClienteVisitadoMobile_DTO
    {
        /// <summary>
        /// Id del cliente visitado
        /// </summary>
        public int cliente_id { get; set; }

        /// <summary>
        /// Determina si el cliente fue visitado o no
        /// </summary>
        public bool visitado { get; set; }                  // activar Checkbox del resumen
        

        /// <summary>
        /// Determina si el cliente estuvo o no en el lugar especificado
        /// </summary>
        public bool ausente { get; set; }
        
        
        /// <summary>
        /// These flags are set independently of the matching lists, so ventaEntrega can be true
        /// while ArticulosVendidos is null or empty.
        /// </summary>
        public bool ventaEntrega { get; set; }

        public bool cobroConsumo { get; set; }

        public bool cobroFactura { get; set; }          // activar Checkbox 

        public bool devolucionEnvases { get; set; }     // activar Checkbox

        public bool prestamoEnvases { get; set; }       // activar Checkbox

        public bool devolucionArticulo { get; set; }    // activar Checkbox

        // El conjunto de latitud/longitud/fecha hora conforman la información de 
        // la visita realizada a un cliente

        /// <summary>
        /// Altitud donde estaba el cliente cuando se realizó la visita
        /// </summary>
        public string visita_altitud { get; set; }

        /// <summary>
        /// Longitud donde estaba el cliente cuando se realizó la visita
        /// </summary>
        public string visita_longitud { get; set; }

        /// <summary>
        /// Fecha y hora de cuando se realizó la visita
        /// </summary>
        public Nullable<System.DateTime> visita_fechaHora { get; set; }

        /// <summary>
        /// Latitud donde estaba el cliente cuando realizó el Ticket
        /// </summary>
        public string latitud { get; set; }

        /// <summary>
        /// Longitud donde estaba el cliente cuando realizó el Ticket
        /// </summary>
        public string longitud { get; set; }

        /// <summary>
        /// Latitud donde estaba el cliente cuando se realizó la visita
        /// </summary>
        public string relevamientoCoordenadas_latitud { get; set; }

        /// <summary>
        /// Longitud donde estaba el cliente cuando se realizó la visita
        /// </summary>
        public string relevamientoCoordenadas_longitud { get; set; }

        /// <summary>
        /// A separate bool with no link to the other fields in this class.
        /// </summary>
        public bool descargado { get; set; }

        /// <summary>
        /// The lists that carry the visit's operations follow; each holds its own cliente_id, and
        /// nothing checks it against this object's cliente_id.
        /// </summary>
        public List<CobroConsumosMobile_DTO> CobrosConsumos { get; set; }

        public List<CobroFacturaMobile_DTO> CobrosFactura { get; set; }

        public List<ArticuloVendidoMobile_DTO> ArticulosVendidos { get; set; }

        public List<DevolucionArticuloMobile_DTO> DevolucionesArticulos { get; set; }

        public List<FirmaRemitoMobile_DTO> FirmasRemito { get; set; }

        public List<DevolucionPrestamoEnvaseMobile_DTO> Envases { get; set; }

        public List<ChequeMobile_DTO> Cheques { get; set; }

        public List<DepositoMobile_DTO> Depositos { get; set; }

        public List<ComprobanteEntregado_DTO> ComprobantesEntregados { get; set; }

        public List<ComprobanteFisicoUtilizadoMobile_DTO> ComprobantesFisicosUtilizados { get; set; }
    }

    /// <summary>
    /// One envase return or loan line. The ids are ints, and fecha is non-nullable.
    /// </summary>
    public class DevolucionPrestamoEnvaseMobile_DTO
    {
        public int id { get; set; }
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        public System.DateTime fecha { get; set; }
        public int cliente_id { get; set; }

        /// <summary>
        /// evento is a plain int. motivoSolicitudDeStock_id is nullable, so a line may carry no
        /// motivo.
        /// </summary>
        public int evento { get; set; }

        public Nullable<int> motivoSolicitudDeStock_id { get; set; }
    }

    /// <summary>
    /// Payment against consumption. cheque_id and deposito_id are nullable and held beside
    /// formaPago, and nothing enforces which one is filled for a given formaPago.
    /// </summary>
    public class CobroConsumosMobile_DTO
    {
        public int id { get; set; }

        public decimal montoCobrado { get; set; }

        public DateTime fecha { get; set; }

        public int cliente_id { get; set; }

        public Nullable<int> cheque_id { get; set; }

        public Nullable<int> deposito_id { get; set; }

        /// <summary>
        /// Typed as FormasDePago rather than a numeric id, so an unset value is that type's
        /// default.
        /// </summary>
        public FormasDePago formaPago { get; set; }
    }

    /// <summary>
    /// factura_id is an int here, while CobroFactura_DTO.Factura_id is a long.
    /// </summary>
    public class CobroFacturaMobile_DTO
    {
        public int id { get; set; }
        public int factura_id { get; set; }
        public decimal montoCobrado { get; set; }
        public DateTime fecha { get; set; }
        public int cliente_id { get; set; }
        public Nullable<int> cheque_id { get; set; }        //Id del Cheque que está utilizando
        public Nullable<int> deposito_id { get; set; }      //Id del Deposito que está utilizando
        public FormasDePago formaPago { get; set; }

        /// <summary>
        /// Retention amounts are non-nullable decimals that default to 0, and montoCobrado does not
        /// include or exclude them by any rule here.
        /// </summary>
        public decimal retencionIVA { get; set; }

        public decimal retencionIngresosBrutos { get; set; }

        public decimal retencionSUSS { get; set; }

        public decimal retencionGanancias { get; set; }

        public decimal retencionComIndu { get; set; }

        public decimal retencionOtras { get; set; }
    }

    /// <summary>
    /// One returned article. esCambioDirecto and esReutilizable are independent flags.
    /// motivoDolucion_ids is a plain int.
    /// </summary>
    public class DevolucionArticuloMobile_DTO
    {
        public int id { get; set; }
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        public System.DateTime fecha { get; set; }
        public int cliente_id { get; set; }
        public bool esCambioDirecto { get; set; }
        public int motivoDolucion_ids { get; set; }
        public bool esReutilizable { get; set; }
        /// <summary>
        /// Typed as TiposOperacionesEnvasesMobile, so when unset it holds that type's default
        /// value.
        /// </summary>
        public TiposOperacionesEnvasesMobile tipoOperacion { get; set; }
    }

    #endregion
}
