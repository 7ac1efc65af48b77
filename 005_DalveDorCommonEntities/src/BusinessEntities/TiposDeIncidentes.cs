/*
 * Incident types with out-of-order codes 1, 8, 2, 10 and 50; each SubTiposDeIncidentes enum lists
 * subtypes for one of them.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeIncidentes
    {
        Pedido = 1,
        GestionAdministrativa = 8,
        ServicioTecnico = 2,
        GestionEnReparto = 10,
        LlamadasAcliente = 50
    }
}
