/*
 * Dispenser operating states 1 to 6; Baja = 4 shares its number with EstadosDeCliente.Baja, but
 * the two types are unrelated.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum EstadosDeDispensers
    {
        Funcional = 1,
        NoFuncional = 2,
        EnReparacion = 3,
        Baja = 4,
        FueraDeServicio = 5,
        EnObservacion = 6
    }
}
