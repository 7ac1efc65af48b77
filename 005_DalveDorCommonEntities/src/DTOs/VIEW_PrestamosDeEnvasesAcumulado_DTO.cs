/*
 * Holds the quantity owed for each combination of client, article and route, with display names.
 * cantidadAdeudada is nullable, so a missing figure reads as null rather than 0.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_PrestamosDeEnvasesAcumulado_DTO
    {
        public int id { get; set; }
        public string nombreReparto { get; set; }
        public int reparto_id { get; set; }
        public int cliente_id { get; set; }
        public string cliente { get; set; }
        public int articulo_id { get; set; }
        public string nombreArticulo { get; set; }
        public int? cantidadAdeudada { get; set; }
    }
}
