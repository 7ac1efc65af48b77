/*
 * Reads, creates, edits and soft-deletes a client's purchase orders through Dapper, each call
 * opening its own connection from BaseDeDatos. Saving and editing both pass through ValidarOrden
 * first, so neither reaches the database with an order lacking an item type, an article or a
 * state. Deleting only sets the eliminada flag, and the single-order read, the edit and the delete
 * all ignore rows already flagged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_OrdenesDeCompra : IRepository_OrdenesDeCompra
    {
        public List<VIEW_OrdenesDeCompra_DTO> ObtenerOrdenesDeCompra(int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Reads the VIEW_OrdenesDeCompra view rather than the table and adds no eliminada
                // filter of its own; rows come back ordered by id.
                return conexion.Query<VIEW_OrdenesDeCompra_DTO>("SELECT * FROM VIEW_OrdenesDeCompra WHERE cliente_id = @cliente_id ORDER BY id",
                    new { cliente_id }).ToList();
            }
        }

        public OrdenesDeCompra_DTO Obtener_OrdenDeCompra(long orden_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Rows with eliminada set count as missing, so a deleted order raises the same
                // exception as an unknown id.
                var orden = conexion.QueryFirstOrDefault<OrdenesDeCompra_DTO>("SELECT * FROM OrdenesDeCompra WHERE id = @orden_id AND eliminada = 0", new { orden_id });
                if (orden == null)
                    throw new Exception("No existe la orden de compra " + orden_id);
                return orden;
            }
        }

        public OrdenesDeCompra_DTO Guardar_OrdenDeCompra(OrdenesDeCompra_DTO ordenDeCompra)
        {
            ValidarOrden(ordenDeCompra);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // cantidadConsumida is written as a literal 0 whatever the DTO holds, and the id
                // from last_insert_rowid is stored on the passed object, which is then returned.
                ordenDeCompra.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO OrdenesDeCompra (cliente_id, tipoItemOrdenDeCompra_ids, articuloAbono_id, articuloComodato_id, articulo_id, vigenciaXCantidad, " +
                    "vigenciaXFecha, cantidadVigencia, fechaVigenciaDesde, fechaVigenciaHasta, cantidadConsumida, precioPactado, estadoOrdenCompra_ids) " +
                    "VALUES (@cliente_id, @tipoItemOrdenDeCompra_ids, @articuloAbono_id, @articuloComodato_id, @articulo_id, @vigenciaXCantidad, @vigenciaXFecha, " +
                    "@cantidadVigencia, @fechaVigenciaDesde, @fechaVigenciaHasta, 0, @precioPactado, @estadoOrdenCompra_ids); SELECT last_insert_rowid();",
                    ordenDeCompra);
            }
            return ordenDeCompra;
        }

        // The client and the consumed quantity stay as they were
        public void Modificar_OrdenDeCompra(OrdenesDeCompra_DTO ordenDeCompra)
        {
            ValidarOrden(ordenDeCompra);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Execute returns the number of rows changed; zero means the id is unknown or the
                // order was deleted, and both cases throw.
                if (conexion.Execute(
                    "UPDATE OrdenesDeCompra SET tipoItemOrdenDeCompra_ids = @tipoItemOrdenDeCompra_ids, articuloAbono_id = @articuloAbono_id, " +
                    "articuloComodato_id = @articuloComodato_id, articulo_id = @articulo_id, vigenciaXCantidad = @vigenciaXCantidad, vigenciaXFecha = @vigenciaXFecha, " +
                    "cantidadVigencia = @cantidadVigencia, fechaVigenciaDesde = @fechaVigenciaDesde, fechaVigenciaHasta = @fechaVigenciaHasta, " +
                    "precioPactado = @precioPactado, estadoOrdenCompra_ids = @estadoOrdenCompra_ids WHERE id = @id AND eliminada = 0", ordenDeCompra) == 0)
                    throw new Exception("No existe la orden de compra " + ordenDeCompra.id);
            }
        }

        public void Eliminar_OrdenDeCompra(long orden_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Deleting only flags the row; because the WHERE also needs eliminada = 0,
                // deleting the same order twice throws on the second call.
                if (conexion.Execute("UPDATE OrdenesDeCompra SET eliminada = 1 WHERE id = @orden_id AND eliminada = 0", new { orden_id }) == 0)
                    throw new Exception("No existe la orden de compra " + orden_id);
            }
        }

        private static void ValidarOrden(OrdenesDeCompra_DTO orden)
        {
            // The item type must lie in 1 to 3 and at least one of the three article ids must be
            // set; the ?? chain is null only when all three are, so an order carrying just
            // articulo_id passes.
            if (orden == null || orden.tipoItemOrdenDeCompra_ids < 1 || orden.tipoItemOrdenDeCompra_ids > 3 || (orden.articuloAbono_id ?? orden.articuloComodato_id ?? orden.articulo_id) == null)
                throw new Exception("Debe seleccionar el tipo de ítem y su artículo");
            // A state of 0 counts as not selected.
            if (orden.estadoOrdenCompra_ids == 0)
                throw new Exception("Debe seleccionar el estado de la orden");
        }
    }
}
