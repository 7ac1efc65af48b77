/*
 * Yard check direction: Salida as 1 or Entrada as 2.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeControlDePlaya
    {
        Salida = 1,
        Entrada = 2
    }
}
