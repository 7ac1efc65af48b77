/*
 * Dispenser action codes 1 to 5, the numbering that AccionesPrincipalesSobreDispensers and the
 * assignment reasons follow.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeAccionesSobreDispensers
    {
        Instalacion = 1,
        Desinstalacion = 2,
        Reparacion = 3,
        Sanitizacion = 4,
        Reubicacion = 5        
    }
}
