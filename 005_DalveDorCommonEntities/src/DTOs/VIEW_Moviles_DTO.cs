/*
 * Row for one movil with its description, phone, active flag, last reported position and state,
 * and an optional repartidor link; no logic.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_Moviles_DTO
    {
        public int id { get; set; }
        public string descripcion { get; set; }
        public string numeroTelefono { get; set; }
        public bool activo { get; set; }
        /// <summary>
        /// Latitude and longitude are strings, and the last-position time and state are nullable.
        /// </summary>
        public string ultimaUbicacionLatitud { get; set; }
        public string ultimaUbicacionLongitud { get; set; }
        public Nullable<System.DateTime> ultimaUbicacionFechaHora { get; set; }
        public Nullable<int> ultimaUbicacionEstado_ids { get; set; }
        public string estadoMovil { get; set; }
        public Nullable<int> repartidor_id { get; set; }
    }
}
