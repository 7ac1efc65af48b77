/*
 * Invoice kinds coded 1, 2 and 4; no member takes 3.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeFacturas
    {
        FacturaA           = 1,
        FacturaB           = 2,
        NotaDeDebito = 4
    }
}
