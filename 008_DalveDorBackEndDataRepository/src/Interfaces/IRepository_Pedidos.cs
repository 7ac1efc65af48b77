/*
 * Declares registering, reading, modifying and searching Pedido_DTO records by int id. Only
 * ObtenerPedidoView takes a session.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Pedidos
    {
        Pedido_DTO RegistrarPedido(Pedido_DTO pedido);

        Pedido_DTO ObtenerPedido(int pedido_id);

        VIEW_Pedido_DTO ObtenerPedidoView(int pedido_id, CurrentSession_DTO currentSession);

        void ModificarPedido(Pedido_DTO pedido);

        /// <summary>
        /// Three nullable int filters sit alongside a required date range.
        /// </summary>
        List<VIEW_Pedido_DTO> BuscarPedidos(int? pedidoId, int? clienteId, int? tipoPedidoId, DateTime fechaDesde, DateTime fechaHasta);
    }
}
