/*
 * Incident states with explicit, non-sequential codes: 2 is unused and Cerrado (5) is declared
 * before Cancelado (3), so declaration order says nothing about value.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum EstadosDeIncidentes
    {
        Abierto = 1,
        Cerrado = 5,
        Cancelado = 3,
        Pausado = 4,
        PendienteAprobacion = 6,
        Derivado = 7
    }
}
