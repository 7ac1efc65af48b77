/*
 * Five main dispenser actions, numbered 1 to 5 exactly as TiposDeAccionesSobreDispensers and
 * MotivosDeAsignacionDeDispenserEnServicioTecnico are.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum AccionesPrincipalesSobreDispensers
    {
        Instalacion = 1,
        Desinstalacion = 2,
        Reparacion = 3,
        Sanitizacion = 4,
        Reubicacion = 5
    }
}
