/*
 * Holds the data for one AFIP voucher request: point of sale, voucher type, concept, buyer
 * document, number range, date, amount breakdown, associated vouchers and VAT lines. Every
 * property is a plain get/set with no validation or defaults. Amounts therefore start at 0, the
 * nullable numbers and dates at null, and both lists at null until a caller assigns them.
 */
using DalveDor.Common.Entities.Afip.Enums;
using System.Collections.Generic;
using System;

namespace DalveDor.Common.Entities.Afip
{
    public class AfipComprobante
    {
        public int CantReg { get; set; }
        public int PuntoDeVenta { get; set; }
        public AfipTiposDeComprobantes TipoDeComprobante { get; set; }
        public AfipTiposDeConceptosVenta Concepto { get; set; }
        public AfipTiposDeDocumentos TipoDocumento { get; set; }
        public long NumeroDocumento { get; set; }
        public Int64? CbteDesde { get; set; }
        public Int64? CbteHasta { get; set; }
        public DateTime? FechaCommprobante { get; set; }
        public Double ImporteTotal { get; set; }
        public Double ImpTotConc { get; set; }
        public Double ImpNeto { get; set; }
        public Double ImpOpEx { get; set; }
        public Double ImpTrib { get; set; }
        public Double ImpIVA { get; set; }
        public List<AfipComprobanteAsociado> ComprobanteAsociados { get; set; }
        public List<AfipIVA> IVAs { get; set; }
        public DateTime? fechaServicioDesde { get; set; }
        public DateTime? fechaServicioHasta { get; set; }

    }
}
