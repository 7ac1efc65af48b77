/*
 * Holds one line of a billing adjustment as a plain data object: the adjustment and optional
 * invoice item it belongs to, article, price, quantity, VAT factor, description and optional
 * precomputed totals.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ItemsAjustesFacturacion_DTO
    {
        public long id { get; set; }
        public long ajusteFacturacion_id { get; set; }
        /// <summary>
        /// Nullable, so an adjustment line need not refer back to an invoice item.
        /// </summary>
        public Nullable<long> itemFactura_id { get; set; }
        public Nullable<int> articulo_id { get; set; }
        public decimal precioUnitario { get; set; }
        public int cantidad { get; set; }
        public decimal factorIVA { get; set; }
        public string descriptionItem { get; set; }
        public string codigoInterno { get; set; }
        /// <summary>
        /// The four totals are nullable and assigned, not derived here from precioUnitario,
        /// cantidad and factorIVA.
        /// </summary>
        public Nullable<decimal> subtotal { get; set; }
        public Nullable<decimal> precioUnitarioSinIva { get; set; }
        public Nullable<decimal> subtotalIva { get; set; }
        public Nullable<decimal> subtotalSinIva { get; set; }
    }
}
