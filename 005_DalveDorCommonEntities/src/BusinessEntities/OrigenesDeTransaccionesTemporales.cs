/*
 * Origins of temporary transactions, Web = 1 and AppMobileReparto = 2; the value 0 names neither.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum OrigenesDeTransaccionesTemporales
    {
        Web = 1,
        AppMobileReparto = 2
    }
}
