/*
 * Stock request states 1 to 3, with Pendiente first at 1.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum EstadosDeSolicitudDeStock
    {
        Pendiente = 1,
        Aprobado = 2,
        Cancelado = 3
    }
}
