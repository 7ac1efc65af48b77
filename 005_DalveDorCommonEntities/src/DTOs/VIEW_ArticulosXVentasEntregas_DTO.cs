/*
 * Holds one sold or delivered item line as a plain data object: article identity, price, quantity
 * and VAT factor, the clients and visit involved, and optional links carried by the nullable
 * abono, comodato, hoja de ruta and factura identifiers. Every member is a public auto-property
 * with no logic or validation, so whatever fills it decides which fields are meaningful.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ArticulosXVentasEntregas_DTO
    {
        public long id { get; set; }
        /// <summary>
        /// Nullable, so a line can exist without an article; reading .Value while HasValue is false
        /// throws InvalidOperationException.
        /// </summary>
        public Nullable<int> articulo_id { get; set; }
        public Nullable<long> ventaEntrega_id { get; set; }
        public int tipoItem_id { get; set; }
        /// <summary>
        /// precioUnitario and factorIVA are decimal, so amounts stay exact in base ten; for example
        /// 12.50m * 3 gives exactly 37.50m when multiplied by the int cantidad.
        /// </summary>
        public decimal precioUnitario { get; set; }
        public int cantidad { get; set; }
        public decimal factorIVA { get; set; }
        public int cliente_id { get; set; }
        public string codigoInterno { get; set; }
        public string nombreArticulo { get; set; }
        public System.DateTime fechaVenta { get; set; }
        public Nullable<long> articuloAbono_id { get; set; }
        public Nullable<long> articuloComodato_id { get; set; }
        public int clienteFacturable_id { get; set; }
        public Nullable<long> abono_id { get; set; }
        public int clienteEntrega_id { get; set; }
        public long visita_id { get; set; }
        public Nullable<long> hojaRuta_id { get; set; }
        /// <summary>
        /// An unset bool reads as false, so a line never explicitly marked reads as not an
        /// imputación de abono.
        /// </summary>
        public bool esImputacionAbono { get; set; }
        public Nullable<long> factura_id { get; set; }
        public Nullable<int> ivaNoExcentos { get; set; }
        public Nullable<int> ivaExcentos { get; set; }
        public string leyenda { get; set; }
        public Nullable<long> facturaDeItem_id { get; set; }
    }
}
