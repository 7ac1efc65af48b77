/*
 * Single call subtype coded 50, the same number as TiposDeIncidentes.LlamadasAcliente.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum SubTiposDeIncidentes_LlamadasAcliente
    {
        LlamarPorReplanificacionDeServicioTecnico = 50
        
    }
}
