/*
 * Plain data record with settable properties that links a dispenser_id to a servicioTecnico_id,
 * along with a tipoDeAccion_ids code and a deCliente flag.
 */
namespace DalveDor.Common.Entities.DTOs
{
   public class DispensersAsociadosAServiciosTecnicos_DTO
    {
       public long id { get; set; }
       public int dispenser_id { get; set; }
       public int tipoDeAccion_ids { get; set; }
       public long servicioTecnico_id { get; set; }
       public bool deCliente { get; set; }
    }
}
