using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Pedidos : IRepository_Pedidos
    {
        public Pedido_DTO RegistrarPedido(Pedido_DTO pedido)
        {
            throw new NotImplementedException();
        }

        public Pedido_DTO ObtenerPedido(int pedido_id)
        {
            throw new NotImplementedException();
        }

        public VIEW_Pedido_DTO ObtenerPedidoView(int pedido_id, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void ModificarPedido(Pedido_DTO pedido)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Pedido_DTO> BuscarPedidos(int? pedidoId, int? clienteId, int? tipoPedidoId, DateTime fechaDesde, DateTime fechaHasta)
        {
            throw new NotImplementedException();
        }
    }
}
