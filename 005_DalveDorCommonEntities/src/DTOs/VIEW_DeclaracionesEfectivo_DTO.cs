/*
 * Holds one count line of declared cash, a quantity of one note or coin value, for an hoja de
 * ruta, as a plain data object with no behavior.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_DeclaracionesEfectivo_DTO
    {
        public long id { get; set; }
        public int billete_id { get; set; }
        public int cantidad { get; set; }
        public long hojaDeRuta_id { get; set; }
        public decimal valorNominal { get; set; }
        public bool esMoneda { get; set; }
        public string valorDisplay { get; set; }
        public bool activo { get; set; }
        /// <summary>
        /// subtotal is not computed from cantidad and valorNominal; a caller wanting 5 × 100.00m =
        /// 500.00m has to compute it, and null is possible.
        /// </summary>
        public Nullable<decimal> subtotal { get; set; }
    }
}
