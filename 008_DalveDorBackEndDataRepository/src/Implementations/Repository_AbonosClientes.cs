/*
 * Keeps client subscriptions, the articles each includes, the dispensers assigned to them, and the
 * consumption of their allowances by sales. Every method opens its own connection. Subscriptions
 * are only marked eliminado, while their articles are deleted outright. What a client has left is
 * read from the view VIEW_ArticulosXAbonos_Disponibles, filtered by its vigenciaDesde and
 * vigenciaHasta. ImputarArticulosDisponiblesAVentas uses the same view to move covered units of a
 * day's sales onto free items in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_AbonosClientes : IRepository_AbonosClientes
    {
        /// <summary>
        /// Shared by the insert below, whose VALUES list must follow the same order. id and
        /// eliminado are not set by the insert.
        /// </summary>
        private const string COLUMNAS_ABONO = "cliente_id, leyendaFactura, fechaVigencia, precio, cantidadAbonos, bloqueado, fechaVigenciaHasta, ivaNoExcentos, ivaExcentos";

        public AbonosClienteDTO GuardarNuevoAbono(AbonosClienteDTO abono)
        {
            ValidarAbono(abono);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Both statements run on one connection, so SQLite's last_insert_rowid returns
                // this row's id. That id is written into the DTO that is returned.
                abono.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO AbonosClientes (" + COLUMNAS_ABONO + ") VALUES (@cliente_id, @leyendaFactura, @fechaVigencia, @precio, " +
                    "@cantidadAbonos, @bloqueado, @fechaVigenciaHasta, @ivaNoExcentos, @ivaExcentos); SELECT last_insert_rowid();", abono);
            }
            return abono;
        }

        public void ModificarAbono(AbonosClienteDTO abono)
        {
            ValidarAbono(abono);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Zero affected rows means the id is absent or marked deleted. cliente_id is not
                // in the SET list, so a subscription cannot be moved to another client here.
                if (conexion.Execute(
                    "UPDATE AbonosClientes SET leyendaFactura = @leyendaFactura, fechaVigencia = @fechaVigencia, precio = @precio, cantidadAbonos = @cantidadAbonos, " +
                    "bloqueado = @bloqueado, fechaVigenciaHasta = @fechaVigenciaHasta, ivaNoExcentos = @ivaNoExcentos, ivaExcentos = @ivaExcentos " +
                    "WHERE id = @id AND eliminado = 0", abono) == 0)
                    throw new Exception("No existe el abono " + abono.id);
            }
        }

        public AbonosClienteDTO ObtenerAbono(long abono_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // There is no eliminado filter, so a subscription marked deleted is still found.
                // AgregarArticulo and AsignarDispenser use this call only as an existence check.
                var abono = conexion.QueryFirstOrDefault<AbonosClienteDTO>("SELECT * FROM AbonosClientes WHERE id = @abono_id", new { abono_id });
                if (abono == null)
                    throw new Exception("No existe el abono " + abono_id);
                return abono;
            }
        }

        public void EliminarAbono(long abono_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Sales and allowances keep the subscription's id, so it is marked, not deleted; its dispensers are freed
                if (conexion.Execute("UPDATE AbonosClientes SET eliminado = 1 WHERE id = @abono_id AND eliminado = 0", new { abono_id }, transaccion) == 0)
                    throw new Exception("No existe el abono " + abono_id);
                // Runs in the same transaction as the mark. If either statement throws, Commit is
                // not reached and disposing the transaction discards both.
                conexion.Execute("UPDATE Dispensers SET abono_id = NULL WHERE abono_id = @abono_id", new { abono_id }, transaccion);
                transaccion.Commit();
            }
        }

        public ArticulosXAbonoDTO AgregarArticulo(ArticulosXAbonoDTO articuloAbono)
        {
            ValidarArticulo(articuloAbono);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Throws for an unknown subscription before the insert. It opens a second
                // connection of its own.
                ObtenerAbono(articuloAbono.abono_id);
                articuloAbono.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO ArticulosXAbono (articulo_id, abono_id, cantidad, precioExcendente) VALUES (@articulo_id, @abono_id, @cantidad, @precioExcendente); " +
                    "SELECT last_insert_rowid();", articuloAbono);
            }
            return articuloAbono;
        }

        public void QuitarArticulo(long articuloAbono_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Articles are deleted outright, unlike subscriptions, which are only marked.
                if (conexion.Execute("DELETE FROM ArticulosXAbono WHERE id = @articuloAbono_id", new { articuloAbono_id }) == 0)
                    throw new Exception("No existe el artículo de abono " + articuloAbono_id);
            }
        }

        public void ModificarArticulo(ArticulosXAbonoDTO articuloAbono)
        {
            ValidarArticulo(articuloAbono);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // abono_id is not updated, so an article stays on its subscription.
                if (conexion.Execute("UPDATE ArticulosXAbono SET articulo_id = @articulo_id, cantidad = @cantidad, precioExcendente = @precioExcendente WHERE id = @id",
                    articuloAbono) == 0)
                    throw new Exception("No existe el artículo de abono " + articuloAbono.id);
            }
        }

        public List<AbonosClienteDTO> ObtenerAbonosDeCliente(int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var abonos = conexion.Query<AbonosClienteDTO>("SELECT * FROM AbonosClientes WHERE cliente_id = @cliente_id AND eliminado = 0 ORDER BY id",
                    new { cliente_id }).ToList();
                // One more query and connection per subscription, to attach its articles from the
                // view.
                foreach (var abono in abonos)
                    abono.Articulos = ObtenerArticulosDeAbono(abono.id);
                return abonos;
            }
        }

        public ArticulosXAbonoDTO ObtenerArticuloDeAbono(long articulo_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Returns null for an unknown id, whereas ObtenerAbono throws.
                return conexion.QueryFirstOrDefault<ArticulosXAbonoDTO>("SELECT * FROM ArticulosXAbono WHERE id = @articulo_id", new { articulo_id });
            }
        }

        public List<VIEW_ArticulosXAbonoDTO> ObtenerArticulosDeAbono(long abono_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_ArticulosXAbonoDTO>("SELECT * FROM VIEW_ArticulosXAbono WHERE abono_id = @abono_id ORDER BY id", new { abono_id }).ToList();
            }
        }

        public List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDeAbonosActivos(int cliente_id)
        {
            return ObtenerArticulosDeAbonosActivos(cliente_id, DateTime.Today);
        }

        // The allowances in force on the date
        public List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDeAbonosActivos(int cliente_id, DateTime fechaVenta)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // SQLite's date() drops the time part and both bounds are inclusive. So an
                // allowance running from day 1 to day 31 of a month still covers a sale at 18:00
                // on day 31.
                return conexion.Query<VIEW_ArticulosXAbonos_Disponibles_DTO>(
                    "SELECT * FROM VIEW_ArticulosXAbonos_Disponibles WHERE cliente_id = @cliente_id AND date(vigenciaDesde) <= date(@fecha) " +
                    "AND date(vigenciaHasta) >= date(@fecha) ORDER BY vigenciaDesde, id", new { cliente_id, fecha = fechaVenta }).ToList();
            }
        }

        // The client's allowances in force today or later, each with what is left of it
        public List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDeAbonos(int cliente_id, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_ArticulosXAbonos_Disponibles_DTO>(
                    "SELECT * FROM VIEW_ArticulosXAbonos_Disponibles WHERE cliente_id = @cliente_id AND date(vigenciaHasta) >= date(@fecha) ORDER BY vigenciaDesde, id",
                    new { cliente_id, fecha = DateTime.Today }).ToList();
            }
        }

        // What is left on the date, one row per article
        public List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerDisponiblesAcumuladosPorArticulos(int cliente_id, DateTime fecha)
        {
            // Rows come in vigenciaDesde, id order, so id, the names and precioExcendente are
            // taken from the article's earliest allowance. The quantities are summed, and a null
            // disponibles counts as 0. Example: two rows of one article with 3 and 5 left become
            // one row with 8, spanning the earliest start and the latest end.
            return ObtenerArticulosDeAbonosActivos(cliente_id, fecha)
                .GroupBy(d => d.articulo_id)
                .Select(g => new VIEW_ArticulosXAbonos_Disponibles_DTO
                {
                    id = g.First().id, articulo_id = g.Key, cliente_id = cliente_id, nombreArticulo = g.First().nombreArticulo,
                    vigenciaDesde = g.Min(d => d.vigenciaDesde), vigenciaHasta = g.Max(d => d.vigenciaHasta), cantidad = g.Sum(d => d.cantidad),
                    cantidadConsumida = g.Sum(d => d.cantidadConsumida), disponibles = g.Sum(d => d.disponibles ?? 0), articuloListaId = g.Key,
                    codigoInternoArtLista = g.First().codigoInternoArtLista, nombreArticuloLista = g.First().nombreArticuloLista,
                    precioExcendente = g.First().precioExcendente
                }).ToList();
        }

        // The client's sales of that day consume its allowances: the units of a plain article that an allowance in force
        // covers become an item of type ArticuloDisponible at no charge, and the sale's amount and the client's account drop by what they cost
        public void ImputarArticulosDisponiblesAVentas(int cliente_id, DateTime fecha, CurrentSession_DTO currentSession)
        {
            // All updates share one transaction, so if any statement throws, nothing of the run is
            // kept.
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Takes only plain-article items (ArticuloLista) of non-deleted sales of that day.
                // The free items inserted below are of type ArticuloDisponible, so a second run
                // does not pick them up again.
                var items = conexion.Query<ArticulosXVentasEntrega_DTO>(
                    "SELECT i.* FROM ArticulosXVentasEntregas i JOIN VentasEntregas v ON v.id = i.ventaEntrega_id WHERE v.cliente_id = @cliente_id " +
                    "AND v.eliminada = 0 AND date(v.fechaVenta) = date(@fecha) AND i.tipoItem_id = @tipo ORDER BY i.id",
                    new { cliente_id, fecha, tipo = (int)TiposDeArticuloVendido.ArticuloLista }, transaccion).ToList();
                foreach (var item in items)
                {
                    var pendientes = item.cantidad;
                    // Queried per item inside the transaction, after the updates made for earlier
                    // items. The allowance ending soonest comes first, so it is used up before
                    // later ones.
                    var disponibles = conexion.Query<VIEW_ArticulosXAbonos_Disponibles_DTO>(
                        "SELECT * FROM VIEW_ArticulosXAbonos_Disponibles WHERE cliente_id = @cliente_id AND articulo_id = @articulo_id AND disponibles > 0 " +
                        "AND date(vigenciaDesde) <= date(@fecha) AND date(vigenciaHasta) >= date(@fecha) ORDER BY vigenciaHasta, id",
                        new { cliente_id, item.articulo_id, fecha }, transaccion).ToList();
                    foreach (var disponible in disponibles)
                    {
                        // disponibles is non-null here because the query keeps only rows with more
                        // than zero. Example: an item of 5 units against allowances with 3 and 4
                        // left consumes 3, then 2, leaving 0 pending.
                        var consumidos = Math.Min(pendientes, disponible.disponibles.Value);
                        // Once nothing is pending, further allowances are left untouched.
                        if (consumidos == 0)
                            break;
                        conexion.Execute("UPDATE ArticulosXAbonos_Disponibles SET cantidadConsumida = cantidadConsumida + @consumidos WHERE id = @id",
                            new { consumidos, disponible.id }, transaccion);
                        // The covered units become a zero-priced line on the same sale, with the
                        // item's factorIVA, linked to the subscription and its article.
                        conexion.Execute(
                            "INSERT INTO ArticulosXVentasEntregas (ventaEntrega_id, tipoItem_id, articuloAbono_id, articulo_id, precioUnitario, cantidad, factorIVA, abono_id) " +
                            "VALUES (@ventaEntrega_id, @tipo, @articuloAbono_id, @articulo_id, 0, @consumidos, @factorIVA, @abono_id)",
                            new { item.ventaEntrega_id, tipo = (int)TiposDeArticuloVendido.ArticuloDisponible, disponible.articuloAbono_id, item.articulo_id,
                                  consumidos, item.factorIVA, disponible.abono_id }, transaccion);
                        // What the covered units would have cost at the item's price, taken off
                        // the sale's amount once per allowance used. Example: 3 units at 150 make
                        // 450.
                        var monto = consumidos * item.precioUnitario;
                        conexion.Execute("UPDATE VentasEntregas SET montoVentaEntrega = montoVentaEntrega - @monto WHERE id = @ventaEntrega_id",
                            new { monto, item.ventaEntrega_id }, transaccion);
                        // A zero-priced item moves no money, so no movement is recorded for it.
                        // Otherwise the amount is recorded for the client as an AjusteCredito, on
                        // the same connection and transaction.
                        if (monto != 0)
                            Repository_Transacciones.RegistrarMovimientoConsumos(conexion, transaccion, cliente_id, "Artículos de abono consumidos en la venta/entrega " + item.ventaEntrega_id,
                                TiposMovimientosConsumos.AjusteCredito, DateTime.Now, 0, monto, item.ventaEntrega_id, null);
                        pendientes -= consumidos;
                    }
                    // A fully covered item is deleted. One partly covered keeps only the uncovered
                    // units: 5 units with 3 covered leave 2, beside a free line of 3. An item with
                    // no allowance is left unchanged.
                    if (pendientes == 0)
                        conexion.Execute("DELETE FROM ArticulosXVentasEntregas WHERE id = @id", new { item.id }, transaccion);
                    else if (pendientes != item.cantidad)
                        conexion.Execute("UPDATE ArticulosXVentasEntregas SET cantidad = @pendientes WHERE id = @id", new { pendientes, item.id }, transaccion);
                }
                transaccion.Commit();
            }
        }

        public void AsignarDispenser(long abono_id, int dispenser_id, int clienteLocacion_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                ObtenerAbono(abono_id);
                // The dispenser must not be marked deleted. The UPDATE does not look at the
                // dispenser's current abono_id, so one already on another subscription is moved to
                // this one, together with its location.
                if (conexion.Execute("UPDATE Dispensers SET abono_id = @abono_id, clienteLocacion_id = @clienteLocacion_id WHERE id = @dispenser_id AND eliminado = 0",
                    new { abono_id, dispenser_id, clienteLocacion_id }) == 0)
                    throw new Exception("No existe el dispenser " + dispenser_id);
            }
        }

        public void AsignarDispensers(long abono_id, List<int> idsDispensers, int cliente_id, CurrentSession_DTO currentSession)
        {
            // A null list assigns nothing. Each dispenser is assigned on its own connection, so a
            // failure partway leaves the earlier ones assigned.
            foreach (var dispenser_id in idsDispensers ?? new List<int>())
                AsignarDispenser(abono_id, dispenser_id, cliente_id);
        }

        public void DesasignarDispenser(int dispenser_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Throws both for an unknown dispenser and for one that has no subscription.
                if (conexion.Execute("UPDATE Dispensers SET abono_id = NULL WHERE id = @dispenser_id AND abono_id IS NOT NULL", new { dispenser_id }) == 0)
                    throw new Exception("El dispenser " + dispenser_id + " no está asignado a un abono");
            }
        }

        private static void ValidarAbono(AbonosClienteDTO abono)
        {
            if (abono == null || string.IsNullOrWhiteSpace(abono.leyendaFactura))
                throw new Exception("La leyenda de factura del abono es obligatoria");
            // An unset date, left as DateTime.MinValue, is refused.
            if (abono.fechaVigencia == DateTime.MinValue)
                throw new Exception("La fecha de vigencia del abono es obligatoria");
            // A count of zero or less is not refused; it is changed to 1 on the caller's DTO
            // before saving.
            if (abono.cantidadAbonos <= 0)
                abono.cantidadAbonos = 1;
        }

        private static void ValidarArticulo(ArticulosXAbonoDTO articuloAbono)
        {
            // An articulo_id of 0 counts as no article chosen.
            if (articuloAbono == null || articuloAbono.articulo_id == 0)
                throw new Exception("Debe seleccionar un artículo");
            if (articuloAbono.cantidad <= 0)
                throw new Exception("La cantidad debe ser mayor a cero");
        }
    }
}
