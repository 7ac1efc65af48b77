/*
 * Stores and reads customer orders (Pedidos) with Dapper over connections from BaseDeDatos. New
 * orders go through the internal Registrar, which takes an optional transaction so another
 * operation can insert an order inside its own; RegistrarPedido calls it on a fresh connection
 * with none. Single reads and edits work on the Pedidos table or the VIEW_Pedido view, and throw
 * when no row matches, while the search returns whatever rows match its filters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Pedidos : IRepository_Pedidos
    {
        /// <summary>
        /// The insert and the id read run as one command on the same connection, so
        /// last_insert_rowid returns this row's id.
        /// </summary>
        private const string INSERT_PEDIDO =
            "INSERT INTO Pedidos (clienteFactura_id, clienteAVisitar_id, fechaRecepcion, usuarioRegistra, tipoPedido_ids, comentarios, asignarHojaDeRuta, " +
            "hojaDeRuta_id, reparto_id, fechaPlanificadaAtencion, estadoPedido_ids, fechaRealAtencion, repartoIdRealAtencion, comentariosAtencion, enviadoAMovil) " +
            "VALUES (@clienteFactura_id, @clienteAVisitar_id, @fechaRecepcion, @usuarioRegistra, @tipoPedido_ids, @comentarios, @asignarHojaDeRuta, " +
            "@hojaDeRuta_id, @reparto_id, @fechaPlanificadaAtencion, @estadoPedido_ids, @fechaRealAtencion, @repartoIdRealAtencion, @comentariosAtencion, " +
            "@enviadoAMovil); SELECT last_insert_rowid();";

        public Pedido_DTO RegistrarPedido(Pedido_DTO pedido)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return Registrar(conexion, null, pedido);
            }
        }

        /// <summary>
        /// Inserts the order, in the caller's transaction when there is one (an incident's order).
        /// </summary>
        internal static Pedido_DTO Registrar(IDbConnection conexion, IDbTransaction transaccion, Pedido_DTO pedido)
        {
            // The client to visit must exist with eliminado = 0; the DTO itself is the parameter
            // object, and the check runs in the caller's transaction when one is passed.
            if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Clientes WHERE id = @clienteAVisitar_id AND eliminado = 0", pedido, transaccion) == 0)
                throw new Exception("No existe el cliente " + pedido.clienteAVisitar_id);
            // The rowid comes back as a long and is narrowed to int for the DTO's id.
            pedido.id = (int)conexion.ExecuteScalar<long>(INSERT_PEDIDO, pedido, transaccion);
            return pedido;
        }

        public Pedido_DTO ObtenerPedido(int pedido_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var pedido = conexion.QueryFirstOrDefault<Pedido_DTO>("SELECT * FROM Pedidos WHERE id = @pedido_id", new { pedido_id });
                if (pedido == null)
                    throw new Exception("No existe el pedido " + pedido_id);
                return pedido;
            }
        }

        public VIEW_Pedido_DTO ObtenerPedidoView(int pedido_id, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var pedido = conexion.QueryFirstOrDefault<VIEW_Pedido_DTO>("SELECT * FROM VIEW_Pedido WHERE id = @pedido_id", new { pedido_id });
                if (pedido == null)
                    throw new Exception("No existe el pedido " + pedido_id);
                return pedido;
            }
        }

        public void ModificarPedido(Pedido_DTO pedido)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Both clients, the reception date and the registering user are absent from the
                // SET list, so they keep their stored values; a count of zero means no order has
                // that id.
                if (conexion.Execute(
                    "UPDATE Pedidos SET tipoPedido_ids = @tipoPedido_ids, comentarios = @comentarios, asignarHojaDeRuta = @asignarHojaDeRuta, " +
                    "hojaDeRuta_id = @hojaDeRuta_id, reparto_id = @reparto_id, fechaPlanificadaAtencion = @fechaPlanificadaAtencion, " +
                    "estadoPedido_ids = @estadoPedido_ids, fechaRealAtencion = @fechaRealAtencion, repartoIdRealAtencion = @repartoIdRealAtencion, " +
                    "comentariosAtencion = @comentariosAtencion, enviadoAMovil = @enviadoAMovil WHERE id = @id", pedido) == 0)
                    throw new Exception("No existe el pedido " + pedido.id);
            }
        }

        /// <summary>
        /// The orders received from fechaDesde to the end of fechaHasta's day.
        /// </summary>
        public List<VIEW_Pedido_DTO> BuscarPedidos(int? pedidoId, int? clienteId, int? tipoPedidoId, DateTime fechaDesde, DateTime fechaHasta)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Each optional filter is written as "@x IS NULL OR ...", so a null argument
                // switches it off, and clienteId matches either the client to visit or the billed
                // client. The range is half-open: fechaDesde is cut to midnight, and a fechaHasta
                // on the 10th becomes "before midnight of the 11th", so the whole of the 10th
                // counts.
                return conexion.Query<VIEW_Pedido_DTO>(
                    "SELECT * FROM VIEW_Pedido WHERE fechaRecepcion >= @desde AND fechaRecepcion < @hasta AND (@pedidoId IS NULL OR id = @pedidoId) " +
                    "AND (@clienteId IS NULL OR clienteAVisitar_id = @clienteId OR clienteFactura_id = @clienteId) " +
                    "AND (@tipoPedidoId IS NULL OR tipoPedido_ids = @tipoPedidoId) ORDER BY fechaRecepcion DESC, id DESC",
                    new { pedidoId, clienteId, tipoPedidoId, desde = fechaDesde.Date, hasta = fechaHasta.Date.AddDays(1) }).ToList();
            }
        }
    }
}
