/*
 * Carries one VAT line: its rate type, taxable base and tax amount.
 */
using DalveDor.Common.Entities.Afip.Enums;

namespace DalveDor.Common.Entities.Afip
{
    public class AfipIVA
    {
        public AfipTiposDeIva TipoDeIva { get; set; }
        public double BaseImponible { get; set; }
        public double Importe { get; set; }
    }
}
