/*
 * Minimal article summary: an int id and its display text.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ArticulosResumen_DTO
    {
        public int id { get; set; }
        public string articulo { get; set; }
    }
}
