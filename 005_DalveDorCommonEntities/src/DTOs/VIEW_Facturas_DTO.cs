/*
 * Describes one invoice with its amounts, due dates, electronic-authorization results, delivery
 * flags and an optional list of line items, all as plain properties with no computation. Totals,
 * balances and interest are stored values, so nothing here keeps cobrado, saldoPendiente and
 * montoFacturaTotal consistent.
 */
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_Facturas_DTO
    {
        public long id { get; set; }
        public string nroFactura { get; set; }
        public System.DateTime fechaFactura { get; set; }
        public string tipoFactura { get; set; }
        public decimal montoFacturaTotal { get; set; }
        public decimal montoTotalNeto { get; set; }
        /// <summary>
        /// These amounts may be absent. A sum that includes one of them needs a fallback such as
        /// `?? 0m`; otherwise the lifted addition yields null.
        /// </summary>
        public decimal? montoFacturaIVA { get; set; }
        public decimal? montoExcento { get; set; }
        public decimal? montoGravado { get; set; }
        /// <summary>
        /// The three optional due dates go with interesVencimiento2 and interesVencimiento3, so the
        /// first due date has no interest field of its own.
        /// </summary>
        public System.DateTime? fechaVencimiento1 { get; set; }
        public System.DateTime? fechaVencimiento2 { get; set; }
        public System.DateTime? fechaVencimiento3 { get; set; }
        public decimal cobrado { get; set; }
        public decimal? saldoPendiente { get; set; }
        public int cliente_id { get; set; }
        public string estadoFactura { get; set; }
        public decimal? interesVencimiento2 { get; set; }
        public decimal? interesVencimiento3 { get; set; }
        public int estadoFactura_ids { get; set; }
        public string leyenda1 { get; set; }
        public string leyenda2 { get; set; }
        public string leyenda3 { get; set; }
        public string leyenda4 { get; set; }
        public string codigoAfip { get; set; }
        public bool eliminada { get; set; }
        public string pathFactura { get; set; }
        public long? facturaElectronica_id { get; set; }
        public int? resultado { get; set; }
        public string mensaje { get; set; }
        public string cae { get; set; }
        public long? numeroComprobante { get; set; }
        public System.DateTime? fechaVencimientoCae { get; set; }
        public System.DateTime? fechaVencimientoComprobante { get; set; }

        public string observaciones { get; set; }
        public bool facturarAfip { get; set; }
        public int? puntoDeVenta { get; set; }
        public int? tipoComprobanteAfip { get; set; }
        public string pathFacturaDuplicado { get; set; }
        public bool entregadaPapel { get; set; }
        public bool entregadaEmail { get; set; }
        public System.DateTime? fechaEntregadaPapel { get; set; }
        public System.DateTime? fechaEntregadaEmail { get; set; }
        public bool impresa { get; set; }
        public long? notaDeDebitoAjusteId { get; set; }
        /// <summary>
        /// This list is not initialised, so it stays null until assigned. Callers must check it, or
        /// create it, before adding items.
        /// </summary>
        public List<VIEW_ItemsFacturas_DTO> ItemsFactura { get; set; }
    }
}
