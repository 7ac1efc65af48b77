/*
 * Technical service incident subtypes coded 4, 5, 7, 8 and 9. These differ from the dispenser
 * action codes, so converting needs an explicit mapping.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum SubTiposDeIncidentes_IncidenteTipo_ServicioTecnico
    {
        InstalacionDeDispenser = 4,
        QuitarDispenser = 5,
        Sanitizacion = 7,
        ReubicacionDispenser = 8,
        Reparacion = 9
    }
}
