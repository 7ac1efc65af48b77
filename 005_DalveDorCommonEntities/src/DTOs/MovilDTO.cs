/*
 * Describes a movil record with its last reported location. Latitude and longitude are strings, so
 * parsing them is left to callers. The timestamp, state and repartidor are nullable.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class MovilDTO
    {
        public Int32 id { get; set; }
        public String descripcion { get; set; }
        public String numeroTelefono { get; set; }
        public Boolean activo { get; set; }
        public String ultimaUbicacionLatitud { get; set; }
        public String ultimaUbicacionLongitud { get; set; }
        public DateTime? ultimaUbicacionFechaHora { get; set; }
        public Int32? ultimaUbicacionEstado_ids { get; set; }
        public Int32? repartidor_id { get; set; }
        public String codigoIdentificacionDeMovil { get; set; }
    }
}
