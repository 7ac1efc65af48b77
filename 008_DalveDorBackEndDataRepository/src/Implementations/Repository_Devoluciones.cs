/*
 * Reads returns (Devoluciones) and registers batches of them, turning each batch into stock
 * increases, at most one credit note, and one row per returned article. RegistrarDevoluciones
 * prices the articles for the returning client before opening its transaction. Inside one
 * transaction it then updates stock, creates the credit note through Repository_NotasDeCredito,
 * and inserts the rows, in that order. The list queries share Buscar, which filters the returns
 * view by a single client column and optionally by a day range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Devoluciones : IRepository_Devoluciones
    {
        public List<VIEW_ArticulosConsumidosRecientes_DTO> ObtenerArticulosPosiblesDevoluciones(int clienteEntregado_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Lists what the recent-consumption view holds for this client, sorted by article
                // name.
                return conexion.Query<VIEW_ArticulosConsumidosRecientes_DTO>(
                    "SELECT * FROM VIEW_ArticulosConsumidosRecientes WHERE cliente_id = @clienteEntregado_id ORDER BY nombreArticulo", new { clienteEntregado_id }).ToList();
            }
        }

        public Devolucion_DTO ObtenerDevolucion(long id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Returns null when no row has that id.
                return conexion.QueryFirstOrDefault<Devolucion_DTO>("SELECT * FROM Devoluciones WHERE id = @id", new { id });
            }
        }

        public List<VIEW_Devoluciones_DTO> ObtenerDevolucionesSucursal(int cliente_id)
        {
            // Without dates, Buscar lists all of this client's returns. The TodasSucursales
            // overloads filter by clientePadre_id instead.
            return Buscar("cliente_id = @id", cliente_id, null, null);
        }

        public List<VIEW_Devoluciones_DTO> ObtenerDevolucionesSucursal(int cliente_id, DateTime desde, DateTime hasta)
        {
            return Buscar("cliente_id = @id", cliente_id, desde, hasta);
        }

        public List<VIEW_Devoluciones_DTO> ObtenerDevolucionesTodasSucursales(int clientePadre_id)
        {
            return Buscar("clientePadre_id = @id", clientePadre_id, null, null);
        }

        public List<VIEW_Devoluciones_DTO> ObtenerDevolucionesTodasSucursales(int clientePadre_id, DateTime desde, DateTime hasta)
        {
            return Buscar("clientePadre_id = @id", clientePadre_id, desde, hasta);
        }

        public List<SAT_Motivos_Devolucion_DTO> ObtenerMotivosDeDevolucion()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<SAT_Motivos_Devolucion_DTO>("SELECT * FROM SAT_Motivos_Devolucion ORDER BY valor_ids").ToList();
            }
        }

        public Devolucion_DTO RegistrarDevolucion(Devolucion_DTO devolucion)
        {
            // The DTO's own cliente_id is used as the returning client. The DTO comes back with
            // its id and credited amount filled in, and the credit note is not returned.
            RegistrarDevoluciones(new List<Devolucion_DTO> { devolucion }, devolucion.cliente_id);
            return devolucion;
        }

        // Each returned article is credited at the client's price and goes back into stock; the batch makes one credit note
        public NotaDeCredito_DTO RegistrarDevoluciones(List<Devolucion_DTO> devoluciones, int clienteDevuelve_id)
        {
            // A single price lookup covers the distinct article ids and runs before the
            // transaction starts.
            var precios = new Repository_ListaDePrecios().ObtenerPreciosParaArticulosPorCliente(clienteDevuelve_id, devoluciones.Select(d => d.articulo_id).Distinct().ToList());
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                foreach (var devolucion in devoluciones)
                {
                    var precio = precios.FirstOrDefault(p => p.articulo_id == devolucion.articulo_id);
                    // Throwing here aborts the batch, and stock changes already made for earlier
                    // items roll back with the uncommitted transaction.
                    if (precio == null)
                        throw new Exception("No existe el artículo " + devolucion.articulo_id);
                    devolucion.cliente_id = clienteDevuelve_id;
                    devolucion.clienteFacturar_id = clienteDevuelve_id;
                    // For example, a price of 150 with 2 units returned credits 300.
                    devolucion.montoAcreditado = precio.precio * devolucion.cantidadDevuelta;
                    // The VAT factor comes from the article's consumer-final VAT type and is 0
                    // when none is found.
                    devolucion.factorIvaArticulo = conexion.ExecuteScalar<decimal?>(
                        "SELECT i.factor FROM Articulos a JOIN TiposDeIva i ON i.id = a.tipoDeIva_consumidorFinal WHERE a.id = @articulo_id", devolucion, transaccion) ?? 0;
                    conexion.Execute("UPDATE Articulos SET stockActual = stockActual + @cantidadDevuelta WHERE id = @articulo_id", devolucion, transaccion);
                }
                var total = devoluciones.Sum(d => d.montoAcreditado);
                NotaDeCredito_DTO nota = null;
                // A zero total creates no credit note, so the rows below get a null
                // notaDeCredito_id and the method returns null. An empty batch ends the same way.
                if (total > 0)
                    nota = Repository_NotasDeCredito.RegistrarNotaDeCredito(conexion, transaccion, "Devolución de artículos", clienteDevuelve_id, total);
                // Rows are inserted after the note is created so that each one can carry the
                // note's id.
                foreach (var devolucion in devoluciones)
                {
                    devolucion.notaDeCredito_id = nota?.id;
                    devolucion.id = conexion.ExecuteScalar<long>(
                        "INSERT INTO Devoluciones (articulo_id, cantidadDevuelta, motivoDevolucion_ids, cliente_id, clienteFacturar_id, fechaDevolucion, esCambioDirecto, " +
                        "notaDeCredito_id, montoAcreditado, factorIvaArticulo, reparto_id, hojaDeRuta_id) VALUES (@articulo_id, @cantidadDevuelta, @motivoDevolucion_ids, " +
                        "@cliente_id, @clienteFacturar_id, @fechaDevolucion, @esCambioDirecto, @notaDeCredito_id, @montoAcreditado, @factorIvaArticulo, @reparto_id, @hojaDeRuta_id); " +
                        "SELECT last_insert_rowid();", devolucion, transaccion);
                }
                transaccion.Commit();
                return nota;
            }
        }

        private static List<VIEW_Devoluciones_DTO> Buscar(string filtro, int id, DateTime? desde, DateTime? hasta)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The date range applies only when desde is given, and compares calendar days of
                // fechaDevolucion.
                return conexion.Query<VIEW_Devoluciones_DTO>(
                    "SELECT * FROM VIEW_Devoluciones WHERE " + filtro + (desde.HasValue ? " AND date(fechaDevolucion) BETWEEN date(@desde) AND date(@hasta)" : "") +
                    " ORDER BY fechaDevolucion, id", new { id, desde, hasta }).ToList();
            }
        }
    }
}
