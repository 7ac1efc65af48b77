/*
 * Dispenser conditions: Nuevo, Desgastado and Restaurado each take grades A to C as consecutive
 * triples 1–3, 4–6 and 7–9, with ParaBaja last at 10.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum CondicionesDispensers
    {
        NuevoA = 1,
        NuevoB = 2,
        NuevoC = 3,
        DesgastadoA = 4,
        DesgastadoB = 5,
        DesgastadoC = 6,
        RestauradoA = 7,
        RestauradoB = 8,
        RestauradoC = 9,
        ParaBaja = 10
    }
}
