/*
 * Read shape for a fiscal document that flattens issuer, client, AFIP identifiers, amounts and PDF
 * names into one object. Codes appear twice, as an _ids integer and a display string, as with
 * tipoComprobanteAfip_ids and tipoComprobanteAfip.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class View_ComprobantesFiscales_DTO
    {
        public Int64 id { get; set; }
        public DateTime fechaFactura { get; set; }
        public String cuitEmisor { get; set; }
        public Int32 tipoComprobanteAfip_ids { get; set; }
        public String tipoComprobanteAfip { get; set; }
        public String numeroComprobante { get; set; }
        public String puntoDeVenta { get; set; }
        public String nombreCliente { get; set; }
        public String domicilioCliente { get; set; }
        public Int32 condicionIvaCliente_ids { get; set; }
        public String condicionIvaCliente { get; set; }
        public String caeAfip { get; set; }
        /// <summary>
        /// The CAE expiry and the due date are strings, not DateTime, so nothing here parses or
        /// validates them.
        /// </summary>
        public String vencimientoCae { get; set; }
        public String vencimientoComprobante { get; set; }
        public String codigoDeBarras { get; set; }
        /// <summary>
        /// The breakdown amounts are nullable while montoTotal is not, so a record can carry a
        /// total without its parts. Nothing here sums them.
        /// </summary>
        public Decimal? subTotalFacturaSinIVA { get; set; }
        public Decimal? descuentoFactura { get; set; }
        public Decimal? subtotalConDescuentoSinIva { get; set; }
        public Decimal? ivaDiscriminadoFactura { get; set; }
        public Decimal montoTotal { get; set; }
        public Int64? ajusteFacturacion_id { get; set; }
        public Int64? factura_id { get; set; }
        public Boolean eliminado { get; set; }
        public Int32? tipoDeDocumento_ids { get; set; }
        /// <summary>
        /// The AFIP number is a nullable Int64 kept beside the string numeroComprobante. This class
        /// does not link the two.
        /// </summary>
        public Int64? numeroDeComprobanteAfip { get; set; }
        public Int32? centroDeFacturacion_id { get; set; }
        public Boolean esPapel { get; set; }
        public Int32? cliente_id { get; set; }
        public String archivoPdf { get; set; }
        public String archivoPdfDuplicado { get; set; }
    }
}
