/*
 * Describes one included voucher: its date, type and number as text, plus a decimal amount.
 */
using System;

namespace DalveDor.Common.Entities.BusinessEntities
{
    public class ComprobanteIncluido
    {
        public string FechaComprobante { get; set; }
        public string TipoComprobante { get; set; }
        public string NumeroComprobante { get; set; }
        public Decimal Importe { get; set; }
    }
}
