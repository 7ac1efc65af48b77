/*
 * Technical service symptoms reuse dispenser action codes 1, 2, 4 and 5 and skip 3. They add
 * Recambio 6 and NoEspecificado 99.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{

    public enum SintomasServiciosTecnicos
    {
        Instalacion = 1,
        Desinstalacion = 2, 
        Sanitizacion = 4,
        Reubicacion = 5,
        Recambio = 6,
        NoEspecificado = 99
    }
}
