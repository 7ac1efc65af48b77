/*
 * Kinds of sold article numbered 1 to 10. Values 1 to 5 match TiposDeItemFactura. PrecioEspecial 9
 * and ListaDePrecios 10 differ from OrigenPrecio's 3 and 2, so those need mapping.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeArticuloVendido
    {
        ArticuloLista = 1,
        ArticuloAbono = 2,
        ArticuloComodato = 3,
        Abono = 4,
        ArticuloImputadoAbono = 5,
        ArticuloAjustado = 6,
        ArticuloDisponible = 7,
        ItemTransferenciaDeCostosDeMantenimientos = 8,
        PrecioEspecial = 9,
        ListaDePrecios = 10
    }
}
