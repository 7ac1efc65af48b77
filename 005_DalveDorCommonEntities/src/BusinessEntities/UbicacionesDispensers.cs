/*
 * Dispenser locations. EnFabricaOEnTransporte = 90 is a code of its own, not 1 | 4; that would be
 * 5, which is InstaladoEnCliente.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum UbicacionesDispensers
    {
        EnFabrica = 1,
        EnTaller = 2,
        EnProveedorExterno = 3,
        EnTransporte = 4,
        InstaladoEnCliente = 5,
        EnFabricaOEnTransporte = 90
    }
}
