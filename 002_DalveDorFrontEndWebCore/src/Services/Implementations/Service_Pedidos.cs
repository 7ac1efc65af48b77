/*
 * Order (pedido) service that fills a new order with session, client and date data and checks its
 * route-planning fields before saving it through IRepository_Pedidos. IRepository_Clientes is used
 * only to work out which client is billed. Reads, updates and searches go straight to the pedidos
 * repository.
 */
using System;
using System.Collections.Generic;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.Common.Utilities;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Pedidos : IService_Pedidos
    {
        private IRepository_Pedidos _repPedidos;
        private IRepository_Clientes _repClientes;

        public Service_Pedidos(IRepository_Pedidos repPedidos, IRepository_Clientes repClientes)
        {
            _repPedidos = repPedidos;
            _repClientes = repClientes;
        }

        public Pedido_DTO RegistrarPedido(Pedido_DTO pedido, CurrentSession_DTO currentSession)
        {
            // The DTO is changed in place, so the caller's object keeps these values even if the
            // validation below throws.
            pedido.usuarioRegistra = currentSession.User.usuario_id;

            var cliente = _repClientes.Get_Cliente(pedido.clienteAVisitar_id);
            // Bills the parent client when there is one. Visiting client 15 with clientePadre 7
            // gives clienteFactura_id 7; with no parent it gives 15. The lookup must find the
            // client, because a null result would throw here.
            pedido.clienteFactura_id = cliente.clientePadre == null ? cliente.id : cliente.clientePadre.Value;
            
            pedido.fechaRecepcion = Misc.DateNow();


            // Unplanned orders drop any date and route sent with them. Planned ones must carry
            // both, or the order is rejected before the repository is called.
            if (pedido.asignarHojaDeRuta == false)
            {
                pedido.fechaPlanificadaAtencion = null;
                pedido.reparto_id= null;
            }
            else
            {
                if (pedido.fechaPlanificadaAtencion == null || pedido.reparto_id == null)
                {
                    throw new Exception("Si se planifica el pedido debe seleccionar una fecha y un reparto");
                }
            }


            return _repPedidos.RegistrarPedido(pedido);
        }

        public Pedido_DTO ObtenerPedido(int pedido_id, CurrentSession_DTO currentSession)
        {
            return _repPedidos.ObtenerPedido(pedido_id);
        }

        public VIEW_Pedido_DTO ObtenerPedidoView(int pedido_id, CurrentSession_DTO currentSession)
        {
            return _repPedidos.ObtenerPedidoView(pedido_id,currentSession);
        }

        public void ModificarPedido(Pedido_DTO pedido, CurrentSession_DTO currentSession)
        {
            _repPedidos.ModificarPedido(pedido);
        }


        public List<VIEW_Pedido_DTO> BuscarPedidos(int? pedidoId, int? clienteId, int? tipoPedidoId, DateTime fechaDesde,
            DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            return _repPedidos.BuscarPedidos(pedidoId, clienteId, tipoPedidoId, fechaDesde, fechaHasta);
        }
    }
}
