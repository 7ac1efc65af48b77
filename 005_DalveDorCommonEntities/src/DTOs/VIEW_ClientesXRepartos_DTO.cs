/*
 * Row linking a client to a reparto and a visit day with a decimal order, display strings and
 * coordinates.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ClientesXRepartos_DTO
    {
        public int cliente_id { get; set; }
        public int dia_ids { get; set; }
        public decimal orden { get; set; }
        public string nombreCliente { get; set; }
        public string domicilioCompleto { get; set; }
        public int reparto_id { get; set; }
        public string tipoCliente { get; set; }
        public string estadoCliente { get; set; }
        public string dia { get; set; }
        /// <summary>
        /// Coordinates are held as strings, not numbers.
        /// </summary>
        public string altitud { get; set; }
        public string longitud { get; set; }
        /// <summary>
        /// haCambiado is an int, not a bool.
        /// </summary>
        public int haCambiado { get; set; }
    }
}
