/*
 * Sale-delivery header with client, dates, repartidor, amount, liquidation and deletion flags, and
 * optional remito and factura links.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class VentasEntrega_DTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public System.DateTime fechaVenta { get; set; }
        public System.DateTime fechaAlta { get; set; }
        public int repartidor_id { get; set; }
        public decimal montoVentaEntrega { get; set; }
        public bool liquidada { get; set; }
        public Nullable<long> remito_id { get; set; }
        public bool eliminada { get; set; }
        public Nullable<long> factura_id { get; set; }

        /// <summary>
        /// This list property is private, so code outside the class cannot read or set it.
        /// </summary>
        private List<ArticulosXVentasEntrega_DTO> ArticulosDeVentaEntrega { get; set; }
    }
}
