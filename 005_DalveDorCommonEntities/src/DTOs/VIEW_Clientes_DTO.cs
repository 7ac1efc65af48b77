/*
 * Carries one client's record as a flat set of auto-properties with no behavior of its own:
 * identifiers, display names, address parts, activity dates, credit settings and billing data sit
 * side by side in one object. Nothing is computed or checked here, so whatever fills the object
 * decides whether the fields agree with one another.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_Clientes_DTO
    {
        public int cliente_id { get; set; }
        public string nombreCliente { get; set; }
        public string nombreReparto { get; set; }
        public string nombrePromotor { get; set; }
        /// <summary>
        /// The `_ids` and `_id` integers here are non-nullable, so an unset one reads as 0 and is
        /// never absent.
        /// </summary>
        public int actividad_ids { get; set; }
        public int tipoCliente_ids { get; set; }
        public int estadoCliente_ids { get; set; }
        public int promotor_id { get; set; }
        public int reparto_id { get; set; }
        public string dniCliente { get; set; }
        public string nombreProvincia { get; set; }
        public string nombreCiudad { get; set; }
        public string nombreBarrio { get; set; }
        public string domicilioCompleto { get; set; }
        //Domicilio  
        public int? provincia_ids { get; set; }
        public int? ciudad_id { get; set; }
        public int? barrio_id { get; set; }
        public int? calle_id { get; set; }
        public string torre { get; set; }
        public string piso { get; set; }
        public string depto { get; set; }
        public string manzana { get; set; }
        public string lote { get; set; }
        public string numeroPuerta { get; set; }
        public string nombreCalle { get; set; }
        public string actividadCliente { get; set; }
        public string tipoCliente { get; set; }
        public string estadoCliente { get; set; }
        
        public bool datosCompletos { get; set; }
        public int? clientePadre { get; set; }
        public System.DateTime? fechaNacimiento { get; set; }
        /// <summary>
        /// Unlike the dates around it, this one is non-nullable, so an unassigned value reads as
        /// DateTime.MinValue instead of null.
        /// </summary>
        public System.DateTime fechaIngreso { get; set; }
        public string codigoPostal { get; set; }
        /// <summary>
        /// Both coordinates are held as strings, so any map or distance calculation has to parse
        /// them first.
        /// </summary>
        public string altitud { get; set; }
        public string longitud { get; set; }
        public System.DateTime? fechaUtlimaEntrega { get; set; }
        public System.DateTime? fechaUltimoCobroFactura { get; set; }
        public System.DateTime? fechaUltimoCobroConsumos { get; set; }
        public System.DateTime? fechaUltimaEnvases { get; set; }
        public System.DateTime? fechaUltimaDevoluciones { get; set; }
        /// <summary>
        /// These nullable flags tell an unset value (null) apart from an explicit false, so readers
        /// must decide how to treat null.
        /// </summary>
        public bool? validarOrdenesDeCompra { get; set; }
        public bool? validaCredito { get; set; }
        public decimal? creditoPermitido { get; set; }
        public int? limiteFacturas { get; set; }
        public bool? facturacionAutomatica { get; set; }
        //Datos de Facturacion
        public int? datosFacturacion_id { get; set; }
        public int? condicionIva_ids { get; set; }
        public int? tipoFactura_ids { get; set; }
        public string cuit { get; set; }
        public string dniPersona { get; set; }
        public string ingresosBrutos { get; set; }
        public string domicioFiscal { get; set; }
        public string razonSocial { get; set; }
        public decimal orden { get; set; }
    }
}
