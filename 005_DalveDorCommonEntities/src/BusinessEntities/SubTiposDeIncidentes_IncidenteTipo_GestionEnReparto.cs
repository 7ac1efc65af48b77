/*
 * Single delivery-incident subtype, TomaDeCoordenadas, coded 100, while TiposDeAccionesEnReparto
 * uses 1 for the same name.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum SubTiposDeIncidentes_IncidenteTipo_GestionEnReparto
    {
        TomaDeCoordenadas = 100
    }
}
