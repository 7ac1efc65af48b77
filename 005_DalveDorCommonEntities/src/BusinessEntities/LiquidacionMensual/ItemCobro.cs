/*
 * One collection entry: a date kept as text, payment method and amount.
 */
namespace DalveDor.Common.Entities.BusinessEntities.LiquidacionMensual
{
    public class ItemCobro
    {
        public string Fecha { get; set; }
        public string FormaDePago { get; set; }
        public decimal Monto { get; set; }
    }
}
