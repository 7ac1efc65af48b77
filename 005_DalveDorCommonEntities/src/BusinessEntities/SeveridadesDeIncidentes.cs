/*
 * Incident severities numbered 1 to 3, ascending in the order Baja, Media, Alta.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum SeveridadesDeIncidentes
    {
        Baja = 1,
        Media = 2,
        Alta = 3

    }
}
