namespace DalveDor.Common.Entities.DTOs.ClusteringDTO
{
    /// <summary>
    /// A location of a route's clustering.
    /// </summary>
    public class Ubicacion_DTO
    {
    }
}
