/*
 * Technical service states 1 to 4; Cerrado is 4 here but 5 in EstadosDeIncidentes.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum EstadosDeServicioTecnico
    {
        Abierto = 1,
        Planificado = 2,
        Cancelado = 3,
        Cerrado = 4
    }
}
