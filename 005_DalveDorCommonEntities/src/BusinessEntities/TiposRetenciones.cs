/*
 * Withholding kinds coded 1 to 6, with Otras = 6 as the last entry.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposRetenciones
    {
        Iva = 1,
        IngresosBrutos = 2,
        Suss = 3,
        Ganancias = 4,
        ComercioIndustria = 5,
        Otras = 6
    }
}
