/*
 * Flat record of one fiscal voucher prepared for export: header data, customer identity, totals
 * and up to two taxed-amount and VAT pairs, each pair with its own rate id. It only holds values;
 * nothing here computes or validates them.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class ComprobanteParaExportacionDto
    {
        public long id { get; set; }
        public string perdiodo { get; set; }
        public DateTime fechaFactura { get; set; }
        public int tipoComprobanteAfip_ids { get; set; }
        public string puntoDeVenta { get; set; }
        /// <summary>
        /// The single number and the from/to range are all nullable, so a record may carry either
        /// form or neither.
        /// </summary>
        public Nullable<long> nroComprobante { get; set; }
        public Nullable<long> nroComprobanteDesde { get; set; }
        public Nullable<long> nroComprobanteHasta { get; set; }
        public string concepto { get; set; }
        public string razonSocial { get; set; }
        public int idCondicionIva { get; set; }
        public Nullable<int> tipoDeDocumento_ids { get; set; }
        public string dcumentoCliente { get; set; }
        public Nullable<decimal> totalComprobante { get; set; }
        public Nullable<long> ajusteFacturacion_id { get; set; }
        public Nullable<long> factura_id { get; set; }
        public decimal otrosImpuestos { get; set; }
        public decimal exento { get; set; }
        /// <summary>
        /// A date kept as a string next to fechaFactura; the two are not tied together here.
        /// </summary>
        public string fechaTransformada { get; set; }
        public int idRubroDeVenta { get; set; }
        public int idPorcentajeIVA1 { get; set; }
        public decimal gravado1 { get; set; }
        public decimal montoIva1 { get; set; }
        public int idPorcentajeIVA2 { get; set; }
        public decimal gravado2 { get; set; }
        public decimal montoIva2 { get; set; }
    }
    
}
