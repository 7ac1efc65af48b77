/*
 * One line of a billing adjustment, with unit price, quantity, IVA factor, description and
 * internal code.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class ItemsAjusteFacturacion_DTO
    {
        public Int64 id { get; set; }
        public Int64 ajusteFacturacion_id { get; set; }
        /// <summary>
        /// itemFactura_id and articulo_id are both nullable, so a line need not point to an invoice
        /// item or to an article.
        /// </summary>
        public Int64? itemFactura_id { get; set; }
        public Int32? articulo_id { get; set; }
        public decimal precioUnitario { get; set; }
        public Int32 cantidad { get; set; }
        public decimal factorIVA { get; set; }
        public String descriptionItem { get; set; }
        public string codigoInterno { get; set; }
    }
}
