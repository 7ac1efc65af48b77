/*
 * Holds one planned technical visit for a client: the date, the technician, the visit order, and
 * the client's name, address and coordinates.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ServiciosTecnicosClientes_DTO
    {
        public System.DateTime? fechaVisitaPlanificada { get; set; }
        public string usuarioTecnico { get; set; }
        public int? usuarioTecnicoId { get; set; }
        public int? orden { get; set; }

        public int? cliente_id { get; set; }
        public string nombreCliente { get; set; }
        public string domicilioCompleto { get; set; }
        /// <summary>
        /// The coordinates are text, so map use needs parsing first.
        /// </summary>
        public string altitud { get; set; }
        public string longitud { get; set; }
    }
}
