/*
 * One row of a cash declaration, giving a count for a billete_id within a hojaDeRuta_id.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
   public class DeclaracionesEfectivo_DTO
    {
       public Int64 id { get; set; }
       public Int32 billete_id { get; set; }
       public Int32 cantidad { get; set; }
       public Int64 hojaDeRuta_id { get; set; }
       
    }
}
