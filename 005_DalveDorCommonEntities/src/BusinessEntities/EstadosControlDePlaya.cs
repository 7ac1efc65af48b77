/*
 * Yard check outcomes; unlike EstadosDeSolicitudDeStock, Aprobado here is 1 and Pendiente 2.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum EstadosControlDePlaya
    {
        Aprobado = 1,
        Pendiente = 2,
        Rechazado = 3
    }
}
