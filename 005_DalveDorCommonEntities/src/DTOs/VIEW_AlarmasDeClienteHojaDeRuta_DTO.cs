/*
 * Alarm row for a client on a hojaDeRuta, holding the alarm-type code with its text and comments.
 */
namespace DalveDor.Common.Entities.DTOs
{
  public  class VIEW_AlarmasDeClienteHojaDeRuta_DTO
    {
      public long id { get; set; }
      
      public long hojaDeRuta_id { get; set; }
      
      public int cliente_id { get; set; }

      public string comentarios { get; set; }

      public int tipoDeAlarma_ids { get; set; }

      public string tipoDeAlarma { get; set; }
    }
}
