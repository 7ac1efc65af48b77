/*
 * One pending settlement item: the period as text, issue and due dates, and outstanding balance.
 */
using System;

namespace DalveDor.Common.Entities.BusinessEntities.LiquidacionMensual
{
    public class ItemLiquidacionPendiente
    {
        public string Periodo { get; set; }
        public DateTime FechaEmision { get; set; }
        public DateTime Vencimiento { get; set; }
        public decimal Saldo { get; set; }
    }
}
