/*
 * Customer kinds, with Familia = 1 and Empresa = 2.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeClientes
    {
        Familia = 1,
        Empresa = 2
    }
}
