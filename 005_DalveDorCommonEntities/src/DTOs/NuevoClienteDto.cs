/*
 * Input shape for creating a client: identity, tax condition, contact data and a nested address
 * object. The address points to a neighborhood and a street by id and keeps everything else,
 * coordinates included, as free strings.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class NuevoClienteDto
    {
        public string nombre { get; set; }
        public int tipoDeClienteId { get; set; }
        public int actividadId { get; set; }
        public int condicionIvaId { get; set; }
        public string dniCuit { get; set; }
        public string telefono { get; set; }
        public string email { get; set; }
        public DomicilioNuevoCliente domicilio { get; set; }
    }
    public class DomicilioNuevoCliente
    {
        public int barrioId { get; set; }
        public int calleId { get; set; }
        /// <summary>
        /// The door number is an int while floor, unit, tower and postal code are strings.
        /// </summary>
        public int puerta { get; set; }
        public string observaciones { get; set; }
        public string piso { get; set; }
        public string depto { get; set; }
        public string torre { get; set; }
        public string cp { get; set; }
        public string lote { get; set; }
        public string manzana { get; set; }
        public string latitud { get; set; }
        public string longitud { get; set; }
    }
}
