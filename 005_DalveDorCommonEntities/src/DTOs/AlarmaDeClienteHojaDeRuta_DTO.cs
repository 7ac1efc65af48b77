/*
 * Plain data carrier that links an alarm record to a route sheet and a client, with free-text
 * comments.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class AlarmaDeClienteHojaDeRuta_DTO
    {
        public long id { get; set; }
        public long hojaDeRuta_id { get; set; }
        public int cliente_id { get; set; }
        public int tipoDeAlarma_ids { get; set; }
        public string comentarios { get; set; }
    }
}
