/*
 * Container events Prestamo, Devolucion and Relevamiento as 1 to 3; TiposOperacionesEnvasesMobile
 * numbers the first two differently.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeEventoDeEnvases
    {
        Prestamo = 1,
        Devolucion = 2,
        Relevamiento = 3
    }
}
