/*
 * One trabajo line for a dispenser maintenance record, holding cantidad, precio and a factorIva
 * decimal.
 */
namespace DalveDor.Common.Entities.DTOs
{
   public class TrabajosXMantenimieto_DTO
    {
       public long id { get; set; }
       public long mantenimientoDispenser_id { get; set; }
       public int trabajo_id { get; set; }
       public int cantidad { get; set; }
       public decimal precio { get; set; }
       public decimal factorIva { get; set; }
    }
}
