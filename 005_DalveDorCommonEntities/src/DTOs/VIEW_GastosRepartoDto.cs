/*
 * Holds one expense of an hoja de ruta as a plain data object: amount, reparto, day, date and
 * expense type. It has no behavior.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_GastosRepartoDto
    {
        public long id { get; set; }
        public decimal monto { get; set; }
        public long hojaDeRuta_id { get; set; }
        public Nullable<int> reparto_id { get; set; }
        public string nombreReparto { get; set; }
        /// <summary>
        /// dia is a string here rather than an id, so compare it as text.
        /// </summary>
        public string dia { get; set; }
        public Nullable<System.DateTime> fechaRuta { get; set; }
        public string tipoGasto { get; set; }
        public string descripcionGasto { get; set; }
        /// <summary>
        /// tipoGasto_ids and the tipoGasto string are set independently.
        /// </summary>
        public int tipoGasto_ids { get; set; }
    }
}
