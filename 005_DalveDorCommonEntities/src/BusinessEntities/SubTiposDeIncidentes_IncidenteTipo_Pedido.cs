/*
 * SolicitudDeArticulos = 1 and ReclamoPorNoVisita = 2 as order incident subtypes.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum SubTiposDeIncidentes_IncidenteTipo_Pedido
    {
        SolicitudDeArticulos = 1,
        ReclamoPorNoVisita = 2,
         
    }
}
