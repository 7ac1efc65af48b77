/*
 * Collects the outcome of a voucher request as plain properties. Dates stay strings, and
 * Obseraciones is null and Exitoso false until a caller sets them.
 */
namespace DalveDor.Common.Entities.Afip
{
    using System.Collections.Generic;

    public class AfipSolicitarComprobanteResponse
    {
        public string CAE { get; set; }
        public string Resultado { get; set; }
        public long NumeroComprobante { get; set; }
        public string FechaVencimientoCAE { get; set; }
        public string FechaVencimientoComprobante { get; set; }
        public List<string> Obseraciones { get; set; }
        public bool Exitoso { get; set; }

    }
}
