/*
 * Holds one client as listed on an hoja de ruta, as a plain data object. It combines the client's
 * identity, address and classification, their balances and permissions, the state of the current
 * visit, and lists of related items. Nothing here computes or checks values; every field is read
 * and written directly. The five list properties have no initializer, so they are null until a
 * caller assigns them.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ClientesXHojaDeRuta_DTO
    {
        public long id { get; set; }
        public string nombreCliente { get; set; }
        public string nombreReparto { get; set; }
        /// <summary>
        /// The classification and location ids are nullable, so a client can lack any of them; each
        /// is paired with a display string further down that is filled independently.
        /// </summary>
        public Nullable<int> actividad_ids { get; set; }
        public Nullable<int> tipoCliente_ids { get; set; }
        public Nullable<int> estadoCliente_ids { get; set; }
        public Nullable<int> promotor_id { get; set; }
        public Nullable<int> reparto_id { get; set; }
        public string dniCliente { get; set; }
        public string nombreProvincia { get; set; }
        public string nombreCiudad { get; set; }
        public string nombreBarrio { get; set; }
        public string domicilioCompleto { get; set; }
        public Nullable<int> provincia_ids { get; set; }
        public Nullable<int> ciudad_id { get; set; }
        public Nullable<int> barrio_id { get; set; }
        public Nullable<int> calle_id { get; set; }
        /// <summary>
        /// Address parts are separate strings; domicilioCompleto is its own property and is not
        /// built from them here.
        /// </summary>
        public string torre { get; set; }
        public string piso { get; set; }
        public string depto { get; set; }
        public string manzana { get; set; }
        public string lote { get; set; }
        public string numeroPuerta { get; set; }
        public string nombreCalle { get; set; }
        public string actividadCliente { get; set; }
        public string estadoCliente { get; set; }
        public string tipoCliente { get; set; }
        /// <summary>
        /// Nullable bool, so it has three states: true, false, or not known (null).
        /// </summary>
        public Nullable<bool> datosCompletos { get; set; }
        public Nullable<int> clientePadre { get; set; }
        public Nullable<System.DateTime> fechaNacimiento { get; set; }
        public Nullable<System.DateTime> fechaIngreso { get; set; }
        public string codigoPostal { get; set; }
        /// <summary>
        /// Coordinates are stored as strings and need parsing before numeric use.
        /// </summary>
        public string altitud { get; set; }
        public string longitud { get; set; }
        /// <summary>
        /// The last-activity dates are nullable; null means no date was provided, not a default
        /// such as DateTime.MinValue.
        /// </summary>
        public Nullable<System.DateTime> fechaUtlimaEntrega { get; set; }
        public Nullable<System.DateTime> fechaUltimoCobroFactura { get; set; }
        public Nullable<System.DateTime> fechaUltimoCobroConsumos { get; set; }
        public Nullable<System.DateTime> fechaUltimaEnvases { get; set; }
        public Nullable<System.DateTime> fechaUltimaDevoluciones { get; set; }
        /// <summary>
        /// Unlike most ids here, hojaDeRuta_id is a non-nullable long, so an instance always
        /// carries a value, which is 0 if never set.
        /// </summary>
        public long hojaDeRuta_id { get; set; }
        public int cliente_id { get; set; }
        /// <summary>
        /// orden is a plain int with no range or uniqueness check, so ordering clients on a route
        /// relies entirely on the values the caller assigns.
        /// </summary>
        public int orden { get; set; }
        public bool esVentaExtra { get; set; }
        /// <summary>
        /// The balances and creditoDisponible are decimals the caller assigns; the class derives
        /// none of them from the others.
        /// </summary>
        public decimal saldoFacturacion { get; set; }
        public decimal saldoConsumos { get; set; }
        /// <summary>
        /// The permite flags and enviarSMS default to false when unset, so a client whose flags are
        /// never assigned reads as not allowed to do any of those actions.
        /// </summary>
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
        /// <summary>
        /// These bools record what happened on the visit; they default to false and nothing ties
        /// them to visita_id being present.
        /// </summary>
        public bool visitado { get; set; }
        public bool ausente { get; set; }
        public bool ventaEntrega { get; set; }
        public bool cobroConsumo { get; set; }
        public bool cobroFactura { get; set; }
        public bool devolucionEnvases { get; set; }
        public bool prestamoEnvases { get; set; }
        public bool devolucionArticulo { get; set; }
        /// <summary>
        /// Nullable, so null means the client has no visita recorded; the visita_ coordinate and
        /// time fields below are likewise optional.
        /// </summary>
        public Nullable<long> visita_id { get; set; }
        public Nullable<long> ventaVisitaTemporal_id { get; set; }
        public string visita_altitud { get; set; }
        public string visita_longitud { get; set; }
        public Nullable<System.DateTime> visita_fechaHora { get; set; }
        /// <summary>
        /// Three-state like datosCompletos: null means unknown, which is different from false.
        /// </summary>
        public Nullable<bool> liquidada { get; set; }
        public string mensajeProcesoCierre { get; set; }
        public Nullable<long> incidente_id { get; set; }
        public bool tieneAlarmas { get; set; }
        public decimal saldoNotasDeCredito { get; set; }
        public Nullable<bool> conRemito { get; set; }
        /// <summary>
        /// The servicio técnico and síntoma fields are all optional and independent of the visit
        /// flags.
        /// </summary>
        public Nullable<long> servicioTecnico_id { get; set; }
        public Nullable<int> sintoma_ids { get; set; }
        public string sintomaServicioTecnico { get; set; }


        /// <summary>
        /// Reference to a collection of VIEW_ComodatosXCliente_DTO; null until assigned, so check
        /// for null before iterating or calling Add.
        /// </summary>
        public List<VIEW_ComodatosXCliente_DTO> ArticulosComodato { get; set; }
        public List<VIEW_ArticulosXAbonoDTO> ArticulosAbonos { get; set; }
        public List<VIEW_Facturas_DTO> FacturasPendientes { get; set; }
        public List<VIEW_Articulos_DTO> ArticulosLista { get; set; }
        /// <summary>
        /// Each VIEW_EnvasesPorComodato_DTO entry carries its own cliente_id, and nothing here
        /// checks that it matches this client's cliente_id.
        /// </summary>
        public List<VIEW_EnvasesPorComodato_DTO> Envases { get; set; }
        /// <summary>
        /// Nullable, so a client may have no price list assigned.
        /// </summary>
        public Nullable<int> listaDePrecios_id { get; set; }
    }
}
