namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Web;
    using DalveDor.Common.Entities.DTOs;
    using DalveDor.Common.Utilities;
    using DalveDor.FrontEnd.WebCore.Entities.Models;

    public interface IService_Pedidos
    {
        /// <summary>
        /// Returns the registered order.
        /// </summary>
        Pedido_DTO RegistrarPedido(Pedido_DTO pedido, CurrentSession_DTO currentSession);

        /// <summary>
        /// Looks an order up for editing; the view form is fetched by the method below.
        /// </summary>
        Pedido_DTO ObtenerPedido(int pedido_id, CurrentSession_DTO currentSession);

        VIEW_Pedido_DTO ObtenerPedidoView(int pedido_id, CurrentSession_DTO currentSession);

        void ModificarPedido(Pedido_DTO pedido, CurrentSession_DTO currentSession);

        /// <summary>
        /// Buscars the pedidos.
        /// </summary>
        /// <param name="pedidoId">The pedido identifier.</param>
        /// <param name="clienteId">The cliente identifier.</param>
        /// <param name="tipoPedidoId">The tipo pedido identifier.</param>
        /// <param name="fechaDesde">The fecha desde.</param>
        /// <param name="fechaHasta">The fecha hasta.</param>
        /// <param name="currentSession">El usuario logueado</param>
        List<VIEW_Pedido_DTO> BuscarPedidos(int? pedidoId, int? clienteId, int? tipoPedidoId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession);
    }
}
