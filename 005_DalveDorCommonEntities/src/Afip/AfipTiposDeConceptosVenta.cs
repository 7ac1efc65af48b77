/*
 * Names three sale concepts by fixed code, with ProductosYServicios as its own value 3 rather than
 * two entries.
 */
namespace DalveDor.Common.Entities.Afip
{
    public enum AfipTiposDeConceptosVenta
    {
        Productos = 1,
        Servicios = 2,
        ProductosYServicios = 3
    }
}
