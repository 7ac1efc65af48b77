/*
 * Reasons a dispenser is assigned to a technical service; each value pairs with the same-numbered
 * action, for example ParaReparar 3 with Reparacion 3.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    /// <summary>
    /// Numbered as TiposDeAccionesSobreDispensers.
    /// </summary>
    public enum MotivosDeAsignacionDeDispenserEnServicioTecnico
    {
        ParaInstalacion = 1,
        ParaDesinstalacion = 2,
        ParaReparar = 3,
        ParaSanitizacion = 4,
        ParaReubicacion = 5
    }
}
