/*
 * Holds one search hit as strings: entity id, entity text, searched text and redirect URL.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class ResultadoBusquedaDTO
    {
        public string IdEntidad { get; set; }
        public string TextoEntidad { get; set; }
        public string TextoBuscado { get; set; }
        public string URL_Redirect { get; set; }
    }
}
