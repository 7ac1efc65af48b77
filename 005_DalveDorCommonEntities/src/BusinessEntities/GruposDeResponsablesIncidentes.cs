/*
 * Incident responsible groups: codes 1 and 2, then BajaDeCliente jumps to 51.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum GruposDeResponsablesIncidentes
    {
        VerificarCantidadDeAbonos = 1,
        LlamarAlCliente = 2,

        BajaDeCliente= 51
         


    }
}
