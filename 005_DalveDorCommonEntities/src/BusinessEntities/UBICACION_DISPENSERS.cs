namespace DalveDor.Common.Entities.BusinessEntities
{
    /// <summary>
    /// Values of the satellite table of dispenser locations (TABLA_UbicacionesDispensers).
    /// </summary>
    public enum UBICACION_DISPENSERS
    {
        EN_PLAYA = 1
    }

    /// <summary>
    /// Values of the satellite table of dispenser states (TABLA_Estados_Dispensers).
    /// </summary>
    public enum ESTADOS_DISPENSERS
    {
        FUNCIONAL = 1
    }
}
