/*
 * Manages delivery routes and the clients on them: create, update and deactivate routes, set which
 * weekdays each client is visited and its place in that day's visit order, and plan clients onto a
 * route for a date. Routes are never deleted; reads that list or look up by code skip routes with
 * activo = 0, but lookup by id does not. Each method opens its own connection. Changes that touch
 * several rows (hoja de ruta order, bulk day changes, planning) run in one transaction, so a
 * thrown exception leaves all of that call's rows untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Repartos : IRepository_Repartos
    {
        // A route without device or vehicle reads 0, as the DTO's ints hold them.
        private const string SELECT_REPARTO = "SELECT id, repartidor_id, nombreReparto, codigoReparto, IFNULL(movil_id, 0) AS movil_id, " +
            "IFNULL(vehiculoPredeterminado_id, 0) AS vehiculoPredeterminado_id, factorVentas FROM Repartos";

        /// <summary>
        /// ValidarReparto trims the name and code and rejects a code already used by another active
        /// route. A device or vehicle id of 0 is stored as NULL through NULLIF, and the new route
        /// starts active. The DTO is returned with the id cast from SQLite's 64-bit rowid to int.
        /// </summary>
        public RepartoDTO Create_Reparto(RepartoDTO reparto)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // On create reparto.id is still 0, so the uniqueness check's "id <> @id" excludes
                // no existing route.
                ValidarReparto(conexion, reparto);
                reparto.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Repartos (nombreReparto, codigoReparto, repartidor_id, movil_id, vehiculoPredeterminado_id, factorVentas, activo) " +
                    "VALUES (@nombreReparto, @codigoReparto, @repartidor_id, NULLIF(@movil_id, 0), NULLIF(@vehiculoPredeterminado_id, 0), @factorVentas, 1); SELECT last_insert_rowid();",
                    reparto);
            }
            return reparto;
        }

        /// <summary>
        /// Only an active route matches, so deactivating one twice throws on the second call as if
        /// it did not exist.
        /// </summary>
        public void Delete_Reparto(int reparto_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Clients, route sheets and voucher ranges keep the route's id, so it is deactivated rather than deleted.
                if (conexion.Execute("UPDATE Repartos SET activo = 0 WHERE id = @reparto_id AND activo = 1", new { reparto_id }) == 0)
                    throw new Exception("No existe el reparto " + reparto_id);
            }
        }

        /// <summary>
        /// Saves each client's place in the visit order of its day (orden 0: not placed on the route yet).
        /// </summary>
        public void GuardarCambiosHojaDeRuta(List<VIEW_ClientesXRepartos_DTO> clientes)
        {
            // All updates share one transaction, so a single client without a visit row for that
            // day aborts the whole list and no order is saved.
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                foreach (var cliente in clientes)
                {
                    // Dapper binds @orden, @cliente_id and @dia_ids from the DTO's properties of
                    // those names.
                    if (conexion.Execute("UPDATE DiasDeVisitasXCliente SET orden = @orden WHERE cliente_id = @cliente_id AND dia_ids = @dia_ids",
                        cliente, transaccion) == 0)
                        throw new Exception("El cliente " + cliente.cliente_id + " no tiene visita el día " + cliente.dia_ids);
                }
                transaccion.Commit();
            }
        }

        /// <summary>
        /// Puts the clients on the route with exactly the days given. A day goes last in the route's order of that day,
        /// unless mantenerOrden and the client already had that day: then it keeps its place number.
        /// </summary>
        public void ModificacionMasivaRepartoDias(List<int> clientes, int reparto_id, List<int> dias_reparto, bool mantenerOrden)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The route is checked inside the transaction, so an inactive or unknown route
                // throws before any client is changed.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Repartos WHERE id = @reparto_id AND activo = 1", new { reparto_id }, transaccion) == 0)
                    throw new Exception("No existe el reparto " + reparto_id);
                foreach (var cliente_id in clientes)
                {
                    // The client's previous day/order pairs are read before the DELETE below wipes
                    // them; mantenerOrden can only reuse them from here.
                    var anteriores = conexion.Query<VIEW_ClientesXRepartos_DTO>(
                        "SELECT dia_ids, orden FROM DiasDeVisitasXCliente WHERE cliente_id = @cliente_id", new { cliente_id }, transaccion)
                        .ToDictionary(x => x.dia_ids, x => x.orden);
                    // Moves the client to the route; an unknown or deleted client throws and the
                    // whole batch rolls back.
                    if (conexion.Execute("UPDATE Clientes SET reparto_id = @reparto_id WHERE id = @cliente_id AND eliminado = 0",
                        new { reparto_id, cliente_id }, transaccion) == 0)
                        throw new Exception("No existe el cliente " + cliente_id);
                    // Every visit day of the client is removed, so days missing from dias_reparto
                    // stop being visited, even on the route the client came from.
                    conexion.Execute("DELETE FROM DiasDeVisitasXCliente WHERE cliente_id = @cliente_id", new { cliente_id }, transaccion);
                    // Distinct keeps a repeated day from inserting the same client and day twice.
                    // An empty dias_reparto leaves the client on the route with no visit days.
                    foreach (var dia_ids in dias_reparto.Distinct())
                    {
                        decimal orden;
                        // The next number is the highest order on that day among the route's live
                        // clients, plus 1 (1 when none). Example: on day 3 the route's highest
                        // order is 12, so the client gets 13; the next client in the list then
                        // sees 13 and gets 14, because earlier inserts of this transaction are
                        // counted. With mantenerOrden and a previous order of 5 on day 3, the
                        // client keeps 5.
                        if (!mantenerOrden || !anteriores.TryGetValue(dia_ids, out orden))
                            orden = conexion.ExecuteScalar<decimal>(
                                "SELECT IFNULL(MAX(v.orden), 0) + 1 FROM DiasDeVisitasXCliente v JOIN Clientes c ON c.id = v.cliente_id " +
                                "WHERE v.dia_ids = @dia_ids AND c.reparto_id = @reparto_id AND c.eliminado = 0", new { dia_ids, reparto_id }, transaccion);
                        conexion.Execute("INSERT INTO DiasDeVisitasXCliente (cliente_id, dia_ids, orden) VALUES (@cliente_id, @dia_ids, @orden)",
                            new { cliente_id, dia_ids, orden }, transaccion);
                    }
                }
                transaccion.Commit();
            }
        }

        /// <summary>
        /// The clients of the route that are visited on the day, in visit order; those not placed yet (orden 0) last.
        /// </summary>
        public List<VIEW_ClientesXRepartos_DTO> ObtenerClientesDeReparto(int reparto_id, int dia_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // "orden = 0" is false (0) for placed clients and true (1) for unplaced ones, so
                // it sorts placed clients first; then by order, then by name.
                return conexion.Query<VIEW_ClientesXRepartos_DTO>(
                    "SELECT * FROM VIEW_ClientesXRepartos WHERE reparto_id = @reparto_id AND dia_ids = @dia_id ORDER BY orden = 0, orden, nombreCliente",
                    new { reparto_id, dia_id }).ToList();
            }
        }

        public List<VIEW_ClientesPlanificados_DTO> ObtenerClientesPlanificadosPorFechaReparto(int? repartoId, DateTime fecha, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // date() on both sides compares only the day, and fecha.Date drops the time on the
                // .NET side as well. A null repartoId lists every route's planned clients, sorted
                // by route then client.
                return conexion.Query<VIEW_ClientesPlanificados_DTO>(
                    "SELECT * FROM VIEW_ClientesPlanificados WHERE date(fechaReparto) = date(@fecha) AND (@repartoId IS NULL OR reparto_id = @repartoId) " +
                    "ORDER BY nombreReparto, nombreCliente",
                    new { repartoId, fecha = fecha.Date }).ToList();
            }
        }

        public RepartoDTO ObtenerReparto(string codigoDeReparto)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Only an active route with that code is returned; no match gives null.
                return conexion.QueryFirstOrDefault<RepartoDTO>(SELECT_REPARTO + " WHERE codigoReparto = @codigoDeReparto AND activo = 1", new { codigoDeReparto });
            }
        }

        public RepartoDTO ObtenerReparto(int reparto_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // No activo filter here, so a deactivated route is still found by its id.
                return conexion.QueryFirstOrDefault<RepartoDTO>(SELECT_REPARTO + " WHERE id = @reparto_id", new { reparto_id });
            }
        }

        public List<RepartoDTO> ObtenerRepartos()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Active routes only, sorted by name.
                return conexion.Query<RepartoDTO>(SELECT_REPARTO + " WHERE activo = 1 ORDER BY nombreReparto").ToList();
            }
        }

        public List<VIEW_Repartos_DTO> ObtenerRepartosDetalles()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // All rows of the view, with no active filter applied here.
                return conexion.Query<VIEW_Repartos_DTO>("SELECT * FROM VIEW_Repartos ORDER BY nombreReparto").ToList();
            }
        }

        public List<VIEW_ClientesXRepartos_DTO> ObtenerVisitasDeClientes(int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // One row per visit day of the client, in day order.
                return conexion.Query<VIEW_ClientesXRepartos_DTO>(
                    "SELECT * FROM VIEW_ClientesXRepartos WHERE cliente_id = @cliente_id ORDER BY dia_ids", new { cliente_id }).ToList();
            }
        }

        /// <summary>
        /// Plans the clients onto the route for the date; a client already planned there is left as it is. The route
        /// sheet of that date takes them in when it is generated.
        /// </summary>
        public void PlanificarClientes(List<int> idsClientes, DateTime fecha, int repartoId, int motivoId, string comentarios, CurrentSession_DTO currentSession)
        {
            // Checked before opening a connection, so an empty or null list writes nothing.
            if (idsClientes == null || idsClientes.Count == 0)
                throw new Exception("Debe elegir al menos un cliente");
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The route must be active; otherwise nothing is planned.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Repartos WHERE id = @repartoId AND activo = 1", new { repartoId }, transaccion) == 0)
                    throw new Exception("No existe el reparto " + repartoId);
                foreach (var cliente_id in idsClientes)
                {
                    // An unknown or deleted client aborts the whole call, including the clients
                    // already inserted in this loop.
                    if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Clientes WHERE id = @cliente_id AND eliminado = 0", new { cliente_id }, transaccion) == 0)
                        throw new Exception("No existe el cliente " + cliente_id);
                    // INSERT … SELECT … WHERE NOT EXISTS inserts only when the client has no plan
                    // for this route on that day, so repeating a call, or listing a client twice,
                    // adds a single row. The time of fecha is dropped and the session's user is
                    // stored as the one who planned it.
                    conexion.Execute(
                        "INSERT INTO ClientesPlanificados (cliente_id, reparto_id, fechaReparto, motivoDePlanificacion_ids, comentarios, usuarioReplanifica_id) " +
                        "SELECT @cliente_id, @repartoId, @fecha, @motivoId, @comentarios, @usuario_id WHERE NOT EXISTS (SELECT 1 FROM ClientesPlanificados " +
                        "WHERE cliente_id = @cliente_id AND reparto_id = @repartoId AND date(fechaReparto) = date(@fecha))",
                        new { cliente_id, repartoId, fecha = fecha.Date, motivoId, comentarios, usuario_id = currentSession.User.usuario_id }, transaccion);
                }
                transaccion.Commit();
            }
        }

        public void Update_Reparto(RepartoDTO reparto)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Same validation as on create; here "id <> @id" lets a route keep its own code.
                ValidarReparto(conexion, reparto);
                // A deactivated route matches no row and throws as if it did not exist. A device
                // or vehicle of 0 is stored as NULL.
                if (conexion.Execute(
                    "UPDATE Repartos SET nombreReparto = @nombreReparto, codigoReparto = @codigoReparto, repartidor_id = @repartidor_id, movil_id = NULLIF(@movil_id, 0), " +
                    "vehiculoPredeterminado_id = NULLIF(@vehiculoPredeterminado_id, 0), factorVentas = @factorVentas WHERE id = @id AND activo = 1",
                    reparto) == 0)
                    throw new Exception("No existe el reparto " + reparto.id);
            }
        }

        /// <summary>
        /// The device downloads its route's data by the route's code, so the code is unique among active routes.
        /// </summary>
        private static void ValidarReparto(System.Data.IDbConnection conexion, RepartoDTO reparto)
        {
            // A null DTO, a blank name or a blank code fail here, before any query.
            if (reparto == null || string.IsNullOrWhiteSpace(reparto.nombreReparto) || string.IsNullOrWhiteSpace(reparto.codigoReparto))
                throw new Exception("El nombre y el código del reparto son obligatorios");
            if (reparto.repartidor_id == 0)
                throw new Exception("El repartidor es obligatorio");
            // The trimmed values are written back into the caller's DTO, so they are also what the
            // INSERT or UPDATE stores.
            reparto.nombreReparto = reparto.nombreReparto.Trim();
            reparto.codigoReparto = reparto.codigoReparto.Trim();
            // The code is checked after trimming, so " A1 " and "A1" count as the same code. Only
            // active routes are compared, so a deactivated route's code can be used again.
            if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Repartos WHERE codigoReparto = @codigoReparto AND id <> @id AND activo = 1", reparto) > 0)
                throw new Exception("Ya existe un reparto con el código " + reparto.codigoReparto);
        }
    }
}
