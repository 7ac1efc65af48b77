/*
 * Keeps the record of containers lent to and returned by clients, and the stock requests that
 * offset loans, using Dapper queries. Every write runs in one transaction and then calls
 * Recalcular for the affected client and article, or for all of them. Recalcular walks the
 * movements oldest first. It fills each loan's cantidadDevuelta and each return's prestamo_id, so
 * both fields always come from the rows that are not deleted. Stock requests move from pending to
 * approved or cancelled only through SolicitudPendiente. Approving a request that is tied to a
 * loan also writes a return, which Recalcular then allocates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    /// <summary>
    /// Each public method opens its own connection from BaseDeDatos and disposes it on exit. A
    /// transaction that is not committed because an exception was thrown is rolled back when it is
    /// disposed.
    /// </summary>
    public class Repository_Envases : IRepository_Envases
    {
        /// <summary>
        /// The movement types as ints, so they can be compared with tipoAccion_ids and passed as
        /// SQL parameters.
        /// </summary>
        private const int PRESTAMO = (int)TiposOperacionesEnvasesMobile.Prestamo;
        private const int DEVOLUCION = (int)TiposOperacionesEnvasesMobile.Devolucion;

        /// <summary>
        /// Recomputes, from the loans and returns recorded, how much of each loan has been given back (oldest loan first) and the
        /// loan each return went to first.
        /// </summary>
        public void ActualizarPrestamos()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Both filters are null, so every client and article is recalculated in a single
                // transaction.
                Recalcular(conexion, transaccion, null, null);
                transaccion.Commit();
            }
        }

        /// <summary>
        /// Allocates returns to loans first-in-first-out within each client and article, then
        /// writes the results. Null filters take in all clients or all articles. Deleted movements
        /// are never read, so their quantities neither owe nor settle anything.
        /// </summary>
        private static void Recalcular(IDbConnection conexion, IDbTransaction transaccion, int? cliente_id, int? articulo_id)
        {
            // The ORDER BY gives the oldest-first order the allocation relies on. GroupBy keeps
            // that order inside each group.
            var movimientos = conexion.Query<PrestamosDevolucione_DTO>(
                "SELECT id, tipoAccion_ids, articulo_id, cantidad, cliente_id FROM PrestamosDevoluciones WHERE eliminado = 0 " +
                "AND (@cliente_id IS NULL OR cliente_id = @cliente_id) AND (@articulo_id IS NULL OR articulo_id = @articulo_id) ORDER BY fechaHora, id",
                new { cliente_id, articulo_id }, transaccion);
            foreach (var grupo in movimientos.GroupBy(m => new { m.cliente_id, m.articulo_id }))
            {
                var prestamos = grupo.Where(m => m.tipoAccion_ids == PRESTAMO).ToList();
                // devueltos[k] collects the units returned against prestamos[k]. It starts at zero
                // because the totals are rebuilt from scratch each time, not added to the stored
                // cantidadDevuelta.
                var devueltos = new int[prestamos.Count];
                // The cursor i is shared by all returns of the group, so each return starts at the
                // first loan still open after the returns before it.
                var i = 0;
                foreach (var devolucion in grupo.Where(m => m.tipoAccion_ids == DEVOLUCION))
                {
                    int? prestamo_id = null;
                    // Example: loans of 5 and 3 and one return of 6. The first pass takes 5, fills
                    // loan 0 and moves i to 1. The second pass takes 1 from loan 1, and resto
                    // reaches 0. Units beyond what all loans owe are left unallocated once i
                    // reaches the count. A return of zero or less never enters the loop.
                    for (var resto = devolucion.cantidad; resto > 0 && i < prestamos.Count; )
                    {
                        var parte = Math.Min(resto, prestamos[i].cantidad - devueltos[i]);
                        // The return is linked to the first loan it touches. A return with no open
                        // loan keeps null. Because this runs for every return of the group, any
                        // prestamo_id written earlier by a caller is replaced.
                        prestamo_id = prestamo_id ?? prestamos[i].id;
                        devueltos[i] += parte;
                        resto -= parte;
                        // A loan of quantity 0 gives a part of 0 and is skipped here. It can still
                        // become the return's prestamo_id.
                        if (devueltos[i] >= prestamos[i].cantidad)
                            i++;
                    }
                    // Each return is updated, including those that end with a null prestamo_id.
                    conexion.Execute("UPDATE PrestamosDevoluciones SET prestamo_id = @prestamo_id WHERE id = @id", new { prestamo_id, devolucion.id }, transaccion);
                }
                // Every loan is written, including those with nothing returned, so a loan whose
                // return was deleted drops back to its real value.
                for (var j = 0; j < prestamos.Count; j++)
                    conexion.Execute("UPDATE PrestamosDevoluciones SET cantidadDevuelta = @devuelta WHERE id = @id", new { devuelta = devueltos[j], prestamos[j].id }, transaccion);
            }
        }

        /// <summary>
        /// Approving a request that offsets a loan gives the loan's containers back: a return of the request's units, recorded
        /// against the loan, which settles it.
        /// </summary>
        public void AprobarSolicitud(long solicitudId, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Throws when the request does not exist or is not pending, before anything is
                // written.
                var solicitud = SolicitudPendiente(conexion, transaccion, solicitudId);
                // A request without a loan is only marked approved, with no container movement.
                if (solicitud.prestamo_id.HasValue)
                {
                    // The amount owed is read from the view before the return is inserted.
                    // Example: owing 4 with a request of 5 throws. Owing 5 with a request of 5
                    // goes ahead.
                    var adeudado = Adeudado(conexion, transaccion, solicitud.cliente_id, solicitud.articulo_id);
                    if (solicitud.cantidad > adeudado)
                        throw new Exception("El cliente adeuda " + adeudado + " envases de ese artículo y la solicitud es de " + solicitud.cantidad);
                    // clienteFactura_id takes the client itself. The comment names the request so
                    // the return can be traced back to it.
                    conexion.Execute(
                        "INSERT INTO PrestamosDevoluciones (tipoAccion_ids, articulo_id, cantidad, cliente_id, hojaDeRuta_id, fechaHora, usuario_id, comentarios, " +
                        "clienteFactura_id, prestamo_id) VALUES (@DEVOLUCION, @articulo_id, @cantidad, @cliente_id, @hojaDeRuta_id, @fecha, @usuario_id, @comentarios, " +
                        "@cliente_id, @prestamo_id)",
                        new
                        {
                            DEVOLUCION, solicitud.articulo_id, solicitud.cantidad, solicitud.cliente_id, solicitud.hojaDeRuta_id, fecha = Misc.DateNow(),
                            usuario_id = session.User.usuario_id, comentarios = "Solicitud de stock " + solicitudId, solicitud.prestamo_id
                        }, transaccion);
                    // Allocates the new return among the oldest open loans. This can point it at a
                    // loan other than the request's prestamo_id.
                    Recalcular(conexion, transaccion, solicitud.cliente_id, solicitud.articulo_id);
                }
                // The approving user is stored only on approval. Cancelling records no user.
                conexion.Execute("UPDATE SolicitudesDeStock SET estadoSolicitud_ids = @estado, usuarioAprueba_id = @usuario_id WHERE id = @solicitudId",
                    new { estado = (int)EstadosDeSolicitudDeStock.Aprobado, usuario_id = session.User.usuario_id, solicitudId }, transaccion);
                transaccion.Commit();
            }
        }

        public List<VIEW_PrestamosDevolucionesEnvases_DTO> BuscarPrestamosDevolucionesEnvases(DateTime desde, DateTime hasta, int? repartoId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The day bounds are half-open. desde becomes midnight of its day, and hasta
                // becomes midnight of the next day, so any time on hasta's day is included
                // whatever the time part passed in.
                return conexion.Query<VIEW_PrestamosDevolucionesEnvases_DTO>(
                    "SELECT * FROM VIEW_PrestamosDevolucionesEnvases WHERE fechaHora >= @desde AND fechaHora < @hasta AND (@repartoId IS NULL OR reparto_id = @repartoId) " +
                    "ORDER BY fechaHora, id", new { desde = desde.Date, hasta = hasta.Date.AddDays(1), repartoId }).ToList();
            }
        }

        public void CancelarSolicitud(long solicitudId, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Used only to check that the request exists and is pending. Its result is
                // discarded.
                SolicitudPendiente(conexion, transaccion, solicitudId);
                conexion.Execute("UPDATE SolicitudesDeStock SET estadoSolicitud_ids = @estado WHERE id = @solicitudId",
                    new { estado = (int)EstadosDeSolicitudDeStock.Cancelado, solicitudId }, transaccion);
                transaccion.Commit();
            }
        }

        /// <summary>
        /// A pending request that the containers lent pass to the client's stock (Alta), against the oldest loan of the article
        /// still owed; the client must owe at least that many.
        /// </summary>
        public void CrearSolicitudDeStockParaCompenzarPrestamo(int articuloId, int clienteId, int cantidad, int motivoId, long? hojaDeRutaId, CurrentSession_DTO session)
        {
            // Checked before a connection is opened, so a zero or negative quantity touches
            // nothing.
            if (cantidad <= 0)
                throw new Exception("La cantidad debe ser mayor a cero");
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Brings cantidadDevuelta up to date first, because the query below picks the
                // oldest loan with cantidad > cantidadDevuelta.
                Recalcular(conexion, transaccion, clienteId, articuloId);
                var adeudado = Adeudado(conexion, transaccion, clienteId, articuloId);
                if (cantidad > adeudado)
                    throw new Exception("El cliente adeuda " + adeudado + " envases de ese artículo");
                // The oldest loan that is not fully returned, by date and then id. This is null
                // when no row matches, and the request is still inserted with a null loan.
                var prestamo_id = conexion.ExecuteScalar<int?>(
                    "SELECT id FROM PrestamosDevoluciones WHERE cliente_id = @clienteId AND articulo_id = @articuloId AND tipoAccion_ids = @PRESTAMO " +
                    "AND eliminado = 0 AND cantidad > cantidadDevuelta ORDER BY fechaHora, id LIMIT 1", new { clienteId, articuloId, PRESTAMO }, transaccion);
                // The request is created pending. Stock and loans change only when
                // AprobarSolicitud runs.
                conexion.Execute(
                    "INSERT INTO SolicitudesDeStock (cliente_id, articulo_id, tipoSolicitud_ids, cantidad, usuario_id, fecha, estadoSolicitud_ids, hojaDeRuta_id, " +
                    "motivoDeSolicitud_ids, prestamo_id) VALUES (@clienteId, @articuloId, @tipo, @cantidad, @usuario_id, @fecha, @estado, @hojaDeRutaId, @motivoId, @prestamo_id)",
                    new
                    {
                        clienteId, articuloId, tipo = (int)TiposDeSolicitudesDeStock.Alta, cantidad, usuario_id = session.User.usuario_id, fecha = Misc.DateNow(),
                        estado = (int)EstadosDeSolicitudDeStock.Pendiente, hojaDeRutaId, motivoId, prestamo_id
                    }, transaccion);
                transaccion.Commit();
            }
        }

        public void EliminarPrestamoDevolucionEnvases(long itemId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Only a movement that is not already deleted can be deleted. Deleting it a second
                // time throws.
                var movimiento = conexion.QueryFirstOrDefault<PrestamosDevolucione_DTO>(
                    "SELECT * FROM PrestamosDevoluciones WHERE id = @itemId AND eliminado = 0", new { itemId }, transaccion);
                if (movimiento == null)
                    throw new Exception("No existe el préstamo o devolución " + itemId);
                // A soft delete. The row stays but is filtered out of Recalcular, so the loans and
                // returns of that client and article are allocated again without it.
                conexion.Execute("UPDATE PrestamosDevoluciones SET eliminado = 1 WHERE id = @itemId", new { itemId }, transaccion);
                Recalcular(conexion, transaccion, movimiento.cliente_id, movimiento.articulo_id);
                transaccion.Commit();
            }
        }

        /// <summary>
        /// The containers a client has: those lent and not given back (stockTemporal) and those of its active loans of
        /// returnable articles (comodatos, stockPermanente).
        /// </summary>
        public List<EnvaseDeCliente_DTO> ObtenerEnvasesDeCliente(int clienteId, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // stockTemporal adds loans and subtracts every other movement type. Loans of 10
                // and returns of 4 give 6. stockPermanente counts active comodatos only for
                // returnable articles and 0 for any other. The outer WHERE keeps the articles
                // where either value is non-zero.
                return conexion.Query<EnvaseDeCliente_DTO>(
                    "SELECT * FROM (SELECT a.id AS articulo_id, a.nombreArticulo, a.codigoInterno, " +
                    "IFNULL((SELECT SUM(CASE p.tipoAccion_ids WHEN @PRESTAMO THEN p.cantidad ELSE -p.cantidad END) FROM PrestamosDevoluciones p " +
                    "WHERE p.cliente_id = @clienteId AND p.articulo_id = a.id AND p.eliminado = 0), 0) AS stockTemporal, " +
                    "CAST(IFNULL((SELECT SUM(x.cantidad) FROM ComodatosXCliente x WHERE x.cliente_id = @clienteId AND x.articulo_id = a.id AND x.activo = 1 " +
                    "AND a.tipoEnvase_ids = @retornable), 0) AS INTEGER) AS stockPermanente FROM Articulos a) " +
                    "WHERE stockTemporal <> 0 OR stockPermanente <> 0 ORDER BY nombreArticulo",
                    new { clienteId, PRESTAMO, retornable = (int)TiposDeEnvases.Retornable }).ToList();
            }
        }

        /// <summary>
        /// The client's active loans (comodatos) of returnable articles.
        /// </summary>
        public List<VIEW_ComodatosXCliente_DTO> ObtenerEnvasesDeComodatos(int clienteId, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_ComodatosXCliente_DTO>(
                    "SELECT v.* FROM VIEW_ComodatosXCliente v JOIN Articulos a ON a.id = v.articulo_id WHERE v.cliente_id = @clienteId AND v.activo = 1 " +
                    "AND a.tipoEnvase_ids = @retornable ORDER BY v.nombreArticulo", new { clienteId, retornable = (int)TiposDeEnvases.Retornable }).ToList();
            }
        }

        public PrestamosDevolucione_DTO ObtenerPrestamoDevolucionEnvases(long devolucionId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The read runs without a transaction and throws for a missing or deleted id.
                var movimiento = conexion.QueryFirstOrDefault<PrestamosDevolucione_DTO>(
                    "SELECT * FROM PrestamosDevoluciones WHERE id = @devolucionId AND eliminado = 0", new { devolucionId });
                if (movimiento == null)
                    throw new Exception("No existe el préstamo o devolución " + devolucionId);
                return movimiento;
            }
        }

        /// <summary>
        /// The client's loans and returns from desde to the end of hasta's day.
        /// </summary>
        public List<VIEW_PrestamosDevolucionesEnvases_DTO> ObtenerPrestamosDevolucionesDeCliente(int cliente_id, DateTime desde, DateTime hasta)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Uses the same half-open day bounds as BuscarPrestamosDevolucionesEnvases.
                return conexion.Query<VIEW_PrestamosDevolucionesEnvases_DTO>(
                    "SELECT * FROM VIEW_PrestamosDevolucionesEnvases WHERE cliente_id = @cliente_id AND fechaHora >= @desde AND fechaHora < @hasta ORDER BY fechaHora, id",
                    new { cliente_id, desde = desde.Date, hasta = hasta.Date.AddDays(1) }).ToList();
            }
        }

        public List<VIEW_PrestamosDevolucionesEnvases_DTO> ObtenerPrestamosDevolucionesXHojaDeRuta(long hojaDeRutaId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_PrestamosDevolucionesEnvases_DTO>(
                    "SELECT * FROM VIEW_PrestamosDevolucionesEnvases WHERE hojaDeRuta_id = @hojaDeRutaId ORDER BY fechaHora, id", new { hojaDeRutaId }).ToList();
            }
        }

        /// <summary>
        /// What the client owes of each article: loans less returns.
        /// </summary>
        public List<VIEW_PrestamosDeEnvasesAcumulado_DTO> ObtenerPrestamosPendienteAcumulados(int clienteId, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Keeps negative balances as well as positive ones, since only zero is filtered
                // out.
                return conexion.Query<VIEW_PrestamosDeEnvasesAcumulado_DTO>(
                    "SELECT * FROM VIEW_PrestamosDeEnvasesAcumulado WHERE cliente_id = @clienteId AND cantidadAdeudada <> 0 ORDER BY nombreArticulo", new { clienteId }).ToList();
            }
        }

        /// <summary>
        /// The client's loans not yet given back in full, oldest first.
        /// </summary>
        public List<VIEW_PrestamosDevolucionesEnvases_DTO> ObtenerPrestamosPendienteDeDevolucion(int clienteId, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Only loans, and only those whose view row still shows units owed.
                return conexion.Query<VIEW_PrestamosDevolucionesEnvases_DTO>(
                    "SELECT * FROM VIEW_PrestamosDevolucionesEnvases WHERE cliente_id = @clienteId AND tipoAccion_ids = @PRESTAMO AND cantidadAdeudada > 0 " +
                    "ORDER BY fechaHora, id", new { clienteId, PRESTAMO }).ToList();
            }
        }

        /// <summary>
        /// The containers the clients of the sheet owe, in the sheet's order.
        /// </summary>
        public List<VIEW_PrestamosDeEnvasesAcumulado_DTO> ObtenerPrestamosPendientesDeHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // A client listed twice on the sheet would appear twice. Within the sheet's order,
                // rows are sorted by article name.
                return conexion.Query<VIEW_PrestamosDeEnvasesAcumulado_DTO>(
                    "SELECT p.* FROM VIEW_PrestamosDeEnvasesAcumulado p JOIN ClientesXHojasDeRuta x ON x.cliente_id = p.cliente_id " +
                    "WHERE x.hojaDeRuta_id = @hojaDeRutaId AND p.cantidadAdeudada > 0 ORDER BY x.orden, p.nombreArticulo", new { hojaDeRutaId }).ToList();
            }
        }

        /// <summary>
        /// Optional filters; hasta takes in its whole day. idVerRelevamiento 1 keeps only survey requests, 2 leaves them out.
        /// </summary>
        public List<VIEW_SolicitudDeStock_DTO> ObtenerSolicitudesDeStock(int? estadoId, int? clienteId, DateTime? desde, DateTime? hasta, int? repartoId, int? tipoSolicitudId, int? idVerRelevamiento)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Each null parameter switches its filter off. idVerRelevamiento values other than
                // 1 or 2 also apply no filter. With 1 the filter keeps rows where esRelevamiento
                // equals 1, and with 2 the comparison yields 0.
                return conexion.Query<VIEW_SolicitudDeStock_DTO>(
                    "SELECT * FROM VIEW_SolicitudDeStock WHERE (@estadoId IS NULL OR estadoSolicitud_ids = @estadoId) AND (@clienteId IS NULL OR cliente_id = @clienteId) " +
                    "AND (@desde IS NULL OR fecha >= @desde) AND (@hasta IS NULL OR fecha < @hasta) AND (@repartoId IS NULL OR reparto_id = @repartoId) " +
                    "AND (@tipoSolicitudId IS NULL OR tipoSolicitud_ids = @tipoSolicitudId) AND (@idVerRelevamiento IS NULL OR @idVerRelevamiento NOT IN (1, 2) " +
                    "OR esRelevamiento = (@idVerRelevamiento = 1)) ORDER BY fecha, id",
                    new { estadoId, clienteId, desde = desde?.Date, hasta = hasta?.Date.AddDays(1), repartoId, tipoSolicitudId, idVerRelevamiento }).ToList();
            }
        }

        public PrestamosDevolucione_DTO RegistrarPrestamoDevolucionEnvases(PrestamosDevolucione_DTO presDevEnvases)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // last_insert_rowid returns the new row's id as a long, which is narrowed to the
                // DTO's int id. All columns bind from the DTO's properties of the same names.
                presDevEnvases.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO PrestamosDevoluciones (tipoAccion_ids, articulo_id, cantidad, cliente_id, hojaDeRuta_id, fechaHora, usuario_id, comentarios, " +
                    "clienteFactura_id, visita_id, liquidada, esPorRelevamiento, prestamo_id, fechaVencimiento) VALUES (@tipoAccion_ids, @articulo_id, @cantidad, " +
                    "@cliente_id, @hojaDeRuta_id, @fechaHora, @usuario_id, @comentarios, @clienteFactura_id, @visita_id, @liquidada, @esPorRelevamiento, " +
                    "@prestamo_id, @fechaVencimiento); SELECT last_insert_rowid();", presDevEnvases, transaccion);
                // For a return, this replaces any prestamo_id the caller set with the one the FIFO
                // allocation gives. The cantidadDevuelta of a loan is updated in the table, not in
                // the returned object.
                Recalcular(conexion, transaccion, presDevEnvases.cliente_id, presDevEnvases.articulo_id);
                transaccion.Commit();
            }
            return presDevEnvases;
        }

        /// <summary>
        /// Shared by approve and cancel, so both refuse a request that is missing or already
        /// approved or cancelled.
        /// </summary>
        private static Solicitud SolicitudPendiente(IDbConnection conexion, IDbTransaction transaccion, long solicitudId)
        {
            var solicitud = conexion.QueryFirstOrDefault<Solicitud>("SELECT * FROM SolicitudesDeStock WHERE id = @solicitudId", new { solicitudId }, transaccion);
            if (solicitud == null)
                throw new Exception("No existe la solicitud de stock " + solicitudId);
            if (solicitud.estadoSolicitud_ids != (int)EstadosDeSolicitudDeStock.Pendiente)
                throw new Exception("La solicitud de stock " + solicitudId + " no está pendiente");
            return solicitud;
        }

        /// <summary>
        /// A client and article with no row in the view owe 0.
        /// </summary>
        private static int Adeudado(IDbConnection conexion, IDbTransaction transaccion, int cliente_id, int articulo_id)
        {
            return conexion.ExecuteScalar<int?>("SELECT cantidadAdeudada FROM VIEW_PrestamosDeEnvasesAcumulado WHERE cliente_id = @cliente_id AND articulo_id = @articulo_id",
                new { cliente_id, articulo_id }, transaccion) ?? 0;
        }

        /// <summary>
        /// Adds prestamo_id to the request view DTO, so SELECT * from SolicitudesDeStock maps the
        /// loan the request offsets.
        /// </summary>
        private class Solicitud : VIEW_SolicitudDeStock_DTO
        {
            public int? prestamo_id { get; set; }
        }
    }
}
