/*
 * Same four names and values as EstadosDeProcesosDeFacturacion, so either converts to the other by
 * cast.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum EstadosProcesoFacturacion
    {
        NoIniciado = 1,
        Procesando = 2,
        Finalizado = 3,
        ProcesadoConError = 4
    }
}
