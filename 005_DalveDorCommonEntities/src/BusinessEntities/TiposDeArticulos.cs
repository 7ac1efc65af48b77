/*
 * Article kinds; Servicios is 2 though declared after Repuestos at 3.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeArticulos
    {
        ProductoComercial = 1,
        Repuestos = 3,
        Servicios = 2,
        ActividadesDeMantenimiento = 4
    }
}
