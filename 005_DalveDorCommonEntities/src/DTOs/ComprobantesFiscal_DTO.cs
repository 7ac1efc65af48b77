/*
 * Describes a fiscal voucher in two classes: the voucher with issuer and customer data,
 * authorization code and due dates, and totals, plus its line items. The voucher holds its items
 * in ItemsDelComprobante, and each item points back through comprobanteFiscal_id, which nothing
 * here keeps in sync with the parent id. Totals are stored values, not sums computed from the
 * items.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class ComprobantesFiscal_DTO
    {
        public long id { get; set; }
        public System.DateTime fechaFactura { get; set; }
        public string cuitEmisor { get; set; }
        public int tipoComprobanteAfip_ids { get; set; }
        public string numeroComprobante { get; set; }
        public string puntoDeVenta { get; set; }
        public string nombreCliente { get; set; }
        public string domicilioCliente { get; set; }
        public int condicionIvaCliente_ids { get; set; }
        public string documentoCliente { get; set; }
        public string ingresosBrutosCliente { get; set; }
        public int condicionDeVenta_ids { get; set; }
        public string caeAfip { get; set; }
        public string vencimientoCae { get; set; }
        public string vencimientoComprobante { get; set; }
        public string codigoDeBarras { get; set; }
        /// <summary>
        /// All amounts are nullable, so any of these totals may be missing and readers must handle
        /// null.
        /// </summary>
        public Nullable<decimal> subTotalFacturaSinIVA { get; set; }
        public Nullable<decimal> descuentoFactura { get; set; }
        public Nullable<decimal> subtotalConDescuentoSinIva { get; set; }
        public Nullable<decimal> ivaDiscriminadoFactura { get; set; }
        public Nullable<decimal> totalFactura { get; set; }
        public Nullable<long> ajusteFacturacion_id { get; set; }
        public Nullable<long> factura_id { get; set; }
        public bool eliminado { get; set; }
        public Nullable<int> tipoDeDocumento_ids { get; set; }
        public Nullable<long> numeroDeComprobanteAfip { get; set; }
        public Nullable<int> centroDeFacturacion_id { get; set; }
        /// <summary>
        /// Stored as an int rather than a bool, so any int value fits; this class puts no limit on
        /// it.
        /// </summary>
        public int esPapel { get; set; }

        public List<ItemsPorComprobanteFiscal_DTO> ItemsDelComprobante { get; set; }





    }

    public class ItemsPorComprobanteFiscal_DTO
    {
        public long id { get; set; }
        public string codigo { get; set; }
        public string descripcion { get; set; }
        public decimal cantidad { get; set; }
        public decimal porcentajeDeIvaAplicado { get; set; }
        public decimal precioUnitarioConIva { get; set; }
        public decimal precioUnitarioSinIva { get; set; }
        public decimal subtotalConIva { get; set; }
        public decimal subtotalSinIva { get; set; }
        public long comprobanteFiscal_id { get; set; }
        /// <summary>
        /// Each item can carry its own child item list, so item trees may nest to any depth.
        /// </summary>
        public List<ItemsPorComprobanteFiscal_DTO> Items { get; set; }
    }

}
