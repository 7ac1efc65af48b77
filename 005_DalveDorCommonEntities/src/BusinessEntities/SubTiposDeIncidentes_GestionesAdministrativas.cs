/*
 * Subtypes of administrative incidents, with sparse codes 46 and 501.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum SubTiposDeIncidentes_GestionesAdministrativas
    {
        VerificarCantidadDeAbonosYDispensers = 46,
        GestionDeBajaDeCliente = 501
         
    }
}
