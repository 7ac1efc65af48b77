/*
 * Process kinds whose codes start at 6 rather than 1: 6, 7 and 8.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeProcesos
    {
        ImputacionDeAbonosYGeneracionDePreProcesos = 6,
        ImputacionDeAbonos = 7,
        GeneracionDeProcesosDeFacturacion = 8
    }
}
