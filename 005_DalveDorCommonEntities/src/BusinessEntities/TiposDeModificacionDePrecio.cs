/*
 * Price change methods: PorPorcentaje, PorAdicionAlPrecio or PrecioFinal, as 1 to 3.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeModificacionDePrecio
    {
        PorPorcentaje = 1,
        PorAdicionAlPrecio = 2,
        PrecioFinal = 3
    }
}
