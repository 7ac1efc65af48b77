/*
 * Log entry kinds coded 1 to 6, covering changes, errors, denied access and information.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeLogs
    {
        Creacion = 1,
        Modificacion = 2,
        Eliminacion = 3,
        Error = 4,
        DenegacionAcceso = 5,
        Informacion = 6
    }
}
