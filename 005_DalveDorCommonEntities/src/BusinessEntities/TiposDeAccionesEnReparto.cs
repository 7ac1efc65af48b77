/*
 * Single delivery action, TomaDeCoordenadas = 1.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeAccionesEnReparto
    {
        TomaDeCoordenadas = 1
    }
}
