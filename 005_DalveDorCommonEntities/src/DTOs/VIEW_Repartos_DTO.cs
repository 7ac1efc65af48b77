/*
 * Describes one delivery route with its driver, a count for each weekday, and vehicle and phone
 * details.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_Repartos_DTO
    {
        public int id { get; set; }
        public int repartidor_id { get; set; }
        public string nombreReparto { get; set; }
        public string nombreApellido { get; set; }
        public string userName { get; set; }
        /// <summary>
        /// There is one nullable count per weekday from Monday to Sunday, and a day with no figure
        /// holds null rather than 0.
        /// </summary>
        public int? cantidadLunes { get; set; }
        public int? cantidadMartes { get; set; }
        public int? cantidadMiercoles { get; set; }
        public int? cantidadJueves { get; set; }
        public int? cantidadViernes { get; set; }
        public int? cantidadSabado { get; set; }
        public int? cantidadDomingo { get; set; }
        public string codigoReparto { get; set; }
        /// <summary>
        /// The vehicle and mobile references are optional, so a route without one carries null ids
        /// and names.
        /// </summary>
        public int? movil_id { get; set; }
        public int? vehiculoPredeterminado_id { get; set; }
        public string nombreVehiculo { get; set; }
        public string numeroTelefono { get; set; }
        public string descripcionMovil { get; set; }
    }
}
