/*
 * Holds one hoja de ruta together with its assigned mobile unit and that unit's last reported
 * position, status and driver, as a plain data object. There is no behavior.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_HojasDeRutasConMoviles_DTO
    {
        public long id { get; set; }
        public int reparto_id { get; set; }
        public string nombreReparto { get; set; }
        public int dia_ids { get; set; }
        public string dia { get; set; }
        public System.DateTime fechaRuta { get; set; }
        /// <summary>
        /// Nullable, so a route may have no mobile; the mobile fields that follow can then be
        /// empty.
        /// </summary>
        public Nullable<int> movil_id { get; set; }
        public string descripcion { get; set; }
        public string numeroTelefono { get; set; }
        /// <summary>
        /// Latitude and longitude are strings and need parsing before any numeric use.
        /// </summary>
        public string ultimaUbicacionLatitud { get; set; }
        public string ultimaUbicacionLongitud { get; set; }
        /// <summary>
        /// Null means no position time was provided.
        /// </summary>
        public Nullable<System.DateTime> ultimaUbicacionFechaHora { get; set; }
        public Nullable<int> ultimaUbicacionEstado_ids { get; set; }
        public string codigoIdentificacionDeMovil { get; set; }
        public Nullable<int> Expr1 { get; set; }
        public string estadoHojaDeRuta { get; set; }
        public int estadoHojaDeRuta_ids { get; set; }
        public string nombreRepartidor { get; set; }
        /// <summary>
        /// estadoMovilId is non-nullable and reads 0 when unset, even if movil_id is null.
        /// </summary>
        public int estadoMovilId { get; set; }
    }
}
