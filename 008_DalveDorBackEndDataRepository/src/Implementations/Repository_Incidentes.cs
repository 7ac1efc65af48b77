/*
 * Stores and changes incidents in the Incidentes table through Dapper, and its reads and by-id
 * changes skip soft-deleted rows (eliminado = 1). Creating an incident can also register a linked
 * order, service order and coordinates request inside one transaction. Planning an order moves its
 * client between route sheets, or onto a route's planned clients, partly after that transaction
 * commits. The private helpers Obtener, Validar and ValidarCliente give every method the same
 * not-found and required-field errors. They take the caller's connection and transaction, so their
 * reads join its work.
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
    /// Each public method opens its own connection with BaseDeDatos.AbrirConexion and disposes it
    /// with a using block. Create_Incidente alone can instead work on a caller's transaction and
    /// that transaction's connection, and then leaves both open.
    /// </summary>
    public class Repository_Incidentes : IRepository_Incidentes
    {
        /// <summary>
        /// Saves a new incident, open unless a state is given. An order incident makes its order (billed to the parent client when
        /// there is one), a technical-service one opens its service order and a coordinates-taking one its request, all in the
        /// same transaction.
        /// </summary>
        public Incidentes_DTO Create_Incidente(Incidentes_DTO incidente, ServicioTecnico_DTO servicioTecnico, Pedido_DTO pedido, CurrentSession_DTO currentSession, SolicitudesDeTomaDeCoordenada_DTO solicitudCoordenadas = null, IDbTransaction transaction = null)
        {
            // Runs before any connection is opened, so a missing title or type fails without
            // touching the database.
            Validar(incidente);
            // A state of 0 means none was chosen. Any other state is kept, so an incident created
            // pending approval stays so and AprobarIncidente can act on it later.
            if (incidente.estadoIncidente_ids == 0)
                incidente.estadoIncidente_ids = (int)EstadosDeIncidentes.Abierto;
            // Kept here because the order's own planning fields are cleared before it is saved.
            // Both stay null unless the order asks to be put on a route sheet.
            int? repartoPlanificado = null;
            DateTime? fechaPlanificada = null;
            // With a caller's transaction the work joins it, and the caller owns commit and
            // disposal. Otherwise this method opens the connection and transaction and must close
            // both in the finally block.
            var conexion = transaction != null ? transaction.Connection : BaseDeDatos.AbrirConexion();
            var transaccion = transaction ?? conexion.BeginTransaction();
            try
            {
                // Throws when the id names a missing or deleted client. It returns null only when
                // the incident has no client, and then any clientePadre_id passed in is kept as
                // is.
                var cliente = ValidarCliente(conexion, transaccion, incidente.cliente_id);
                if (cliente != null)
                    incidente.clientePadre_id = cliente.clientePadre;
                // An order incident without a Pedido_DTO saves no order here; PlanificarPedido
                // makes one later if the incident is planned.
                if (incidente.tipoIncidente_ids == (int)TiposDeIncidentes.Pedido && pedido != null)
                {
                    if (cliente == null)
                        throw new Exception("El pedido debe ser de un cliente");
                    pedido.clienteAVisitar_id = cliente.id;
                    // The parent is billed and the child visited. Client 17 with parent 5 gives
                    // clienteAVisitar_id 17 and clienteFactura_id 5; a client with no parent is
                    // both.
                    pedido.clienteFactura_id = cliente.clientePadre ?? cliente.id;
                    pedido.usuarioRegistra = currentSession.User.usuario_id;
                    pedido.fechaRecepcion = Misc.DateNow();
                    if (pedido.asignarHojaDeRuta)
                    {
                        if (pedido.fechaPlanificadaAtencion == null || pedido.reparto_id == null)
                            throw new Exception("Si se planifica el pedido debe seleccionar una fecha y un reparto");
                        // Dapper binds @reparto_id from the order's own property, and an inactive
                        // route counts as missing.
                        if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Repartos WHERE id = @reparto_id AND activo = 1", pedido, transaccion) == 0)
                            throw new Exception("No existe el reparto " + pedido.reparto_id);
                        repartoPlanificado = pedido.reparto_id;
                        fechaPlanificada = pedido.fechaPlanificadaAtencion;
                    }
                    // Planned below, as a replanning does it, once the incident is saved
                    pedido.asignarHojaDeRuta = false;
                    pedido.reparto_id = null;
                    pedido.fechaPlanificadaAtencion = null;
                    // The order is saved first so the incident row can hold its id.
                    incidente.pedido_id = Repository_Pedidos.Registrar(conexion, transaccion, pedido).id;
                }
                if (incidente.tipoIncidente_ids == (int)TiposDeIncidentes.ServicioTecnico && servicioTecnico != null)
                {
                    // The service order takes the incident's client, even when that client is
                    // null.
                    servicioTecnico.cliente_id = incidente.cliente_id;
                    // The shared transaction is handed on, so a failure in the later inserts also
                    // undoes the service order.
                    incidente.servicioTecnico_id = new Repository_ServicioTecnico().Create_ServicioTecnico(servicioTecnico, null, transaccion, currentSession).id;
                }
                // NULLIF turns an unselected responsible user or group (0) into NULL. SELECT
                // last_insert_rowid() returns the rowid of this insert on the same connection.
                // That value becomes the incident id the coordinates request needs.
                incidente.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO Incidentes (fechaHoraRegistro, usuarioRegistra, cliente_id, titulo, descripcion, tipoIncidente_ids, severidad_ids, pedido_id, " +
                    "usuarioResponsable_id, fechaCierreEstimado, estadoIncidente_ids, subTipoIncidente_ids, clientePadre_id, servicioTecnico_id, " +
                    "incidenteRelacionado, grupoResponsable_ids) VALUES (@fechaHoraRegistro, @usuarioRegistra, @cliente_id, @titulo, @descripcion, " +
                    "@tipoIncidente_ids, @severidad_ids, @pedido_id, NULLIF(@usuarioResponsable_id, 0), @fechaCierreEstimado, @estadoIncidente_ids, " +
                    "@subTipoIncidente_ids, @clientePadre_id, @servicioTecnico_id, @incidenteRelacionado, NULLIF(@grupoResponsable_ids, 0)); SELECT last_insert_rowid();",
                    incidente, transaccion);
                // Chosen by subtype alone, whatever the type. When the caller gives no request, a
                // blank one is made, so only its client and incident are filled.
                if (incidente.subTipoIncidente_ids == (int)SubTiposDeIncidentes_IncidenteTipo_GestionEnReparto.TomaDeCoordenadas)
                {
                    solicitudCoordenadas = solicitudCoordenadas ?? new SolicitudesDeTomaDeCoordenada_DTO();
                    solicitudCoordenadas.cliente_id = incidente.cliente_id;
                    // The request links back through incidente_id, so it can only be inserted once
                    // the incident has its id.
                    solicitudCoordenadas.id = conexion.ExecuteScalar<long>(
                        "INSERT INTO SolicitudesDeTomaDeCoordenadas (cliente_id, latitud, longitud, incidente_id, fechaSolicitud) " +
                        "VALUES (@cliente_id, @latitud, @longitud, @incidente_id, @fecha); SELECT last_insert_rowid();",
                        new { solicitudCoordenadas.cliente_id, solicitudCoordenadas.latitud, solicitudCoordenadas.longitud, incidente_id = incidente.id, fecha = Misc.DateNow() },
                        transaccion);
                }
                // Only an owned transaction is committed here. If anything above threw, disposing
                // it uncommitted in the finally block rolls all the inserts back.
                if (transaction == null)
                    transaccion.Commit();
            }
            finally
            {
                if (transaction == null)
                {
                    transaccion.Dispose();
                    conexion.Dispose();
                }
            }
            // Planning runs after commit because PlanificarPedido reads the incident on a new
            // connection and writes route sheets outside this transaction. With a caller's
            // transaction it is not called here.
            if (transaction == null && repartoPlanificado.HasValue)
                PlanificarPedido(incidente.id, repartoPlanificado.Value, fechaPlanificada.Value, currentSession);
            return incidente;
        }

        /// <summary>
        /// Saves the incident's own fields (not its registration, type, order or service order); the order's type and comments follow
        /// the form when the incident has one.
        /// </summary>
        public void Update_Incidente(Incidentes_DTO incidente, ServicioTecnico_DTO servicioTecnico, Pedido_DTO pedido)
        {
            // Checked before the connection opens. Obtener below then rejects a missing or deleted
            // incident before anything is written.
            Validar(incidente);
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The stored row, not the form, decides whether an order exists, so a pedido_id
                // sent in the DTO has no effect.
                var actual = Obtener(conexion, transaccion, incidente.id);
                var cliente = ValidarCliente(conexion, transaccion, incidente.cliente_id);
                // Recomputed from the client on every save: changing the client changes the
                // parent, and clearing the client clears it.
                incidente.clientePadre_id = cliente == null ? null : cliente.clientePadre;
                // A state of 0 keeps the current one through IFNULL(NULLIF(...)). A responsible
                // user or group of 0 is stored as NULL, which clears it.
                conexion.Execute(
                    "UPDATE Incidentes SET cliente_id = @cliente_id, clientePadre_id = @clientePadre_id, titulo = @titulo, descripcion = @descripcion, " +
                    "severidad_ids = @severidad_ids, subTipoIncidente_ids = @subTipoIncidente_ids, usuarioResponsable_id = NULLIF(@usuarioResponsable_id, 0), " +
                    "grupoResponsable_ids = NULLIF(@grupoResponsable_ids, 0), fechaCierreEstimado = @fechaCierreEstimado, " +
                    "estadoIncidente_ids = IFNULL(NULLIF(@estadoIncidente_ids, 0), estadoIncidente_ids), incidenteRelacionado = @incidenteRelacionado WHERE id = @id",
                    incidente, transaccion);
                // A type of 0 and null comments leave the order's values unchanged, but an empty
                // string does replace the comments.
                if (actual.pedido_id.HasValue && pedido != null)
                    conexion.Execute("UPDATE Pedidos SET tipoPedido_ids = IFNULL(NULLIF(@tipoPedido_ids, 0), tipoPedido_ids), comentarios = IFNULL(@comentarios, comentarios) WHERE id = @pedido_id",
                        new { pedido.tipoPedido_ids, pedido.comentarios, actual.pedido_id }, transaccion);
                // The incident and order updates commit together or not at all.
                transaccion.Commit();
            }
        }

        public void Delete_Incidente(int itemId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Soft delete: the row stays. Requiring eliminado = 0 makes a second delete affect
                // no rows, so it throws the same not-found error as an unknown id.
                if (conexion.Execute("UPDATE Incidentes SET eliminado = 1 WHERE id = @itemId AND eliminado = 0", new { itemId }) == 0)
                    throw new Exception("No existe el incidente " + itemId);
            }
        }

        public Incidentes_DTO GetIncidentesById(int itemId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Passes no transaction, since this is a single read on a connection of its own.
                return Obtener(conexion, null, itemId);
            }
        }

        public VIEW_Incidente_DTO GetIncidenteViewById(int itemId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Reads the view rather than the table, and a deleted incident is treated as
                // missing.
                var incidente = conexion.QueryFirstOrDefault<VIEW_Incidente_DTO>("SELECT * FROM VIEW_Incidente WHERE id = @itemId AND eliminado = 0", new { itemId });
                if (incidente == null)
                    throw new Exception("No existe el incidente " + itemId);
                return incidente;
            }
        }

        /// <summary>
        /// The incidents registered from fechaDesde to fechaHasta; usuarioId and grupoId are the owner and the owner group.
        /// </summary>
        public List<VIEW_Incidente_DTO> GetAllIncidentes(int? cliente, DateTime fechaDesde, DateTime fechaHasta, int? tipoIncidente, int? estadoIncidente, int? usuarioId, int? grupoId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // date() compares whole days, so both ends are inclusive: a fechaHasta of 00:00 on
                // the 10th still returns an incident registered at 18:00 that day. Each null
                // filter is switched off by its IS NULL test, and results run oldest first.
                return conexion.Query<VIEW_Incidente_DTO>(
                    "SELECT * FROM VIEW_Incidente WHERE eliminado = 0 AND date(fechaHoraRegistro) BETWEEN date(@fechaDesde) AND date(@fechaHasta) " +
                    "AND (@cliente IS NULL OR cliente_id = @cliente) AND (@tipoIncidente IS NULL OR tipoIncidente_ids = @tipoIncidente) " +
                    "AND (@estadoIncidente IS NULL OR estadoIncidente_ids = @estadoIncidente) AND (@usuarioId IS NULL OR usuarioResponsable_id = @usuarioId) " +
                    "AND (@grupoId IS NULL OR grupoResponsable_ids = @grupoId) ORDER BY fechaHoraRegistro",
                    new { cliente, fechaDesde, fechaHasta, tipoIncidente, estadoIncidente, usuarioId, grupoId }).ToList();
            }
        }

        /// <summary>
        /// A closed or cancelled incident takes today as its real close date; any other state clears it.
        /// </summary>
        public void CambiarEstadoIncidente(long incidenteId, int nuevoEstadoId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The new state must be one of the values of satellite table 510. An unknown id
                // throws before the incident is touched.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM ValoresTablasSatelites WHERE tablaSatelites_id = 510 AND valor_ids = @nuevoEstadoId", new { nuevoEstadoId }) == 0)
                    throw new Exception("No existe el estado de incidente " + nuevoEstadoId);
                var cierre = nuevoEstadoId == (int)EstadosDeIncidentes.Cerrado || nuevoEstadoId == (int)EstadosDeIncidentes.Cancelado ? Misc.DateNow() : (DateTime?)null;
                // Zero affected rows means the incident is missing or deleted.
                if (conexion.Execute("UPDATE Incidentes SET estadoIncidente_ids = @nuevoEstadoId, fechaCierreReal = @cierre WHERE id = @incidenteId AND eliminado = 0",
                    new { nuevoEstadoId, cierre, incidenteId }) == 0)
                    throw new Exception("No existe el incidente " + incidenteId);
            }
        }

        /// <summary>
        /// Plans the visit of an order incident on a route and date, making its order when it has none. The route sheet of that
        /// route and date takes the client in when it exists and is open (result 1); otherwise the client is planned onto the route
        /// for that date, for the sheet to take in when generated (result 0).
        /// </summary>
        public int PlanificarPedido(long incidenteId, int nuevoRepartoId, DateTime nuevaFecha, CurrentSession_DTO currentSession)
        {
            Incidentes_DTO incidente;
            long? hojaAnterior;
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Read inside the transaction, so the order created below and the updates work on
                // the same row.
                incidente = Obtener(conexion, transaccion, incidenteId);
                // Only an order incident with a client can be planned, because route sheets take
                // clients.
                if (incidente.tipoIncidente_ids != (int)TiposDeIncidentes.Pedido || !incidente.cliente_id.HasValue)
                    throw new Exception("El incidente " + incidenteId + " no es un pedido de un cliente");
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Repartos WHERE id = @nuevoRepartoId AND activo = 1", new { nuevoRepartoId }, transaccion) == 0)
                    throw new Exception("No existe el reparto " + nuevoRepartoId);
                if (!incidente.pedido_id.HasValue)
                {
                    // Re-reads the client to apply the billing rule of Create_Incidente, so the
                    // parent is billed when there is one. The incident title becomes the new
                    // order's comments.
                    var cliente = ValidarCliente(conexion, transaccion, incidente.cliente_id);
                    incidente.pedido_id = Repository_Pedidos.Registrar(conexion, transaccion, new Pedido_DTO
                    {
                        clienteAVisitar_id = cliente.id, clienteFactura_id = cliente.clientePadre ?? cliente.id, fechaRecepcion = Misc.DateNow(),
                        usuarioRegistra = currentSession.User.usuario_id, comentarios = incidente.titulo
                    }).id;
                }
                // The open sheet it was put on before for this incident lets the client go
                hojaAnterior = conexion.ExecuteScalar<long?>(
                    "SELECT x.hojaDeRuta_id FROM Pedidos p JOIN ClientesXHojasDeRuta x ON x.hojaDeRuta_id = p.hojaDeRuta_id AND x.incidente_id = @id " +
                    "JOIN HojasDeRuta h ON h.id = x.hojaDeRuta_id AND h.cerrada = 0 WHERE p.id = @pedido_id", new { incidente.id, incidente.pedido_id }, transaccion);
                // The order is planned on the new route and date, with the time dropped, and loses
                // its sheet. It is linked to a sheet again below only when an open one takes the
                // client.
                conexion.Execute(
                    "UPDATE Pedidos SET asignarHojaDeRuta = 1, reparto_id = @nuevoRepartoId, fechaPlanificadaAtencion = @fecha, hojaDeRuta_id = NULL WHERE id = @pedido_id",
                    new { nuevoRepartoId, fecha = nuevaFecha.Date, incidente.pedido_id }, transaccion);
                // The replanned date goes to its own column, so the estimated close date set on
                // the form is kept.
                conexion.Execute("UPDATE Incidentes SET pedido_id = @pedido_id, fechaCierreEstimadoReplanificada = @fecha WHERE id = @id",
                    new { incidente.pedido_id, fecha = nuevaFecha.Date, incidente.id }, transaccion);
                // Everything after this commit runs on other connections without a transaction. If
                // a step there throws, the planning saved here stays.
                transaccion.Commit();
            }

            var hoja = new Repository_HojasDeRuta().ObtenerHojaDeRuta(nuevaFecha, nuevoRepartoId);
            // The client leaves the old sheet only when it is moving to a different sheet or to
            // none. Replanning onto the same open sheet keeps it there.
            if (hojaAnterior.HasValue && (hoja == null || hoja.id != hojaAnterior))
                new Repository_HojasDeRuta().EliminarClienteDeHojaDeRuta(incidente.cliente_id.Value, hojaAnterior.Value);
            // A missing or closed sheet cannot take the client now. The client is instead planned
            // onto the route for that date, with the order number as the note, and the order keeps
            // no sheet.
            if (hoja == null || hoja.cerrada)
            {
                new Repository_Repartos().PlanificarClientes(new List<int> { incidente.cliente_id.Value }, nuevaFecha, nuevoRepartoId, 0, "Pedido " + incidente.pedido_id, currentSession);
                return 0;
            }
            // Skips the add when the client is already on the sheet, as when replanning onto the
            // same sheet, so the client is not listed twice.
            if (hoja.Clientes == null || !hoja.Clientes.Any(c => c.cliente_id == incidente.cliente_id))
                new Repository_HojasDeRuta().AgregarClienteAHojaDeRuta(incidente.cliente_id.Value, hoja.id, true, false, null, incidente.id, incidente.titulo);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Links the order to the sheet that now holds its client, replacing the NULL set
                // in the transaction above.
                conexion.Execute("UPDATE Pedidos SET hojaDeRuta_id = @hojaDeRuta_id WHERE id = @pedido_id", new { hojaDeRuta_id = hoja.id, incidente.pedido_id });
            }
            return 1;
        }

        /// <summary>
        /// An incident waiting for approval is opened when approved and cancelled when not.
        /// </summary>
        public void AprobarIncidente(long incidenteId, bool esAprobacion, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Obtener also rejects a deleted incident. The state check here and the update
                // below run without a transaction.
                var incidente = Obtener(conexion, null, incidenteId);
                if (incidente.estadoIncidente_ids != (int)EstadosDeIncidentes.PendienteAprobacion)
                    throw new Exception("El incidente " + incidenteId + " no está pendiente de aprobación");
                // Approval clears the real close date. Rejection stamps it with the current time,
                // as CambiarEstadoIncidente does for a cancelled incident.
                conexion.Execute("UPDATE Incidentes SET estadoIncidente_ids = @estado, fechaCierreReal = @cierre WHERE id = @incidenteId",
                    new
                    {
                        estado = (int)(esAprobacion ? EstadosDeIncidentes.Abierto : EstadosDeIncidentes.Cancelado),
                        cierre = esAprobacion ? (DateTime?)null : Misc.DateNow(), incidenteId
                    });
            }
        }

        public SolicitudesDeTomaDeCoordenada_DTO ObtenerSolicitudDeCoordenadas(long solicitudId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Only these four columns are loaded; the DTO's other fields keep their defaults.
                var solicitud = conexion.QueryFirstOrDefault<SolicitudesDeTomaDeCoordenada_DTO>(
                    "SELECT id, cliente_id, latitud, longitud FROM SolicitudesDeTomaDeCoordenadas WHERE id = @solicitudId", new { solicitudId });
                if (solicitud == null)
                    throw new Exception("No existe la solicitud de coordenadas " + solicitudId);
                return solicitud;
            }
        }

        public void AsignarNuevoResponsable(long incidenteId, int? usuarioId, int? grupoIds, CurrentSession_DTO currentSession)
        {
            // !(x > 0) is true for null, zero and negatives, so at least one of the two must be a
            // positive id.
            if (!(usuarioId > 0) && !(grupoIds > 0))
                throw new Exception("Debe seleccionar un responsable o un grupo de responsables");
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Only the user is checked against its table, and only when one is given; the
                // group is stored unchecked.
                if (usuarioId > 0 && conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Usuarios WHERE id = @usuarioId AND activo = 1", new { usuarioId }) == 0)
                    throw new Exception("No existe el usuario " + usuarioId);
                // Both columns are rewritten. Passing only a group clears any responsible user,
                // and passing only a user clears any group.
                if (conexion.Execute("UPDATE Incidentes SET usuarioResponsable_id = NULLIF(@usuarioId, 0), grupoResponsable_ids = NULLIF(@grupoIds, 0) " +
                    "WHERE id = @incidenteId AND eliminado = 0", new { usuarioId, grupoIds, incidenteId }) == 0)
                    throw new Exception("No existe el incidente " + incidenteId);
            }
        }

        private static Incidentes_DTO Obtener(IDbConnection conexion, IDbTransaction transaccion, long id)
        {
            // Takes the caller's transaction, or null when there is none, so a read made during a
            // transaction sees that transaction's uncommitted writes.
            var incidente = conexion.QueryFirstOrDefault<Incidentes_DTO>("SELECT * FROM Incidentes WHERE id = @id AND eliminado = 0", new { id }, transaccion);
            if (incidente == null)
                throw new Exception("No existe el incidente " + id);
            return incidente;
        }

        private static void Validar(Incidentes_DTO incidente)
        {
            // A null incident also gets the title error, since there is no title to read.
            if (incidente == null || string.IsNullOrWhiteSpace(incidente.titulo))
                throw new Exception("El título del incidente es obligatorio");
            if (incidente.tipoIncidente_ids == 0)
                throw new Exception("Debe seleccionar el tipo de incidente");
        }

        /// <summary>
        /// Null means the incident has no client; a given id must name a client that is not
        /// deleted.
        /// </summary>
        private static Cliente ValidarCliente(IDbConnection conexion, IDbTransaction transaccion, int? cliente_id)
        {
            if (!cliente_id.HasValue)
                return null;
            var cliente = conexion.QueryFirstOrDefault<Cliente>("SELECT id, clientePadre FROM Clientes WHERE id = @cliente_id AND eliminado = 0", new { cliente_id }, transaccion);
            if (cliente == null)
                throw new Exception("No existe el cliente " + cliente_id);
            return cliente;
        }

        /// <summary>
        /// Holds only the two columns the billing rule needs: the client and its parent, which is
        /// null when it has none.
        /// </summary>
        private class Cliente
        {
            public int id { get; set; }
            public int? clientePadre { get; set; }
        }
    }
}
