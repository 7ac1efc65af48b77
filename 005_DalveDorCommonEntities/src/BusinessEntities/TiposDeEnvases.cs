/*
 * Container kinds, with NoAplica = 3 beside the returnable and non-returnable codes.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeEnvases
    {
        Retornable = 1,
        NoRetornable = 2,
        NoAplica = 3
    }
}
