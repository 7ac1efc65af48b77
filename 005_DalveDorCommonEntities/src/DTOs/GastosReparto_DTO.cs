/*
 * One expense of a hoja de ruta: a type id, a decimal amount and a free-text description.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class GastosReparto_DTO
    {
        public Int64 id { get; set; }
        public Int32 tipoGasto_ids { get; set; }
        public decimal monto { get; set; }
        public Int64 hojaDeRuta_id { get; set; }
        public string descripcionGasto { get; set; }
    }
}
