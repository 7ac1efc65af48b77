/*
 * Describes one order: the client billed and the client visited, who recorded it, its type and
 * state, and its planned and actual delivery details.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_Pedido_DTO
    {
        public int id { get; set; }
        public string nombreCliente { get; set; }
        public string domicilioCompleto { get; set; }
        /// <summary>
        /// Two separate client ids allow the billed client to differ from the client visited.
        /// </summary>
        public int clienteFactura_id { get; set; }
        public int clienteAVisitar_id { get; set; }
        public System.DateTime fechaRecepcion { get; set; }
        public string nombreApellido { get; set; }
        public string userName { get; set; }
        public int usuarioRegistra { get; set; }
        public int tipoPedido_ids { get; set; }
        public string tipoPedido { get; set; }
        public bool asignarHojaDeRuta { get; set; }
        /// <summary>
        /// The route-sheet and route ids are nullable, so an order not yet placed on a route holds
        /// null here.
        /// </summary>
        public long? hojaDeRuta_id { get; set; }
        public int? reparto_id { get; set; }
        public System.DateTime? fechaPlanificadaAtencion { get; set; }
        public int estadoPedido_ids { get; set; }
        public string estadoPedido { get; set; }
        public System.DateTime? fechaRealAtencion { get; set; }
        public string repartoPlanifiicado { get; set; }
        public int? repartoIdRealAtencion { get; set; }
        public string repartoRealAtencion { get; set; }

        public bool enviadoAMovil { get; set; }
    }
}
