namespace DalveDor.Common.Entities.BusinessEntities
{
    /// <summary>
    /// ParaSanitizacion and ParaReubicacion share 4, so converting 4 back to a name cannot tell
    /// them apart.
    /// </summary>
    public enum MotivosDeAsignacionDeDispenserEnServicioTecnico
    {
        ParaInstalacion = 1,
        ParaDesinstalacion = 2,
        ParaReparar = 3,
        ParaSanitizacion = 4,
        ParaReubicacion = 4
    }
}
