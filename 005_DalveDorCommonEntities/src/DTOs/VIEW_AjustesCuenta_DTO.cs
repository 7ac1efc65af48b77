/*
 * Read model of one client account adjustment. It holds the amount, type and reason as both codes
 * and text, a facturar flag, creator id and name, creation date and comments. The *_ids fields and
 * their text fields are independent properties.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
   public class VIEW_AjustesCuenta_DTO
   {
       public long id { get; set; }
       public string textoEnMovimiento { get; set; }
       public int cliente_id { get; set; }
       public decimal montoAjuste { get; set; }
       public int tipoAjuste_ids { get; set; }
       public bool facturar { get; set; }
       public int creadoPor { get; set; }
       public DateTime fechaCreacion { get; set; }
       public int motivoAjuste_ids { get; set; }
       public string tipoAjuste { get; set; }
       public string motivoAjuste { get; set; }
       public string comentarios { get; set; }
       public string nombreApellido { get; set; }
   }
}
