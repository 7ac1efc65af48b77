/*
 * Consumption movement kinds coded 1 to 4: a sale delivery, an account payment, and credit and
 * debit adjustments.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposMovimientosConsumos
    {
        VentaEntrega = 1, 
        CobroCuenta = 2,
        AjusteCredito = 3,
        AjusteDebito = 4
    }
}
