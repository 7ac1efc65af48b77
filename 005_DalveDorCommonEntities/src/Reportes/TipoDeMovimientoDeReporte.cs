/*
 * Report movement kinds; SaldoInicial and SaldoFinal follow the movement codes 1 to 3.
 */
namespace DalveDor.Common.Entities.Reportes
{
    public enum TipoDeMovimientoDeReporte
    {
        Venta = 1,
        Cobro = 2,
        ImputacionAbono = 3,
        SaldoInicial = 4,
        SaldoFinal = 5
    }
}
