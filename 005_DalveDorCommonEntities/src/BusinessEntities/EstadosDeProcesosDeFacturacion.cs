/*
 * Billing process states, identical in names and values to EstadosProcesoFacturacion, so a cast
 * between them keeps meaning.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum EstadosDeProcesosDeFacturacion
    {
        NoIniciado = 1,
        Procesando = 2,
        Finalizado = 3,
        ProcesadoConError = 4
    }
}
