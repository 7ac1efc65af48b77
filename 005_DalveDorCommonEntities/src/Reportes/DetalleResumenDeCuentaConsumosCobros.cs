/*
 * One row of a consumption-and-collection statement: date, description, venta and cobro amounts, a
 * saldo, an orden value and a movement tipo.
 */
using System;

namespace DalveDor.Common.Entities.Reportes
{
    public class DetalleResumenDeCuentaConsumosCobros
    {
        public DateTime fecha { get; set; }
        public string descripcion { get; set; }
        public decimal venta { get; set; }
        public decimal cobro { get; set; }
        public decimal saldo { get; set; }
        public int orden { get; set; }
        public TipoDeMovimientoDeReporte tipo { get; set; }
    }
}
