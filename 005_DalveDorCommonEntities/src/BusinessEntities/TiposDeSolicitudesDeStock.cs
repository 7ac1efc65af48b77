/*
 * Stock request kinds, with Alta = 1 and Baja = 2.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeSolicitudesDeStock
    {
        Alta = 1,
        Baja = 2
    }
}
