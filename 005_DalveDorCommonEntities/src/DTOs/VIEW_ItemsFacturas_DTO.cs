/*
 * Holds one invoice line as a plain data object: owning invoice, item type, the optional comodato,
 * abono excess, list article or abono it comes from, VAT factor, description, price, quantity and
 * optional precomputed totals.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ItemsFacturas_DTO
    {
        public long id { get; set; }
        /// <summary>
        /// Nullable, so a line can exist before it belongs to an invoice.
        /// </summary>
        public Nullable<long> factura_id { get; set; }
        public int tipoItem_id { get; set; }
        /// <summary>
        /// Several optional source ids; nothing here requires exactly one of them to be set for a
        /// given tipoItem_id.
        /// </summary>
        public Nullable<long> articuloComodato_id { get; set; }
        public Nullable<long> articuloAbonoExcedente_id { get; set; }
        public Nullable<int> articuloLista_id { get; set; }
        public Nullable<long> abono_id { get; set; }
        public decimal factorIVA { get; set; }
        public string descriptionItem { get; set; }
        public string codigoInterno { get; set; }
        /// <summary>
        /// Decimal price and int quantity give exact products, such as 8.25m * 4 = 33.00m, but
        /// subtotal is not computed from them here.
        /// </summary>
        public decimal precioUnitario { get; set; }
        public int cantidad { get; set; }
        public Nullable<decimal> precioUnitarioSinIva { get; set; }
        /// <summary>
        /// The totals can be null, so code summing them must handle missing values, for example
        /// with ?? 0m.
        /// </summary>
        public Nullable<decimal> subtotal { get; set; }
        public Nullable<decimal> subtotalIva { get; set; }
        public Nullable<decimal> subtotalSinIva { get; set; }
    }
}
