/*
 * Flat view row that combines one comprobante's date, type, number, amounts and file paths with
 * the client's billing fields; no logic, and System supplies Nullable.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_LibroAfip_DTO
    {
        public int id { get; set; }
    
        /// <summary>
        /// entidad and idEntidad form a string-plus-long pair, not a typed reference.
        /// </summary>
        public string entidad { get; set; }
        public long idEntidad { get; set; }
        public System.DateTime fecha { get; set; }
        public string comprobante { get; set; }
        public string tipo { get; set; }
        /// <summary>
        /// The comprobante number and punto de venta are nullable, so a row can lack them.
        /// </summary>
        public Nullable<long> numeroComprobante { get; set; }
        public Nullable<int> puntoDeVenta { get; set; }
        public string cliente { get; set; }
        /// <summary>
        /// montoTotal and neto are required decimals, while the iva, exempt and taxed amounts are
        /// nullable and read null, not 0, when absent.
        /// </summary>
        public decimal montoTotal { get; set; }
        public decimal neto { get; set; }
        public Nullable<decimal> iva { get; set; }
        public Nullable<decimal> montoExento { get; set; }
        public Nullable<decimal> montoGravado { get; set; }
        /// <summary>
        /// cae and the two path strings have no initializer, so they stay null until set.
        /// </summary>
        public string cae { get; set; }
        public string pathOriginal { get; set; }
        public string pathDuplicado { get; set; }
        public int cliente_id { get; set; }
        public Nullable<int> tipoComprobanteAfip_id { get; set; }
        public string comprobanteAFIPCodigo { get; set; }
        public Nullable<int> Expr1 { get; set; }
        public Nullable<int> Expr2 { get; set; }
        public string nombreCliente { get; set; }
        public string razonSocial { get; set; }
        /// <summary>
        /// From here, several fields mirror DatosFacturacion_DTO, but their value types are
        /// nullable, so a row can have none of them set.
        /// </summary>
        public Nullable<int> condicionIva_ids { get; set; }
        public string domicioFiscal { get; set; }
        public string cuit { get; set; }
        public string ingresosBrutos { get; set; }
        public string dniPersona { get; set; }
        public Nullable<bool> compensa { get; set; }
        public Nullable<bool> facturacionAutomatica { get; set; }
        public Nullable<bool> conRemito { get; set; }
        public Nullable<int> limiteFacturas { get; set; }
        public Nullable<decimal> creditoPermitido { get; set; }
        public Nullable<bool> validaCredito { get; set; }
        public Nullable<bool> validarOrdenesDeCompra { get; set; }
        public Nullable<bool> modificacionMasivaDePrecios { get; set; }
        public Nullable<int> calificacionCrediticia_ids { get; set; }
        public string calificacionCrediticia { get; set; }
        public string clienteIVACodigo { get; set; }
        public string condicionIVA { get; set; }
        public string documentoUnificado { get; set; }
        public string descripcionComprobante { get; set; }
    }
}
