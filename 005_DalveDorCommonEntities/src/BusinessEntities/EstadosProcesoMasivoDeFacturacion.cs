/*
 * Mass billing run states; Detenido takes 3, so Finalizado is 4 here, not 3 as in
 * EstadosProcesoFacturacion.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum EstadosProcesoMasivoDeFacturacion
    {
        NoIniciado = 1,
        Procesando = 2,
        Detenido = 3,
        Finalizado = 4
    }
}
