/*
 * Summarises one client visit on a route sheet: what was sold and collected, the client's address
 * and coordinates, which kinds of activity took place, and the closing status.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_TEMP_VisitasVentasEntregas_DTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public long hojaDeRuta_id { get; set; }
        /// <summary>
        /// The money totals here and montoCobroACuenta are stored separately, and none of them is
        /// derived from another in this class.
        /// </summary>
        public decimal montoCobroConsumos { get; set; }
        public decimal totalMontoVendido { get; set; }
        public decimal totalCobrosFacturas { get; set; }
        public string nombreCliente { get; set; }
        public string domicilioCompleto { get; set; }
        public string nombreReparto { get; set; }
        public System.DateTime fechaHora { get; set; }
        public string altitud { get; set; }
        public string longitud { get; set; }
        public string nroReciboCobroConsumos { get; set; }
        /// <summary>
        /// The activity flags are independent bools, so one visit can be marked with several kinds
        /// at once, and nothing here stops esAusente from being true alongside the others.
        /// </summary>
        public bool esVisitado { get; set; }
        public bool esVentaEntrega { get; set; }
        public bool esCobroConsumos { get; set; }
        public bool esCobroFacturas { get; set; }
        public bool esEnvases { get; set; }
        public bool esDevoluciones { get; set; }
        public bool esAusente { get; set; }
        public long? clienteXHojaDeRuta_id { get; set; }
        public bool esVentaExtra { get; set; }
        public string mensajeProcesoCierre { get; set; }
        public int reparto_id { get; set; }
        public int? repartidor_id { get; set; }
        public int? clientePadre_id { get; set; }
        public bool liquidada { get; set; }
        public decimal montoCobroACuenta { get; set; }
    }
}
