/*
 * Invoice item kinds 1 to 5, numbered like the first five TiposDeArticuloVendido members.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeItemFactura
    {
        ArticuloDeLista = 1, 
        ArticuloDeAbono = 2,
        ArticuloDeComodato = 3,
        Abono = 4,
        ArticuloImputadoDeAbono = 5
    }
}
