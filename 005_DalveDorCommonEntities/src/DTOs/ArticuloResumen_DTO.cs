/*
 * Pairs a numeric id with an articulo text as a two-field summary.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class ArticuloResumen_DTO
    {
        public long id { get; set; }
        public string articulo { get; set; }
    }
}
