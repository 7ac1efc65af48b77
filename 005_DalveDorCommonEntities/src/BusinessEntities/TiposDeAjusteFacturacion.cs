/*
 * Billing adjustment kinds: NotaDeCredito as 1 and NotaDeDebito as 2.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeAjusteFacturacion
    {
        NotaDeCredito = 1,
        NotaDeDebito = 2
    }
}
