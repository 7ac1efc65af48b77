/*
 * Reads price lists and works out each client's article prices with Dapper, each method opening
 * its own connection from BaseDeDatos.AbrirConexion and disposing it before returning.
 * GetAllListas loads the lists and their article rows in two queries and joins them in memory.
 * ObtenerPreciosParaArticulosPorCliente fetches the three candidate prices per article in one SQL
 * query, then picks one in C# through the private PreciosDeArticulo row type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_ListaDePrecios : IRepository_ListaDePrecios
    {
        // The active lists, each with its active article prices
        public List<VIEW_ListaDePrecios_DTO> GetAllListas()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var listas = conexion.Query<VIEW_ListaDePrecios_DTO>("SELECT * FROM VIEW_ListaDePrecios WHERE activo = 1 ORDER BY nombre").ToList();
                // One query loads the active article rows of every list, instead of one query per
                // list. Rows of inactive lists are loaded too but match no list below. Sorting by
                // article name here keeps each list's rows in that order after the Where filter.
                var articulos = conexion.Query<VIEW_ArticulosDeListaDePrecio_DTO>(
                    "SELECT x.id, x.articulo_id, a.nombreArticulo AS nombreDeArticulo, x.listaDePrecio_id, l.nombre AS nombreDeListaDePrecio, x.precio, x.activo, " +
                    "x.fechaAlta, x.usuarioAlta_id, x.fechaBaja, x.usuarioBaja_id FROM ArticulosDeListaDePrecio x JOIN Articulos a ON a.id = x.articulo_id " +
                    "JOIN ListasDePrecios l ON l.id = x.listaDePrecio_id WHERE x.activo = 1 ORDER BY a.nombreArticulo").ToList();
                // Every list gets a list of its own, so a list with no active rows ends up with an
                // empty list rather than null.
                foreach (var lista in listas)
                    lista.ArticulosDeListaDePrecios = articulos.Where(x => x.listaDePrecio_id == lista.id).ToList();
                return listas;
            }
        }

        // Each article's price for the client: its active special price, else the price of the client's list, else the
        // article's own (precioMaximo, the price the handhelds sell it at)
        public List<PrecioDeArticuloDeClienteDTO> ObtenerPreciosParaArticulosPorCliente(int cliente_id, List<int> idsArticulos)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The subqueries take the highest id when one client and article have several
                // active special prices or list rows, so the latest one inserted wins. The client
                // join is inner, so an unknown cliente_id returns no rows. An inactive list leaves
                // l.id null, and then no list price is found. A null id list becomes empty and
                // matches no article. For example, special price null, list price 120 and
                // precioMaximo 150 give precio 120 with origen ListaDePrecio.
                return conexion.Query<PreciosDeArticulo>(
                    "SELECT a.id AS articulo_id, pe.precio AS precioEspecial, lp.precio AS precioLista, a.precioMaximo FROM Articulos a JOIN Clientes c ON c.id = @cliente_id " +
                    "LEFT JOIN PreciosDeClientes pe ON pe.id = (SELECT MAX(p.id) FROM PreciosDeClientes p WHERE p.cliente_id = c.id AND p.articulo_id = a.id AND p.activo = 1) " +
                    "LEFT JOIN ListasDePrecios l ON l.id = c.listaDePrecios_id AND l.activo = 1 " +
                    "LEFT JOIN ArticulosDeListaDePrecio lp ON lp.id = (SELECT MAX(x.id) FROM ArticulosDeListaDePrecio x WHERE x.listaDePrecio_id = l.id " +
                    "AND x.articulo_id = a.id AND x.activo = 1) WHERE a.id IN @idsArticulos ORDER BY a.id",
                    new { cliente_id, idsArticulos = idsArticulos ?? new List<int>() })
                    .Select(p => new PrecioDeArticuloDeClienteDTO
                    {
                        articulo_id = p.articulo_id,
                        precio = p.precioEspecial ?? p.precioLista ?? p.precioMaximo,
                        origen = p.precioEspecial.HasValue ? OrigenPrecio.PrecioEspecial : p.precioLista.HasValue ? OrigenPrecio.ListaDePrecio : OrigenPrecio.ArticuloLista
                    }).ToList();
            }
        }

        /// <summary>
        /// A null precioEspecial or precioLista means no active matching row was found. The
        /// fallback chain then moves on to the next price.
        /// </summary>
        private class PreciosDeArticulo
        {
            public int articulo_id { get; set; }
            public decimal? precioEspecial { get; set; }
            public decimal? precioLista { get; set; }
            public decimal precioMaximo { get; set; }
        }
    }
}
