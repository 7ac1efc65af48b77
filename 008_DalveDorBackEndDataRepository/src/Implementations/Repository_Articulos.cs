/*
 * Creates, edits, soft-deletes and queries articles, and applies stock movements. Create and
 * update share the COLUMNAS list. They run ValidarArticulo before opening the connection and
 * ValidarCodigoRepetido on it, so names are trimmed and internal codes stay unique among undeleted
 * articles. Stock is never written by create or update: it starts at 0 and changes only through
 * AgregarMovimientoDeStock, which updates stockActual and logs the movement in one transaction.
 * The remaining queries read views, or join plans (ArticulosXAbono, AbonosClientes) and loans
 * (ComodatosXCliente) with article names.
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
    public class Repository_Articulos : IRepository_Articulos
    {
        /// <summary>
        /// Each name must match an ArticuloDTO property and be separated by exactly ", ", since the
        /// insert and update build their parameter lists by replacing or splitting on that
        /// separator. stockActual and eliminado are not listed, so an update never changes them.
        /// </summary>
        private const string COLUMNAS = "codigoInterno, rubro_ids, nombreArticulo, unidad_ids, medidaUnidad, cantidadXPack, tipoEnvase_ids, comisionFamilia, " +
            "comisionEmpresa, tipoDeIva_consumidorFinal, tipoDeIva_facturaA, precioMaximo, precioMinimo, exportarAMovil, controlableEnPlaya, pesoKilos, " +
            "rubroFiscal_ids, tipoArticulo_ids, marca_ids, modelo, stockMinimo, stockMaximo, esFrecuente";

        public ArticuloDTO Create_Articulo(ArticuloDTO articulo)
        {
            ValidarArticulo(articulo);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                ValidarCodigoRepetido(conexion, articulo);
                // The stock starts at 0 and follows the stock movements only.
                articulo.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Articulos (" + COLUMNAS + ", stockActual, eliminado) VALUES (@" + COLUMNAS.Replace(", ", ", @") + ", 0, 0); SELECT last_insert_rowid();",
                    articulo);
            }
            // The DTO is set to match the values the insert wrote.
            articulo.stockActual = 0;
            articulo.eliminado = false;
            return articulo;
        }

        public void Update_Articulo(ArticuloDTO articulo)
        {
            ValidarArticulo(articulo);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                ValidarCodigoRepetido(conexion, articulo);
                // Builds "codigoInterno = @codigoInterno, rubro_ids = @rubro_ids, ..." from the
                // same list.
                var asignaciones = string.Join(", ", COLUMNAS.Split(new[] { ", " }, StringSplitOptions.None).Select(c => c + " = @" + c));
                // Zero affected rows covers both a missing id and a deleted article.
                if (conexion.Execute("UPDATE Articulos SET " + asignaciones + " WHERE id = @id AND eliminado = 0", articulo) == 0)
                    throw new Exception("No existe el artículo " + articulo.id);
            }
        }

        public ArticuloDTO Get_Articulo(int articulo_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // No eliminado filter here: a deleted article is still returned by its id.
                var articulo = conexion.QuerySingleOrDefault<ArticuloDTO>("SELECT * FROM Articulos WHERE id = @articulo_id", new { articulo_id });
                if (articulo == null)
                    throw new Exception("No existe el artículo " + articulo_id);
                return articulo;
            }
        }

        public void Remove_Articulo(int articulo_id)
        {
            // Calling this on an already deleted article throws, since the eliminado = 0 condition
            // then matches no row.
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Sales, plans and stock movements keep the article's id, so it is marked deleted.
                if (conexion.Execute("UPDATE Articulos SET eliminado = 1 WHERE id = @articulo_id AND eliminado = 0", new { articulo_id }) == 0)
                    throw new Exception("No existe el artículo " + articulo_id);
            }
        }

        public List<VIEW_ArticulosResumen_DTO> Obtener_ArticulosResumen()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_ArticulosResumen_DTO>("SELECT * FROM VIEW_ArticulosResumen ORDER BY articulo").ToList();
            }
        }

        // The items of the client's plans (ArticulosXAbono): id = the item's id.
        public List<ArticuloResumen_DTO> Obtener_ArticulosABONO(int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Each name reads as the article followed by the plan's leyendaFactura in
                // parentheses; only plans not marked deleted count, and in SQLite a NULL
                // leyendaFactura makes the whole name NULL.
                return conexion.Query<ArticuloResumen_DTO>(
                    "SELECT axa.id, a.nombreArticulo || ' (' || ab.leyendaFactura || ')' AS articulo FROM ArticulosXAbono axa " +
                    "JOIN AbonosClientes ab ON ab.id = axa.abono_id JOIN Articulos a ON a.id = axa.articulo_id " +
                    "WHERE ab.cliente_id = @cliente_id AND ab.eliminado = 0 ORDER BY a.nombreArticulo", new { cliente_id }).ToList();
            }
        }

        // The names of the plan's items, one line; with no plan, those of all the client's plans.
        public string Obtener_ArticulosABONO_xId(long? abono_id, int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Each item becomes "name x quantity" and they are joined with ", ", e.g. "Agua x
                // 2, Vaso x 10"; no items gives an empty string. A plan belonging to another
                // client matches nothing.
                var nombres = conexion.Query<string>(
                    "SELECT a.nombreArticulo || ' x ' || axa.cantidad FROM ArticulosXAbono axa JOIN AbonosClientes ab ON ab.id = axa.abono_id " +
                    "JOIN Articulos a ON a.id = axa.articulo_id WHERE ab.cliente_id = @cliente_id AND ab.eliminado = 0 " +
                    "AND (@abono_id IS NULL OR ab.id = @abono_id) ORDER BY a.nombreArticulo", new { abono_id, cliente_id });
                return string.Join(", ", nombres);
            }
        }

        // The client's loans (ComodatosXCliente): id = the loan's id.
        public List<ArticuloResumen_DTO> Obtener_ArticulosCOMODATO(int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Only loans with activo = 1 are listed.
                return conexion.Query<ArticuloResumen_DTO>(
                    "SELECT c.id, a.nombreArticulo AS articulo FROM ComodatosXCliente c JOIN Articulos a ON a.id = c.articulo_id " +
                    "WHERE c.cliente_id = @cliente_id AND c.activo = 1 ORDER BY a.nombreArticulo", new { cliente_id }).ToList();
            }
        }

        // Deleted articles are returned too: the callers drop them.
        public List<VIEW_Articulos_DTO> BuscarArticulos(int? id, string codigoInterno, string nombreArticulo, int? rubro_ids, int? tipo_ids)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Every filter is optional: a null value, or a blank one for the two text filters,
                // turns its condition off. Text filters match any substring, so "ag" finds every
                // article whose name contains it; a % or _ in the text acts as a LIKE wildcard.
                return conexion.Query<VIEW_Articulos_DTO>(
                    "SELECT * FROM VIEW_Articulos WHERE (@id IS NULL OR id = @id) " +
                    "AND (@codigoInterno IS NULL OR codigoInterno LIKE '%' || @codigoInterno || '%') " +
                    "AND (@nombreArticulo IS NULL OR nombreArticulo LIKE '%' || @nombreArticulo || '%') " +
                    "AND (@rubro_ids IS NULL OR rubro_ids = @rubro_ids) AND (@tipo_ids IS NULL OR tipoArticulo_ids = @tipo_ids) ORDER BY nombreArticulo",
                    new
                    {
                        id,
                        codigoInterno = string.IsNullOrWhiteSpace(codigoInterno) ? null : codigoInterno.Trim(),
                        nombreArticulo = string.IsNullOrWhiteSpace(nombreArticulo) ? null : nombreArticulo.Trim(),
                        rubro_ids,
                        tipo_ids
                    }).ToList();
            }
        }

        public List<VIEW_Articulos_DTO> ObtenerArticulosPorTipo(int tipo_ids)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Unlike BuscarArticulos, deleted articles are left out here.
                return conexion.Query<VIEW_Articulos_DTO>(
                    "SELECT * FROM VIEW_Articulos WHERE tipoArticulo_ids = @tipo_ids AND eliminado = 0 ORDER BY nombreArticulo", new { tipo_ids }).ToList();
            }
        }

        public void AgregarMovimientoDeStock(MovimientosDeStockDeArticulo_DTO movimiento, CurrentSession_DTO currentSession)
        {
            // The sign of cantidad gives the direction: positive adds to stock, negative
            // subtracts; zero is rejected.
            if (movimiento == null || movimiento.cantidad == 0)
                throw new Exception("Debe ingresar la cantidad del movimiento");
            if (movimiento.motivoMovimiento_ids <= 0)
                throw new Exception("Debe seleccionar el motivo del movimiento");

            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The stock is changed before it is read back inside the same transaction, so the
                // movement records the balance after it: stock 10 with cantidad -3 stores
                // stockActual 7.
                if (conexion.Execute("UPDATE Articulos SET stockActual = stockActual + @cantidad WHERE id = @articulo_id AND eliminado = 0", movimiento, transaccion) == 0)
                    throw new Exception("No existe el artículo " + movimiento.articulo_id);
                movimiento.stockActual = (int)conexion.ExecuteScalar<long>("SELECT stockActual FROM Articulos WHERE id = @articulo_id", movimiento, transaccion);
                movimiento.fecha = DateTime.Now;
                // Without a session user, the movement's usuario_id is stored as null.
                movimiento.usuario_id = currentSession != null && currentSession.User != null ? currentSession.User.usuario_id : (int?)null;
                movimiento.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO MovimientosDeStockDeArticulos (articulo_id, cantidad, costo, fecha, usuario_id, comentarios, proveedorId, stockActual, " +
                    "motivoMovimiento_ids, entidadRelacionada_ids, idEntidadRelacionada) VALUES (@articulo_id, @cantidad, @costo, @fecha, @usuario_id, " +
                    "@comentarios, @proveedorId, @stockActual, @motivoMovimiento_ids, @entidadRelacionada_ids, @idEntidadRelacionada); SELECT last_insert_rowid();",
                    movimiento, transaccion);
                // Until this commit, neither the new stock nor the movement row is kept; an
                // exception rolls both back.
                transaccion.Commit();
            }
        }

        /// <summary>
        /// Mutates the DTO: the name is trimmed and a blank internal code becomes null, which also
        /// exempts it from the uniqueness check.
        /// </summary>
        private static void ValidarArticulo(ArticuloDTO articulo)
        {
            if (articulo == null || string.IsNullOrWhiteSpace(articulo.nombreArticulo))
                throw new Exception("El nombre del artículo es obligatorio");
            articulo.nombreArticulo = articulo.nombreArticulo.Trim();
            articulo.codigoInterno = string.IsNullOrWhiteSpace(articulo.codigoInterno) ? null : articulo.codigoInterno.Trim();
        }

        private static void ValidarCodigoRepetido(IDbConnection conexion, ArticuloDTO articulo)
        {
            // Deleted articles do not hold their codes, and id <> @id lets an article being
            // updated keep its own code; on create, the DTO's id as sent is used.
            if (articulo.codigoInterno != null && conexion.ExecuteScalar<long>(
                "SELECT COUNT(*) FROM Articulos WHERE codigoInterno = @codigoInterno AND eliminado = 0 AND id <> @id", articulo) > 0)
                throw new Exception("Ya existe un artículo con el código interno " + articulo.codigoInterno);
        }
    }
}
