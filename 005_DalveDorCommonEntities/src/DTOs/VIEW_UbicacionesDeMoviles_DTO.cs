/*
 * Holds one position report for a mobile unit: its coordinates and time, the driver, an optional
 * route and route sheet, its state and display names.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_UbicacionesDeMoviles_DTO
    {
        public long id { get; set; }
        /// <summary>
        /// The coordinates come as strings, so plotting or distance work must parse them first.
        /// </summary>
        public string longitud { get; set; }
        public string latitud { get; set; }
        public System.DateTime fechaHora { get; set; }
        public int movilId { get; set; }
        public int repartidor_id { get; set; }
        public int? reparto_id { get; set; }
        public long? hojaDeRuta_id { get; set; }
        public int estadoMovil_ids { get; set; }
        public string descripcionDeMovil { get; set; }
        public string numeroTelefono { get; set; }
        public bool activo { get; set; }
        public string estadoDeMovil { get; set; }
        public string nombreReparto { get; set; }
        public string repartidor { get; set; }
    }
}
