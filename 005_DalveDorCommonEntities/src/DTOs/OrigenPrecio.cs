/*
 * Price origins 1 to 3, numbered differently from the matching names in TiposDeArticuloVendido.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public enum OrigenPrecio
    {
        ArticuloLista = 1,
        ListaDePrecio = 2,
        PrecioEspecial = 3,
    }
}
