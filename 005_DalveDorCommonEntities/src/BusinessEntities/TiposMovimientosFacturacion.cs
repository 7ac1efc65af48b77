/*
 * Billing movement kinds; EmisionFactura is 2 and CobroFactura 1, opposite to their declaration
 * order.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposMovimientosFacturacion
    {
        EmisionFactura = 2,
        CobroFactura = 1,
        CobroACuenta = 3,
        AjusteInterno = 4
    }
}
