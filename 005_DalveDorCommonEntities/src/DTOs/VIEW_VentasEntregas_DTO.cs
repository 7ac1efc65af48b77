/*
 * A sale-and-delivery view row: client, driver, dates, amounts, settlement flag, address, links to
 * route sheet, visit, invoice and delivery note, signature image path, and its article lines.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_VentasEntregas_DTO
    {
        public long id { get; set; }
        public DateTime fechaVenta { get; set; }
        public string nombreCliente { get; set; }

        /// <summary>
        /// Driver name as text, paired with repartidor_id.
        /// </summary>
        public string repratidor { get; set; }
        public int repartidor_id { get; set; }

        public DateTime fechaAlta { get; set; }

        /// <summary>
        /// The three amounts are nullable, so consumers must handle missing totals.
        /// </summary>
        public Nullable<decimal> montoTotalVenta { get; set; }
        public Nullable<decimal> totalCobradoFactura { get; set; }
        public Nullable<decimal> totalCobrado { get; set; }
        public bool liquidada { get; set; }
        public string domicilioCompleto { get; set; }
        public bool esVentaExtra { get; set; }
         public Nullable<long> hojaRuta_id { get; set; }
        public int clienteEntrega_id { get; set; }
        public long visita_id { get; set; }
        public Nullable<long> factura_id { get; set; }
        public Nullable<long> remito_id { get; set; }

        public string nroRemito { get; set; }

        public string pathImagenFirma { get; set; }
        public string clienteEntrega { get; set; }

        /// <summary>
        /// Not initialized here; null until assigned.
        /// </summary>
        public List<VIEW_ArticulosXVentasEntregas_DTO> Articulos { get; set; }
    }

}
