/*
 * Identifies a voucher linked to another by its type, point of sale and number.
 */
using DalveDor.Common.Entities.Afip.Enums;

namespace DalveDor.Common.Entities.Afip
{
    public class AfipComprobanteAsociado
    {
        public AfipTiposDeComprobantes TipoDeComprobante { get; set; }
        public int PtoVta { get; set; }
        public long NumeroComprobante { get; set; }
    }
}
