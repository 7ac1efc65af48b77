/*
 * An address: required province, city, neighbourhood and street ids, plus postal code, building
 * parts, coordinates, extra data, door number and a free-text form.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class DomicilioDTO
    {
        public int id { get; set; }
        public int provincia_ids { get; set; }
        public int ciudad_id { get; set; }
        public int barrio_id { get; set; }
        public int calle_id { get; set; }
        public string codigoPostal { get; set; }
        public string torre { get; set; }
        public string piso { get; set; }
        public string depto { get; set; }
        public string manzana { get; set; }
        public string lote { get; set; }
        /// <summary>
        /// Coordinates are kept as strings, not numbers, so any parsing is left to the caller.
        /// </summary>
        public string altitud { get; set; }
        public string longitud { get; set; }
        public string datoExtra1 { get; set; }
        public string datoExtra2 { get; set; }
        public string numeroPuerta { get; set; }
        public string domicilioNoParametrizado { get; set; }
    }
}
