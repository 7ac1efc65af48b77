/*
 * One line of a receipt: payment method, its details, the concept and a decimal amount.
 */
using System;

namespace DalveDor.Common.Entities.BusinessEntities
{
    public class ItemDeRecibo
    {
        public string FormaDePago { get; set; }
        public string DatosDeFormaDePago { get; set; }
        public string Concepto { get; set; }
        public Decimal Monto { get; set; }
    }
}
