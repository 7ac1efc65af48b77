/*
 * Stores and queries technical service orders and dispenser maintenances with Dapper SQL against
 * tables and views. Public methods either open their own connection through
 * BaseDeDatos.AbrirConexion or run through EnTransaccion, which joins a caller's transaction or
 * opens one that is committed only when the work returns without throwing. Closing an order goes
 * through Cerrar, which moves dispensers with MoverDispenser and records missing sanitizations,
 * and all of these end in RegistrarMantenimiento, which writes the maintenance and its lines,
 * updates the dispenser and charges the client through CargarACuenta. Most order changes first
 * call ObtenerAbierto, so missing, closed or cancelled orders throw before anything is written.
 * Cost transfers are checked by Validar and then charged as one sale whose id is stored on every
 * maintenance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    /// <summary>
    /// Technical service orders and dispenser maintenances. A maintenance records the dispenser's state, condition and
    /// location before and after it; an installation, removal or relocation also changes whose the dispenser is.
    /// </summary>
    public class Repository_ServicioTecnico : IRepository_ServicioTecnico
    {
        // EstadosDeServicioTecnico.Abierto and Planificado: the orders still to be done
        private const string ABIERTOS = "estadoServicioTecnico_ids IN (1, 2)";

        /// <summary>
        /// The read of a live dispenser by id, shared by RegistrarMantenimiento, MoverDispenser,
        /// CambiarEstadoEnTaller and GuardarMedicionesDeDispenser; callers must pass an object with
        /// a property named dispenserId. A deleted dispenser is treated as not found.
        /// </summary>
        private const string SELECT_DISPENSER = "SELECT * FROM VIEW_Dispensers WHERE id = @dispenserId AND eliminado = 0";

        /// <summary>
        /// Dates are compared with date() on both sides, so the range covers whole days: a
        /// maintenance late in the evening of fechaHasta is still included. A tecnicoId of zero or
        /// less becomes null, which turns off the technician filter. The two flags turn off their
        /// filters when false. Results come newest first, ties by id.
        /// </summary>
        public List<VIEW_MantenimientosDispensers_DTO> BuscarMantenimientos(DateTime fechaDesde, DateTime fechaHasta, int? tecnicoId, bool soloPendientes, bool soloConDaniosDelCliente, IDbTransaction transaction, CurrentSession_DTO currentSession)
        {
            // Pending: its cost has not been transferred to a client yet; with damages: the client's damages make it chargeable
            return EnTransaccion(transaction, (c, tx) => c.Query<VIEW_MantenimientosDispensers_DTO>(
                "SELECT * FROM VIEW_MantenimientosDispensers WHERE eliminado = 0 AND date(fechaHora) BETWEEN date(@fechaDesde) AND date(@fechaHasta) " +
                "AND (@tecnicoId IS NULL OR tecnico_id = @tecnicoId) AND (@soloPendientes = 0 OR liquidado = 0) " +
                "AND (@soloConDaniosDelCliente = 0 OR esCobrable = 1) ORDER BY fechaHora DESC, id DESC",
                new { fechaDesde, fechaHasta, tecnicoId = tecnicoId > 0 ? tecnicoId : null, soloPendientes, soloConDaniosDelCliente }, tx).ToList());
        }

        public List<VIEW_ServiciosTecnicos_DTO> BuscarServiciosTecnicos(List<int> sintomasIds, int? repartoId, DateTime? fechaPlanificadoDesde, DateTime? fechaPlanificadoHasta, DateTime fechaCreadoDesde, DateTime fechaCreadoHasta, bool soloAbiertos, bool soloNoPlanificados, int? estadoId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The symptom filter is added only for a non-empty list, since Dapper expands "IN
                // @sintomasIds" into one parameter per element; with null or empty lists no
                // symptom condition is applied.
                return conexion.Query<VIEW_ServiciosTecnicos_DTO>(
                    "SELECT * FROM VIEW_ServiciosTecnicos WHERE date(fechaCreacion) BETWEEN date(@fechaCreadoDesde) AND date(@fechaCreadoHasta) " +
                    "AND (@repartoId IS NULL OR reparto_id = @repartoId) AND (@estadoId IS NULL OR estadoServicioTecnico_ids = @estadoId) " +
                    "AND (@fechaPlanificadoDesde IS NULL OR date(fechaVisitaPlanificada) >= date(@fechaPlanificadoDesde)) " +
                    "AND (@fechaPlanificadoHasta IS NULL OR date(fechaVisitaPlanificada) <= date(@fechaPlanificadoHasta)) " +
                    "AND (@soloAbiertos = 0 OR " + ABIERTOS + ") AND (@soloNoPlanificados = 0 OR estadoServicioTecnico_ids = @abierto) " +
                    (sintomasIds != null && sintomasIds.Count > 0 ? "AND sintoma_ids IN @sintomasIds " : "") + "ORDER BY fechaCreacion DESC, id DESC",
                    new
                    {
                        fechaCreadoDesde, fechaCreadoHasta, fechaPlanificadoDesde, fechaPlanificadoHasta, soloAbiertos, soloNoPlanificados, sintomasIds,
                        repartoId = repartoId > 0 ? repartoId : null, estadoId = estadoId > 0 ? estadoId : null, abierto = (int)EstadosDeServicioTecnico.Abierto
                    }).ToList();
            }
        }

        /// <summary>
        /// ObtenerAbierto throws when the order is missing, closed or already cancelled, so only
        /// open or planned orders can be cancelled.
        /// </summary>
        public void CancelarServicioTecnico(ServicioTecnico_DTO servicioTecnico, IDbTransaction transaction, CurrentSession_DTO currentSession)
        {
            EnTransaccion(transaction, (c, tx) =>
            {
                ObtenerAbierto(c, tx, servicioTecnico.id);
                // When no closing comment is given, the order's general comment is stored as the
                // closing comment instead.
                return c.Execute("UPDATE ServiciosTecnicos SET estadoServicioTecnico_ids = @cancelado, comentariosDeCierre = @comentarios WHERE id = @id",
                    new { servicioTecnico.id, cancelado = (int)EstadosDeServicioTecnico.Cancelado, comentarios = servicioTecnico.comentariosDeCierre ?? servicioTecnico.comentarios }, tx);
            });
        }

        /// <summary>
        /// Runs in its own transaction, so the close and the re-read happen together; the returned
        /// order is the row as stored after Cerrar, read inside that same transaction.
        /// </summary>
        public ServicioTecnico_DTO CerrarServicioTecnico(long servicioTecnicoId, List<int> solucionesIds, int? dispenserInstaladoId, int? dispenserQuitadoId, string comentarios, int motivoDeCierreIds, int tecnicoId, CurrentSession_DTO currentSession)
        {
            return EnTransaccion(null, (c, tx) =>
            {
                Cerrar(c, tx, servicioTecnicoId, solucionesIds, dispenserInstaladoId, dispenserQuitadoId, comentarios, motivoDeCierreIds, tecnicoId, Misc.DateNow());
                return ObtenerPorId(c, tx, servicioTecnicoId);
            });
        }

        public void ConfirmarTransferenciaDeCostos(List<long> idsMantenimientos, TiposDePreciosDeTransferencias tipo, int clienteId, List<long> idsDetallesMantenimientosSeleccionados, string leyendaPersonalizada, decimal precioTotalPersonalizado, decimal precioManoDeObra, decimal precioRepuestos, CurrentSession_DTO currentSession)
        {
            // Validation runs before the transaction, on its own connection: it throws when the
            // list is empty, when an id is missing or deleted, or when any maintenance was already
            // transferred.
            ValidarMantenimientosParaTransferenciaDeCostos(idsMantenimientos);
            EnTransaccion(null, (c, tx) =>
            {
                // The client must exist and not be deleted; otherwise nothing is charged or
                // marked.
                if (c.ExecuteScalar<long>("SELECT COUNT(*) FROM Clientes WHERE id = @clienteId AND eliminado = 0", new { clienteId }, tx) == 0)
                    throw new Exception("No existe el cliente " + clienteId);

                // The items charged: (article, unit price, quantity)
                var items = new List<Tuple<int?, decimal, int>>();
                string leyenda;
                switch (tipo)
                {
                    // Only details that are both selected and belong to the given maintenances are
                    // charged; a null selection becomes an empty list, which matches no row and so
                    // reaches the exception below.
                    case TiposDePreciosDeTransferencias.itemsSeleccionados:
                        var detalles = c.Query<DetallesDeMantenimiento_DTO>(
                            "SELECT * FROM DetallesDeMantenimientos WHERE mantenimiento_id IN @idsMantenimientos AND id IN @ids",
                            new { idsMantenimientos, ids = idsDetallesMantenimientosSeleccionados ?? new List<long>() }, tx).ToList();
                        if (detalles.Count == 0)
                            throw new Exception("Debe seleccionar al menos una actividad o repuesto");
                        items.AddRange(detalles.Select(d => Tuple.Create((int?)d.articulo_id, d.precioAlCliente, d.cantidad)));
                        // The charged details are flagged, so later reads show which lines went to
                        // the client.
                        c.Execute("UPDATE DetallesDeMantenimientos SET cobrarAlCliente = 1 WHERE id IN @ids", new { ids = detalles.Select(d => d.id) }, tx);
                        leyenda = "Mantenimiento de dispensers";
                        break;
                    // Two lines without article, each quantity 1: labour and parts. Either price
                    // may be zero, in which case that line is removed further down.
                    case TiposDePreciosDeTransferencias.leyendasActividadesYRepuestosSeparadas:
                        items.Add(Tuple.Create((int?)null, precioManoDeObra, 1));
                        items.Add(Tuple.Create((int?)null, precioRepuestos, 1));
                        leyenda = "Mano de obra y repuestos de mantenimiento de dispensers";
                        break;
                    // Any other type is a custom charge: the legend is required and trimmed, and
                    // the custom total becomes a single line.
                    default:
                        if (string.IsNullOrWhiteSpace(leyendaPersonalizada))
                            throw new Exception("Debe ingresar la leyenda a facturar");
                        items.Add(Tuple.Create((int?)null, precioTotalPersonalizado, 1));
                        leyenda = leyendaPersonalizada.Trim();
                        break;
                }
                // Lines whose amount is zero are dropped before charging; for example labour 500
                // and parts 0 leave only the labour line.
                items.RemoveAll(i => i.Item2 * i.Item3 == 0);
                var total = items.Sum(i => i.Item2 * i.Item3);
                // Negative lines are not removed, so the check is on the sum: lines of 100 and
                // -150 give -50 and throw, while 500 alone passes.
                if (total <= 0)
                    throw new Exception("El total a transferir debe ser mayor a cero");

                // Creates the sale and its debit on the client's consumption account; the returned
                // sale id is written on each maintenance below.
                var venta_id = CargarACuenta(c, tx, clienteId, items, leyenda);
                // Every selected maintenance is marked liquidado, which makes Validar reject it
                // next time, and each one stores the same overall total and legend. Only the
                // itemsSeleccionados type shows the item lines on the invoice; the others show
                // only the legend.
                return c.Execute(
                    "UPDATE MantenimientosDispensers SET liquidado = 1, cobrarAlCliente = 1, clienteFacturado_id = @clienteId, leyendaParaFactura = @leyenda, " +
                    "totalPrecioEnFactura = @total, mostrarSoloLeyendaEnFactura = @soloLeyenda, ventaEntrega_id = @venta_id WHERE id IN @idsMantenimientos",
                    new { clienteId, leyenda, total, soloLeyenda = tipo != TiposDePreciosDeTransferencias.itemsSeleccionados, venta_id, idsMantenimientos }, tx);
            });
        }

        /// <summary>
        /// Creates an order with an unspecified symptom for the dispenser and closes it at once,
        /// all in one transaction; the closing reason is passed as 0, so Cerrar stores it as NULL.
        /// </summary>
        public ServicioTecnico_DTO CrearYCerrarServicioTecnico(int clienteId, int dispenserId, List<int> solucionesIds, int? dispenserInstaladoId, int? dispenserQuitadoId, string comentarios, int usuarioTecnicoId, CurrentSession_DTO currentSession)
        {
            return EnTransaccion(null, (c, tx) =>
            {
                // Passing tx makes Create_ServicioTecnico join this transaction through
                // EnTransaccion instead of opening another connection.
                var st = Create_ServicioTecnico(new ServicioTecnico_DTO
                {
                    cliente_id = clienteId, dispenser_id = dispenserId, sintoma_ids = (int)SintomasServiciosTecnicos.NoEspecificado, usuarioTecnicoId = usuarioTecnicoId,
                    comentarios = comentarios
                }, new List<DispensersAsociadosAServiciosTecnicos_DTO>(), tx, currentSession);
                Cerrar(c, tx, st.id, solucionesIds, dispenserInstaladoId, dispenserQuitadoId, comentarios, 0, usuarioTecnicoId, Misc.DateNow());
                return ObtenerPorId(c, tx, st.id);
            });
        }

        /// <summary>
        /// The dispenser is required; a technician of 0 defaults to the session user, or stays 0
        /// when there is no session or user. These defaults are written on the caller's DTO before
        /// the transaction starts.
        /// </summary>
        public MantenimientoDeDispensers_DTO Create_Mantenimiento(MantenimientoDeDispensers_DTO mantenimiento, long? servicioTecnicoId, bool? pasarAObservacion, IDbTransaction transaction, CurrentSession_DTO currentSession)
        {
            if (mantenimiento == null || mantenimiento.dispenser_id == 0)
                throw new Exception("Debe seleccionar el dispenser");
            if (mantenimiento.tecnico_id == 0)
                mantenimiento.tecnico_id = UsuarioId(currentSession);
            return EnTransaccion(transaction, (c, tx) =>
            {
                int? clienteDeLaOrden = null;
                // A null or non-positive order id compares false here, so the maintenance is
                // recorded without any order link.
                if (servicioTecnicoId > 0)
                {
                    // The order must be open; its client is passed on so an installation or
                    // relocation puts the dispenser at that client.
                    var st = ObtenerAbierto(c, tx, servicioTecnicoId.Value);
                    clienteDeLaOrden = st.cliente_id;
                    // Reuses the order's existing row for this dispenser when there is one,
                    // leaving its action as it was; otherwise a row is added with the
                    // maintenance's main action.
                    mantenimiento.dispenserAsociadoAServicioTecnico_id = Asociar(c, tx, st.id, mantenimiento.dispenser_id, mantenimiento.accionPrincipal_ids, false);
                }
                // A null pasarAObservacion counts as false.
                return RegistrarMantenimiento(c, tx, mantenimiento, pasarAObservacion == true, clienteDeLaOrden);
            });
        }

        public ServicioTecnico_DTO Create_ServicioTecnico(ServicioTecnico_DTO servicioTecnico)
        {
            // Convenience overload: no associated dispensers, its own transaction and no session.
            return Create_ServicioTecnico(servicioTecnico, new List<DispensersAsociadosAServiciosTecnicos_DTO>(), null, null);
        }

        /// <summary>
        /// The client is required. The DTO is changed in place and returned with its new id:
        /// creation time is now, the state is Abierto, and cantidadDispensers is raised to at least
        /// the number of associated dispensers, e.g. 1 declared with 3 associated gives 3.
        /// </summary>
        public ServicioTecnico_DTO Create_ServicioTecnico(ServicioTecnico_DTO servicioTecnico, List<DispensersAsociadosAServiciosTecnicos_DTO> dispensersAsociados, IDbTransaction transaction, CurrentSession_DTO currentSession)
        {
            if (servicioTecnico == null || !(servicioTecnico.cliente_id > 0))
                throw new Exception("Debe seleccionar el cliente del servicio técnico");
            dispensersAsociados = dispensersAsociados ?? new List<DispensersAsociadosAServiciosTecnicos_DTO>();
            servicioTecnico.fechaCreacion = Misc.DateNow();
            servicioTecnico.estadoServicioTecnico_ids = (int)EstadosDeServicioTecnico.Abierto;
            servicioTecnico.cantidadDispensers = Math.Max(servicioTecnico.cantidadDispensers, dispensersAsociados.Count);
            return EnTransaccion(transaction, (c, tx) =>
            {
                // NULLIF stores a 0 dispenser, time slot or technician as NULL.
                // last_insert_rowid() returns the id of the row just inserted on this connection,
                // which is why the insert and the select go in one command on the same
                // transaction.
                servicioTecnico.id = c.ExecuteScalar<long>(
                    "INSERT INTO ServiciosTecnicos (cliente_id, dispenser_id, sintoma_ids, fechaCreacion, prioridad_ids, estadoServicioTecnico_ids, comentarios, " +
                    "franjaHoraria_ids, cantidadDispensers, sectorUbicacion, responsableEnCliente, telefonoResponsable, usuarioTecnicoId, fechaVisitaPlanificada, " +
                    "esSanitizacionPlanificada, precio) VALUES (@cliente_id, NULLIF(@dispenser_id, 0), @sintoma_ids, @fechaCreacion, @prioridad_ids, " +
                    "@estadoServicioTecnico_ids, @comentarios, NULLIF(@franjaHoraria_ids, 0), @cantidadDispensers, @sectorUbicacion, @responsableEnCliente, " +
                    "@telefonoResponsable, NULLIF(@usuarioTecnicoId, 0), @fechaVisitaPlanificada, @esSanitizacionPlanificada, @precio); SELECT last_insert_rowid();",
                    servicioTecnico, tx);
                // Each associated DTO gets back its row id; a dispenser listed twice reuses the
                // first row, so the first action given for it is the one kept.
                foreach (var d in dispensersAsociados)
                    d.id = Asociar(c, tx, servicioTecnico.id, d.dispenser_id, d.tipoDeAccion_ids, d.deCliente);
                return servicioTecnico;
            });
        }

        public void Delete_ServicioTecnico(int servicioTecnico_id)
        {
            // Child rows go first, then the order, all in one transaction; the order's state is
            // not checked.
            EnTransaccion(null, (c, tx) => c.Execute(
                "DELETE FROM DispensersAsociadosAServiciosTecnicos WHERE servicioTecnico_id = @servicioTecnico_id; " +
                "DELETE FROM SolucionesXServicioTecnico WHERE servicioTecnico_id = @servicioTecnico_id; " +
                "DELETE FROM ServiciosTecnicos WHERE id = @servicioTecnico_id", new { servicioTecnico_id }, tx));
        }

        public void EditarServicioTecnico(ServicioTecnico_DTO servicioTecnico, CurrentSession_DTO currentSession)
        {
            EnTransaccion(null, (c, tx) =>
            {
                // Only open or planned orders can be edited.
                ObtenerAbierto(c, tx, servicioTecnico.id);
                // A prioridad of 0 keeps the stored priority through IFNULL(NULLIF(...)); every
                // other field is overwritten as given, including with null.
                return c.Execute(
                    "UPDATE ServiciosTecnicos SET sintoma_ids = @sintoma_ids, prioridad_ids = IFNULL(NULLIF(@prioridad_ids, 0), prioridad_ids), " +
                    "comentarios = @comentarios, cantidadDispensers = @cantidadDispensers, sectorUbicacion = @sectorUbicacion, " +
                    "responsableEnCliente = @responsableEnCliente, telefonoResponsable = @telefonoResponsable WHERE id = @id", servicioTecnico, tx);
            });
        }

        public void EstablecerComoNoFuncional(int dispenserId, CurrentSession_DTO currentSession)
        {
            // Puts the dispenser in the workshop as not functional; refused when it is installed
            // at a client or is already not functional.
            CambiarEstadoEnTaller(dispenserId, EstadosDeDispensers.NoFuncional, UbicacionesDispensers.EnTaller, d =>
                d.ubicacionActual_ids == (int)UbicacionesDispensers.InstaladoEnCliente ? "está instalado en un cliente"
                : d.estadoDispenserActual_ids == (int)EstadosDeDispensers.NoFuncional ? "ya es no funcional" : null);
        }

        public List<VIEW_Dispensers_DTO> GenerarServiciosTecnicosParaSanitizaciones(List<int> dispensersIds, DateTime? fecha, int? tecnicoId, CurrentSession_DTO currentSession)
        {
            // Requires at least one id; the checks below run before any order is created.
            if (dispensersIds == null || dispensersIds.Count == 0)
                throw new Exception("Debe seleccionar al menos un dispenser");
            return EnTransaccion(null, (c, tx) =>
            {
                // Ids of missing or deleted dispensers do not come back from this query, so they
                // get no order and raise no error.
                var dispensers = c.Query<VIEW_Dispensers_DTO>("SELECT * FROM VIEW_Dispensers WHERE id IN @dispensersIds AND eliminado = 0", new { dispensersIds }, tx).ToList();
                // Every found dispenser must be installed at a client, because each order belongs
                // to one client.
                var sinCliente = dispensers.FirstOrDefault(d => d.clienteActual_id == null);
                if (sinCliente != null)
                    throw new Exception("El dispenser " + sinCliente.numeroInterno + " no está instalado en un cliente");
                // One planned-sanitization order per client: dispensers 5 and 6 at client 10 and
                // dispenser 7 at client 11 give two orders, the first with two associated
                // dispensers.
                foreach (var porCliente in dispensers.GroupBy(d => d.clienteActual_id.Value))
                    CrearSanitizacion(c, tx, porCliente.Key, porCliente.Select(d => d.id).ToList(), fecha, tecnicoId, currentSession);
                // Re-reads the dispensers inside the transaction so the caller sees their state
                // after the orders were created; this read does not filter deleted rows.
                return c.Query<VIEW_Dispensers_DTO>("SELECT * FROM VIEW_Dispensers WHERE id IN @dispensersIds", new { dispensersIds }, tx).ToList();
            });
        }

        public void GenerarServiciosTecnicosParaSanitizaciones(List<ClienteParaSanitizacion_DTO> clientes, DateTime fecha, CurrentSession_DTO currentSession)
        {
            // Clients without selected dispensers are skipped; if none remain it throws before
            // opening a connection.
            var elegidos = (clientes ?? new List<ClienteParaSanitizacion_DTO>()).Where(x => x.idsDispensersSeleccionados != null && x.idsDispensersSeleccionados.Count > 0).ToList();
            if (elegidos.Count == 0)
                throw new Exception("Debe seleccionar al menos un dispenser");
            EnTransaccion(null, (c, tx) =>
            {
                // All clients are done in one transaction, so one failure leaves no order created;
                // these orders get no technician.
                foreach (var cliente in elegidos)
                    CrearSanitizacion(c, tx, cliente.clienteId, cliente.idsDispensersSeleccionados, fecha, null, currentSession);
                return 0;
            });
        }

        public DatosParaTransferenciaDeCostos GetDataForTransferenciaDeCostos(List<long> idsMantenimientos)
        {
            // Throws on empty, missing, deleted or already transferred maintenances; the list
            // comes back ordered by fechaHora and id, so First below is the earliest.
            var mantenimientos = Validar(idsMantenimientos);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var detalles = conexion.Query<VIEW_DetallesDeMantenimientos_DTO>(
                    "SELECT * FROM VIEW_DetallesDeMantenimientos WHERE mantenimiento_id IN @idsMantenimientos ORDER BY id", new { idsMantenimientos }).ToList();
                // The client billed is that of the dispenser when the first maintenance was done
                var m = mantenimientos.First();
                // Falls back from the billed client to the installed client to the maintenance's
                // client: with no billed client and installed client 12, client 12 is used.
                var cliente_id = m.clienteFacturado_id ?? m.clienteInstalado_id ?? m.cliente_id;
                return new DatosParaTransferenciaDeCostos
                {
                    mantenimientos = mantenimientos,
                    clienteFacturacion = conexion.QueryFirstOrDefault<VIEW_Clientes_DTO>("SELECT * FROM VIEW_Clientes WHERE cliente_id = @cliente_id", new { cliente_id }),
                    actividades = detalles.Where(d => d.tipoArticulo_ids == (int)TiposDeArticulos.ActividadesDeMantenimiento).ToList(),
                    repuestos = detalles.Where(d => d.tipoArticulo_ids == (int)TiposDeArticulos.Repuestos).ToList()
                };
            }
        }

        public ServicioTecnico_DTO GetServicioTecnicoById(int servicioTecnico_id)
        {
            // Read in its own transaction; throws when the order does not exist.
            return EnTransaccion(null, (c, tx) => ObtenerPorId(c, tx, servicioTecnico_id));
        }

        public void GuardarMedicionesDeDispenser(List<MedicionesDeMantenimiento_DTO> mediciones, int dispenserId, bool registrarMantenimiento, CurrentSession_DTO currentSession)
        {
            // At least one measurement is required before anything is read.
            if (mediciones == null || mediciones.Count == 0)
                throw new Exception("Debe ingresar al menos una medición");
            EnTransaccion(null, (c, tx) =>
            {
                long mantenimiento_id;
                if (registrarMantenimiento)
                {
                    // The measurements end the repair: the dispenser goes back to the factory as functional
                    var d = c.QueryFirstOrDefault<VIEW_Dispensers_DTO>(SELECT_DISPENSER, new { dispenserId }, tx);
                    // Only a dispenser in repair can be closed out by measurements; a missing or
                    // deleted dispenser gets the same message, with its id in place of its
                    // internal number.
                    if (d == null || d.estadoDispenserActual_ids != (int)EstadosDeDispensers.EnReparacion)
                        throw new Exception("El dispenser " + (d == null ? dispenserId.ToString() : d.numeroInterno) + " no está en reparación");
                    // The repair maintenance uses the session user as technician and no order
                    // client; RegistrarMantenimiento sets its start at the dispenser's last state
                    // change.
                    mantenimiento_id = RegistrarMantenimiento(c, tx, new MantenimientoDeDispensers_DTO
                    {
                        dispenser_id = dispenserId, accionPrincipal_ids = (int)AccionesPrincipalesSobreDispensers.Reparacion, tecnico_id = UsuarioId(currentSession),
                        estadoDispenserActual_ids = (int)EstadosDeDispensers.Funcional, ubicacionActual_ids = (int)UbicacionesDispensers.EnFabrica,
                        comentarios = "Mediciones de taller"
                    }, false, null).id;
                }
                else
                {
                    // Without a new maintenance the measurements go to the dispenser's maintenance
                    // with the highest id; with none it throws.
                    mantenimiento_id = c.ExecuteScalar<long?>("SELECT MAX(id) FROM MantenimientosDispensers WHERE dispenser_id = @dispenserId", new { dispenserId }, tx)
                        ?? throw new Exception("El dispenser no tiene mantenimientos");
                }
                // One row per measurement, all on the same maintenance, inside the transaction.
                foreach (var medicion in mediciones)
                    c.Execute("INSERT INTO MedicionesDeMantenimiento (mantenimiento_id, descripcionMedicion, valorMedicion, observaciones) " +
                        "VALUES (@mantenimiento_id, @descripcionMedicion, @valorMedicion, @observaciones)",
                        new { mantenimiento_id, medicion.descripcionMedicion, medicion.valorMedicion, medicion.observaciones }, tx);
                return 0;
            });
        }

        public void IniciarReparacion(int dispenserId, CurrentSession_DTO currentSession)
        {
            // Puts the dispenser in the workshop in repair; refused when it is installed at a
            // client or is already in repair.
            CambiarEstadoEnTaller(dispenserId, EstadosDeDispensers.EnReparacion, UbicacionesDispensers.EnTaller, d =>
                d.ubicacionActual_ids == (int)UbicacionesDispensers.InstaladoEnCliente ? "está instalado en un cliente"
                : d.estadoDispenserActual_ids == (int)EstadosDeDispensers.EnReparacion ? "ya está en reparación" : null);
        }

        public List<ClienteConDispensers> ObtenerClientesConDispensersParaSanitizacion(DateTime proximaSanitizacionPlanificadaDesde, DateTime proximaSanitizacionPlanificadaHasta, int? condicionDispenserActualIds, bool soloSinPlanificar, int? clienteId, CurrentSession_DTO currentSession)
        {
            // The dispensers come from a query that keeps only those with a current client, which
            // is what lets .Value below hold.
            var dispensers = ObtenerDispenserParaSanitizacion(proximaSanitizacionPlanificadaDesde, proximaSanitizacionPlanificadaHasta, condicionDispenserActualIds, soloSinPlanificar, clienteId, currentSession);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Distinct client ids; clients missing from VIEW_Clientes are dropped, and each
                // client returned gets only its own dispensers.
                var ids = dispensers.Select(d => d.clienteActual_id.Value).Distinct().ToList();
                return conexion.Query<VIEW_Clientes_DTO>("SELECT * FROM VIEW_Clientes WHERE cliente_id IN @ids ORDER BY nombreCliente", new { ids })
                    .Select(cl => new ClienteConDispensers { Clinte = cl, Dispensers = dispensers.Where(d => d.clienteActual_id == cl.cliente_id).ToList() }).ToList();
            }
        }

        public DashboardTallerDto ObtenerDatosDeTaller()
        {
            // One query loads every live dispenser; every list and count below is filtered in
            // memory from it.
            List<VIEW_Dispensers_DTO> todos;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                todos = conexion.Query<VIEW_Dispensers_DTO>("SELECT * FROM VIEW_Dispensers WHERE eliminado = 0 ORDER BY numeroInterno").ToList();
            }
            // A null state or location means that dimension is not filtered; e.g. (null, EnTaller)
            // counts workshop dispensers in any state.
            Func<EstadosDeDispensers?, UbicacionesDispensers?, List<VIEW_Dispensers_DTO>> filtrar = (estado, ubicacion) => todos
                .Where(d => (estado == null || d.estadoDispenserActual_ids == (int)estado) && (ubicacion == null || d.ubicacionActual_ids == (int)ubicacion)).ToList();
            return new DashboardTallerDto
            {
                dispensersNoFuncionales = filtrar(EstadosDeDispensers.NoFuncional, null),
                dispensersEnReparacion = filtrar(EstadosDeDispensers.EnReparacion, null),
                dispensersEnObservacion = filtrar(EstadosDeDispensers.EnObservacion, null),
                dispensersFuncionales = filtrar(EstadosDeDispensers.Funcional, UbicacionesDispensers.EnFabrica),
                dispensersEnTransporte = filtrar(null, UbicacionesDispensers.EnTransporte),
                cantidadNoFuncional = filtrar(EstadosDeDispensers.NoFuncional, null).Count,
                cantidadEnReparacion = filtrar(EstadosDeDispensers.EnReparacion, null).Count,
                cantidadEnObservacion = filtrar(EstadosDeDispensers.EnObservacion, null).Count,
                cantidadEnTaller = filtrar(null, UbicacionesDispensers.EnTaller).Count,
                cantidadFuncionalEnFabrica = filtrar(EstadosDeDispensers.Funcional, UbicacionesDispensers.EnFabrica).Count,
                cantidadFuncionalEnCliente = filtrar(EstadosDeDispensers.Funcional, UbicacionesDispensers.InstaladoEnCliente).Count,
                cantidadFuncionalEnTransporte = filtrar(EstadosDeDispensers.Funcional, UbicacionesDispensers.EnTransporte).Count
            };
        }

        /// <summary>
        /// Throws when the maintenance does not exist; its lines are returned in id order, which is
        /// the order they were inserted.
        /// </summary>
        public MantenimientoDeDispensers_DTO ObtenerDetalleDeMantenimiento(long mantenimientoId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var mantenimiento = conexion.QueryFirstOrDefault<MantenimientoDeDispensers_DTO>("SELECT * FROM MantenimientosDispensers WHERE id = @mantenimientoId", new { mantenimientoId });
                if (mantenimiento == null)
                    throw new Exception("No existe el mantenimiento " + mantenimientoId);
                mantenimiento.actividadesYRepuestos = conexion.Query<DetallesDeMantenimiento_DTO>(
                    "SELECT * FROM DetallesDeMantenimientos WHERE mantenimiento_id = @mantenimientoId ORDER BY id", new { mantenimientoId }).ToList();
                return mantenimiento;
            }
        }

        // Dispensers installed at a client whose next sanitization falls in the range; soloSinPlanificar leaves out those
        // an open order already plans to sanitize
        public List<VIEW_Dispensers_DTO> ObtenerDispenserParaSanitizacion(DateTime proximaSanitizacionPlanificadaDesde, DateTime proximaSanitizacionPlanificadaHasta, int? condicionDispenserActualIds, bool soloSinPlanificar, int? clienteId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // "st." + ABIERTOS prefixes the state column, so ABIERTOS must keep starting with
                // the column name. Zero or negative condition and client ids become null and turn
                // those filters off; results come by next sanitization date, then internal number.
                return conexion.Query<VIEW_Dispensers_DTO>(
                    "SELECT * FROM VIEW_Dispensers d WHERE d.eliminado = 0 AND d.clienteActual_id IS NOT NULL " +
                    "AND date(d.fechaProximaSanitizacion) BETWEEN date(@desde) AND date(@hasta) " +
                    "AND (@condicion IS NULL OR d.condicionActual_ids = @condicion) AND (@clienteId IS NULL OR d.clienteActual_id = @clienteId) " +
                    "AND (@soloSinPlanificar = 0 OR NOT EXISTS (SELECT 1 FROM DispensersAsociadosAServiciosTecnicos a JOIN ServiciosTecnicos st ON st.id = a.servicioTecnico_id " +
                    "WHERE a.dispenser_id = d.id AND a.tipoDeAccion_ids = @sanitizacion AND st." + ABIERTOS + ")) ORDER BY d.fechaProximaSanitizacion, d.numeroInterno",
                    new
                    {
                        desde = proximaSanitizacionPlanificadaDesde, hasta = proximaSanitizacionPlanificadaHasta, condicion = condicionDispenserActualIds > 0 ? condicionDispenserActualIds : null,
                        clienteId = clienteId > 0 ? clienteId : null, soloSinPlanificar, sanitizacion = (int)TiposDeAccionesSobreDispensers.Sanitizacion
                    }).ToList();
            }
        }

        public List<VIEW_DispensersAsociadosAServiciosTecnicos_DTO> ObtenerDispensersAsociadosDeServicioTecnico(long servicioTecnicoId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Ordered by association id, that is, in the order the dispensers were added to
                // the order.
                return conexion.Query<VIEW_DispensersAsociadosAServiciosTecnicos_DTO>(
                    "SELECT * FROM VIEW_DispensersAsociadosAServiciosTecnicos WHERE servicioTecnico_id = @servicioTecnicoId ORDER BY dispensersAsociadosAServicioTecnico_id",
                    new { servicioTecnicoId }).ToList();
            }
        }

        /// <summary>
        /// The dispensers loaded on the truck of a route sheet: those its departure yard checks counted.
        /// </summary>
        public List<VIEW_Dispensers_DTO> ObtenerDispensersPrecargadosParaHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The IN subquery returns each dispenser once even when the checks of that route
                // sheet counted it more than once.
                return conexion.Query<VIEW_Dispensers_DTO>(
                    "SELECT * FROM VIEW_Dispensers WHERE id IN (SELECT x.dispenser_id FROM DispensersXControlDePlaya x JOIN ControlesDePlaya c ON c.id = x.controlDePlaya_id " +
                    "WHERE c.hojaDeRuta_id = @hojaDeRutaId AND c.tipoEvento_ids = 1) ORDER BY numeroInterno", new { hojaDeRutaId }).ToList();
            }
        }

        /// <summary>
        /// Joins a caller's transaction when one is given. Each maintenance then costs two more
        /// queries, one for its detail lines and one for its measurements, all in id order.
        /// </summary>
        public List<VIEW_MantenimientosDispensers_DTO> ObtenerMantenimientosPorDispenser(long dispenserId, IDbTransaction transaction, CurrentSession_DTO currentSession)
        {
            return EnTransaccion(transaction, (c, tx) =>
            {
                var mantenimientos = c.Query<VIEW_MantenimientosDispensers_DTO>(
                    "SELECT * FROM VIEW_MantenimientosDispensers WHERE dispenser_id = @dispenserId AND eliminado = 0 ORDER BY fechaHora DESC, id DESC", new { dispenserId }, tx).ToList();
                foreach (var m in mantenimientos)
                {
                    m.detalles = c.Query<VIEW_DetallesDeMantenimientos_DTO>("SELECT * FROM VIEW_DetallesDeMantenimientos WHERE mantenimiento_id = @id ORDER BY id", new { m.id }, tx).ToList();
                    m.mediciones = c.Query<MedicionesDeMantenimiento_DTO>("SELECT * FROM MedicionesDeMantenimiento WHERE mantenimiento_id = @id ORDER BY id", new { m.id }, tx).ToList();
                }
                return mantenimientos;
            });
        }

        public VIEW_ServiciosTecnicos_DTO ObtenerServicioTecnico(long servicioTecnico_id, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Throws when the order is missing from the view.
                return conexion.QueryFirstOrDefault<VIEW_ServiciosTecnicos_DTO>("SELECT * FROM VIEW_ServiciosTecnicos WHERE id = @servicioTecnico_id", new { servicioTecnico_id })
                    ?? throw new Exception("No existe el servicio técnico " + servicioTecnico_id);
            }
        }

        public List<VIEW_ServiciosTecnicosClientes_DTO> ObtenerServiciosTecnicosParaOrdenar(int tecnicoId, DateTime fecha, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // "orden IS NULL" sorts to 0 for ordered rows and 1 for the rest, so orders with a
                // position come first by position and the unordered ones last, by client name; no
                // state filter is applied.
                return conexion.Query<VIEW_ServiciosTecnicosClientes_DTO>(
                    "SELECT * FROM VIEW_ServiciosTecnicosClientes WHERE usuarioTecnicoId = @tecnicoId AND date(fechaVisitaPlanificada) = date(@fecha) " +
                    "ORDER BY orden IS NULL, orden, nombreCliente", new { tecnicoId, fecha }).ToList();
            }
        }

        // The orders of the day, of every slot, except the cancelled ones
        public List<VIEW_ServiciosTecnicos_DTO> ObtenerServiciosTecnicosPorFecha(DateTime fecha)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // All time slots of that day except cancelled orders, by slot and then id.
                return conexion.Query<VIEW_ServiciosTecnicos_DTO>(
                    "SELECT * FROM VIEW_ServiciosTecnicos WHERE date(fechaVisitaPlanificada) = date(@fecha) AND estadoServicioTecnico_ids <> @cancelado ORDER BY franjaHoraria_ids, id",
                    new { fecha, cancelado = (int)EstadosDeServicioTecnico.Cancelado }).ToList();
            }
        }

        public void OrdenarVisitasServiciosTecnicos(List<OrdenClienteServicioTecnico_DTO> clientes, CurrentSession_DTO currentSession)
        {
            EnTransaccion(null, (c, tx) =>
            {
                // Each entry sets the position on every open order of that client, technician and
                // day; its property names match the SQL parameters.
                foreach (var cliente in clientes)
                {
                    // An entry that updates no row throws, and because the exception leaves
                    // EnTransaccion before Commit, the positions already set in this call are not
                    // kept.
                    if (c.Execute("UPDATE ServiciosTecnicos SET orden = @Orden WHERE cliente_id = @ClienteId AND usuarioTecnicoId = @TecnicoId " +
                        "AND date(fechaVisitaPlanificada) = date(@FechaPlanificada) AND " + ABIERTOS, cliente, tx) == 0)
                        throw new Exception("El cliente " + cliente.ClienteId + " no tiene servicios técnicos del técnico para esa fecha");
                }
                return 0;
            });
        }

        public void PlanificarServiciosTecnicos(List<long> serviciosTecnicosIds, int repartoId, DateTime? fecha, int? franjaHoraria_ids, CurrentSession_DTO currentSession)
        {
            // At least one order is required before opening a connection.
            if (serviciosTecnicosIds == null || serviciosTecnicosIds.Count == 0)
                throw new Exception("Debe seleccionar al menos un servicio técnico");
            EnTransaccion(null, (c, tx) =>
            {
                // The route must exist and be active.
                if (c.ExecuteScalar<long>("SELECT COUNT(*) FROM Repartos WHERE id = @repartoId AND activo = 1", new { repartoId }, tx) == 0)
                    throw new Exception("No existe el reparto " + repartoId);
                foreach (var id in serviciosTecnicosIds)
                {
                    // Each order must be open or already planned, so planned orders can be moved
                    // to another route.
                    ObtenerAbierto(c, tx, id);
                    // A null date or slot keeps the stored value through IFNULL; the state always
                    // becomes Planificado.
                    c.Execute("UPDATE ServiciosTecnicos SET reparto_id = @repartoId, fechaVisitaPlanificada = IFNULL(@fecha, fechaVisitaPlanificada), " +
                        "franjaHoraria_ids = IFNULL(@franjaHoraria_ids, franjaHoraria_ids), estadoServicioTecnico_ids = @planificado WHERE id = @id",
                        new { id, repartoId, fecha, franjaHoraria_ids, planificado = (int)EstadosDeServicioTecnico.Planificado }, tx);
                }
                return 0;
            });
        }

        public void QuitarPlanificacionServiciosTecnicos(List<long> serviciosTecnicosIds, CurrentSession_DTO currentSession)
        {
            // At least one order is required before opening a connection.
            if (serviciosTecnicosIds == null || serviciosTecnicosIds.Count == 0)
                throw new Exception("Debe seleccionar al menos un servicio técnico");
            EnTransaccion(null, (c, tx) =>
            {
                foreach (var id in serviciosTecnicosIds)
                {
                    ObtenerAbierto(c, tx, id);
                    // Clears the route and sends the order back to Abierto; the planned date and
                    // slot are kept.
                    c.Execute("UPDATE ServiciosTecnicos SET reparto_id = NULL, estadoServicioTecnico_ids = @abierto WHERE id = @id",
                        new { id, abierto = (int)EstadosDeServicioTecnico.Abierto }, tx);
                }
                return 0;
            });
        }

        public ServicioTecnico_DTO RePlanificarServiciosTecnico(long servicioTecnicoId, int repartoId, DateTime fecha, int franjaHoraria_ids, int? usuarioTelefonistaId, CurrentSession_DTO currentSession)
        {
            return EnTransaccion(null, (c, tx) =>
            {
                ObtenerAbierto(c, tx, servicioTecnicoId);
                // A route of 0 is stored as NULL and leaves the order Abierto, while a positive
                // route makes it Planificado; a slot of 0 becomes NULL, and the telephonist is
                // overwritten even with null.
                c.Execute("UPDATE ServiciosTecnicos SET reparto_id = NULLIF(@repartoId, 0), fechaVisitaPlanificada = @fecha, franjaHoraria_ids = NULLIF(@franjaHoraria_ids, 0), " +
                    "usuarioTelefonista_id = @usuarioTelefonistaId, estadoServicioTecnico_ids = CASE WHEN @repartoId > 0 THEN @planificado ELSE @abierto END WHERE id = @servicioTecnicoId",
                    new
                    {
                        servicioTecnicoId, repartoId, fecha, franjaHoraria_ids, usuarioTelefonistaId,
                        planificado = (int)EstadosDeServicioTecnico.Planificado, abierto = (int)EstadosDeServicioTecnico.Abierto
                    }, tx);
                // Returns the order as stored after the update.
                return ObtenerPorId(c, tx, servicioTecnicoId);
            });
        }

        // A dispenser in transport (removed from a client) arrives at the workshop, to be looked at
        public void TransferirDispenser(int dispenserId, CurrentSession_DTO currentSession)
        {
            // Only a dispenser in transport is accepted; it becomes under observation in the
            // workshop.
            CambiarEstadoEnTaller(dispenserId, EstadosDeDispensers.EnObservacion, UbicacionesDispensers.EnTaller, d =>
                d.ubicacionActual_ids != (int)UbicacionesDispensers.EnTransporte ? "no está en transporte" : null);
        }

        public void Update_ServicioTecnico(ServicioTecnico_DTO servicioTecnico)
        {
            // Same checks and columns as EditarServicioTecnico, without a session.
            EditarServicioTecnico(servicioTecnico, null);
        }

        public void ValidarMantenimientosParaTransferenciaDeCostos(List<long> idsMantenimientos)
        {
            // Throws on empty, missing, deleted or already transferred maintenances; the list it
            // returns is not used here.
            Validar(idsMantenimientos);
        }

        #region Closing, maintenances and charges (also used by Repository_Sync)

        /// <summary>
        /// Closes an open order: its solutions, the dispenser removed from and the one installed at the client (the same
        /// dispenser in both is a relocation), and a sanitization for each dispenser it planned to sanitize that got no
        /// maintenance in it.
        /// </summary>
        internal static void Cerrar(IDbConnection c, IDbTransaction tx, long servicioTecnicoId, List<int> solucionesIds, int? dispenserInstaladoId, int? dispenserQuitadoId, string comentarios, int motivoDeCierreIds, int tecnicoId, DateTime fecha)
        {
            // The order must be open. The same dispenser as removed and installed skips the
            // removal and records one relocation: removed 7 and installed 7 gives Reubicacion of
            // 7; removed 7 and installed 9 gives Desinstalacion of 7 then Instalacion of 9; only
            // installed 9 gives Instalacion of 9.
            var st = ObtenerAbierto(c, tx, servicioTecnicoId);
            if (dispenserQuitadoId > 0 && dispenserQuitadoId != dispenserInstaladoId)
                MoverDispenser(c, tx, st, dispenserQuitadoId.Value, AccionesPrincipalesSobreDispensers.Desinstalacion, tecnicoId, fecha);
            if (dispenserInstaladoId > 0)
                MoverDispenser(c, tx, st, dispenserInstaladoId.Value, dispenserQuitadoId == dispenserInstaladoId
                    ? AccionesPrincipalesSobreDispensers.Reubicacion : AccionesPrincipalesSobreDispensers.Instalacion, tecnicoId, fecha);

            // Runs after the moves: a dispenser planned for sanitization that was also moved has
            // its association linked by the move's maintenance, so it gets no automatic
            // sanitization.
            var sinSanitizar = c.Query<DispensersAsociadosAServiciosTecnicos_DTO>(
                "SELECT * FROM DispensersAsociadosAServiciosTecnicos a WHERE a.servicioTecnico_id = @servicioTecnicoId AND a.tipoDeAccion_ids = @sanitizacion " +
                "AND NOT EXISTS (SELECT 1 FROM MantenimientosDispensers m WHERE m.dispenserAsociadoAServicioTecnico_id = a.id)",
                new { servicioTecnicoId, sanitizacion = (int)TiposDeAccionesSobreDispensers.Sanitizacion }, tx).ToList();
            // Each missing sanitization is recorded with the order's symptom, technician, closing
            // time and client, plus the sanitization article when one is configured.
            foreach (var a in sinSanitizar)
                RegistrarMantenimiento(c, tx, new MantenimientoDeDispensers_DTO
                {
                    dispenser_id = a.dispenser_id, dispenserAsociadoAServicioTecnico_id = a.id, accionPrincipal_ids = (int)AccionesPrincipalesSobreDispensers.Sanitizacion,
                    sintomaReal_ids = st.sintoma_ids, tecnico_id = tecnicoId, fechaHora = fecha, actividadesYRepuestos = Actividad("ART_ID_SANITIZACION")
                }, false, st.cliente_id);

            // Distinct avoids inserting the same solution twice; a null list inserts none.
            foreach (var solucion_ids in (solucionesIds ?? new List<int>()).Distinct())
                c.Execute("INSERT INTO SolucionesXServicioTecnico (servicioTecnico_id, solucion_ids) VALUES (@servicioTecnicoId, @solucion_ids)", new { servicioTecnicoId, solucion_ids }, tx);
            // The order becomes closed and done, with the visit time; a reason of 0 is stored as
            // NULL, and a technician of 0 keeps the stored one.
            c.Execute("UPDATE ServiciosTecnicos SET estadoServicioTecnico_ids = @cerrado, cumplido = 1, fechaRealVisita = @fecha, comentariosDeCierre = @comentarios, " +
                "RazonesDeCierre_ids = NULLIF(@motivoDeCierreIds, 0), usuarioTecnicoId = IFNULL(NULLIF(@tecnicoId, 0), usuarioTecnicoId) WHERE id = @servicioTecnicoId",
                new { servicioTecnicoId, cerrado = (int)EstadosDeServicioTecnico.Cerrado, fecha, comentarios, motivoDeCierreIds, tecnicoId }, tx);
        }

        /// <summary>
        /// Records a maintenance and applies it to the dispenser: its new state, condition and location (those not given
        /// stay), whose it is after an installation, relocation (the order's client) or removal (nobody's, in transport),
        /// and its repair and sanitization dates. Lines charged to the client become a charge on the client's account.
        /// </summary>
        internal static MantenimientoDeDispensers_DTO RegistrarMantenimiento(IDbConnection c, IDbTransaction tx, MantenimientoDeDispensers_DTO m, bool pasarAObservacion, int? clienteDeLaOrden)
        {
            // The dispenser must exist and not be deleted.
            var dispenserId = m.dispenser_id;
            var d = c.QueryFirstOrDefault<VIEW_Dispensers_DTO>(SELECT_DISPENSER, new { dispenserId }, tx) ?? throw new Exception("No existe el dispenser " + dispenserId);
            // The previous state and condition, and the billed client, are taken from the
            // dispenser before it is updated below.
            m.estadoDispenserAnterior_ids = d.estadoDispenserActual_ids;
            m.condicionAnterior_ids = d.condicionActual_ids;
            m.clienteFacturado_id = d.clienteFactura_id;
            // A zero state, condition or location means "not given" and keeps the dispenser's
            // current value; a default fechaHora means now.
            if (m.estadoDispenserActual_ids == 0) m.estadoDispenserActual_ids = d.estadoDispenserActual_ids;
            if (m.condicionActual_ids == 0) m.condicionActual_ids = d.condicionActual_ids;
            if (m.ubicacionActual_ids == 0) m.ubicacionActual_ids = d.ubicacionActual_ids;
            if (m.fechaHora == default(DateTime)) m.fechaHora = Misc.DateNow();
            // Observation overrides any state and location given; an installation or relocation
            // below still sets the location to installed.
            if (pasarAObservacion)
            {
                m.estadoDispenserActual_ids = (int)EstadosDeDispensers.EnObservacion;
                m.ubicacionActual_ids = (int)UbicacionesDispensers.EnTaller;
            }

            // By default the dispenser stays with its current client; only installation,
            // relocation and removal change that.
            var cliente = d.clienteActual_id;
            var accion = (AccionesPrincipalesSobreDispensers)m.accionPrincipal_ids;
            if (accion == AccionesPrincipalesSobreDispensers.Instalacion || accion == AccionesPrincipalesSobreDispensers.Reubicacion)
            {
                // The order's client wins, then the client on the maintenance, then the current
                // one; with none of them there is nowhere to install.
                cliente = clienteDeLaOrden ?? m.cliente_id ?? d.clienteActual_id;
                if (cliente == null)
                    throw new Exception("Debe indicar el cliente donde se instala el dispenser " + d.numeroInterno);
                m.ubicacionActual_ids = (int)UbicacionesDispensers.InstaladoEnCliente;
            }
            else if (accion == AccionesPrincipalesSobreDispensers.Desinstalacion)
            {
                // A removal leaves the dispenser with no client; the location turns to transport
                // only when it would otherwise stay installed, so one sent to observation stays in
                // the workshop.
                cliente = null;
                if (m.ubicacionActual_ids == (int)UbicacionesDispensers.InstaladoEnCliente)
                    m.ubicacionActual_ids = (int)UbicacionesDispensers.EnTransporte;
            }
            // Unlike the dispenser's client above, the client the maintenance belongs to prefers
            // the value already on the maintenance over the order's client.
            m.cliente_id = m.cliente_id ?? clienteDeLaOrden ?? d.clienteActual_id;
            // The client the dispenser is at: after an installation, the new one; after a removal, the one it left
            m.clienteInstalado_id = cliente ?? d.clienteActual_id;

            var lineas = m.actividadesYRepuestos ?? new List<DetallesDeMantenimiento_DTO>();
            // Only flagged lines with a non-zero amount are charged: 2 × 150 gives 300 and is
            // charged, a price of 0 is not; every line is still stored below.
            var cobrar = lineas.Where(l => l.cobrarAlCliente && l.precioAlCliente * l.cantidad != 0).ToList();
            long? venta_id = null;
            if (cobrar.Count > 0)
            {
                // A charge needs a client; otherwise the whole maintenance is refused.
                if (m.cliente_id == null)
                    throw new Exception("El dispenser " + d.numeroInterno + " no tiene un cliente al que cobrar");
                venta_id = CargarACuenta(c, tx, m.cliente_id.Value, cobrar.Select(l => Tuple.Create((int?)l.articulo_id, l.precioAlCliente, l.cantidad)).ToList(),
                    "Mantenimiento del dispenser " + d.numeroInterno);
                // A maintenance charged here is already liquidado, so Validar refuses to transfer
                // its cost again.
                m.liquidado = true;
                m.cobrarAlCliente = true;
                // The stored total matches the sale amount, e.g. lines of 300 and 50 give 350.
                m.totalPrecioEnFactura = cobrar.Sum(l => l.precioAlCliente * l.cantidad);
            }

            // The end time is always fechaHora; only a repair gets an earlier start.
            m.id = c.ExecuteScalar<long>(
                "INSERT INTO MantenimientosDispensers (dispenser_id, dispenserAsociadoAServicioTecnico_id, estadoDispenserActual_ids, condicionActual_ids, ubicacionActual_ids, " +
                "estadoDispenserAnterior_ids, condicionAnterior_ids, comentarios, tecnico_id, fechaHora, cliente_id, clienteInstalado_id, clienteFacturado_id, esCobrable, " +
                "liquidado, accionPrincipal_ids, sintomaReal_ids, esRecambio, leyendaParaFactura, totalPrecioEnFactura, cobrarAlCliente, mostrarSoloLeyendaEnFactura, inicio, final) " +
                "VALUES (@dispenser_id, @dispenserAsociadoAServicioTecnico_id, @estadoDispenserActual_ids, @condicionActual_ids, @ubicacionActual_ids, @estadoDispenserAnterior_ids, " +
                "@condicionAnterior_ids, @comentarios, @tecnico_id, @fechaHora, @cliente_id, @clienteInstalado_id, @clienteFacturado_id, @esCobrable, @liquidado, " +
                "@accionPrincipal_ids, @sintomaReal_ids, @esRecambio, @leyendaParaFactura, @totalPrecioEnFactura, @cobrarAlCliente, @mostrarSoloLeyendaEnFactura, " +
                "@inicio, @fechaHora); SELECT last_insert_rowid();",
                new
                {
                    m.dispenser_id, m.dispenserAsociadoAServicioTecnico_id, m.estadoDispenserActual_ids, m.condicionActual_ids, m.ubicacionActual_ids, m.estadoDispenserAnterior_ids,
                    m.condicionAnterior_ids, m.comentarios, m.tecnico_id, m.fechaHora, m.cliente_id, m.clienteInstalado_id, m.clienteFacturado_id, m.esCobrable, m.liquidado,
                    m.accionPrincipal_ids, m.sintomaReal_ids, m.esRecambio, m.leyendaParaFactura, m.totalPrecioEnFactura, m.cobrarAlCliente, m.mostrarSoloLeyendaEnFactura,
                    // A repair runs from the moment the dispenser's state last changed
                    inicio = accion == AccionesPrincipalesSobreDispensers.Reparacion ? d.fechaUltimoCambioDeEstado ?? m.fechaHora : m.fechaHora
                }, tx);
            // The sale id is written only when a charge was made.
            if (venta_id != null)
                c.Execute("UPDATE MantenimientosDispensers SET ventaEntrega_id = @venta_id WHERE id = @id", new { venta_id, m.id }, tx);
            // Every line is stored, charged or not, and the caller's line DTOs get the maintenance
            // id and their own ids.
            foreach (var l in lineas)
            {
                l.mantenimiento_id = m.id;
                l.id = c.ExecuteScalar<long>("INSERT INTO DetallesDeMantenimientos (mantenimiento_id, articulo_id, cantidad, costo, precioAlCliente, cobrarAlCliente) " +
                    "VALUES (@mantenimiento_id, @articulo_id, @cantidad, @costo, @precioAlCliente, @cobrarAlCliente); SELECT last_insert_rowid();", l, tx);
            }

            // Only a sanitization moves the next date: a per-client interval of 90 days gives
            // fechaHora + 90 days; otherwise 6 months between sanitizations gives fechaHora + 6
            // months; with neither the next date becomes NULL.
            DateTime? proximaSanitizacion = d.fechaProximaSanitizacion;
            if (accion == AccionesPrincipalesSobreDispensers.Sanitizacion)
                proximaSanitizacion = d.sanitizacionPorCliente && d.diasEntreSanitizacionesPorCliente > 0 ? m.fechaHora.AddDays(d.diasEntreSanitizacionesPorCliente.Value)
                    : d.mesesEntreSanitizaciones > 0 ? m.fechaHora.AddMonths(d.mesesEntreSanitizaciones) : (DateTime?)null;
            // The current, location and billing client columns all take the same value, NULL after
            // a removal. In the CASE on fechaUltimoCambioDeEstado the column still holds the old
            // state, so the time moves only when the state really changes; the installation date
            // moves only on Instalacion, not on Reubicacion.
            c.Execute("UPDATE Dispensers SET estadoDispenserActual_ids = @estadoDispenserActual_ids, condicionActual_ids = @condicionActual_ids, " +
                "ubicacionActual_ids = @ubicacionActual_ids, clienteActual_id = @cliente, clienteLocacion_id = @cliente, clienteFactura_id = @cliente, " +
                "fechaInstalacionCliente = CASE WHEN @instala THEN @fechaHora ELSE fechaInstalacionCliente END, " +
                "fechaUltimaReparacion = CASE WHEN @repara THEN @fechaHora ELSE fechaUltimaReparacion END, " +
                "fechaUltimaSanitización = CASE WHEN @sanitiza THEN @fechaHora ELSE fechaUltimaSanitización END, fechaProximaSanitizacion = @proximaSanitizacion, " +
                "fechaUltimoCambioDeEstado = CASE WHEN estadoDispenserActual_ids <> @estadoDispenserActual_ids THEN @fechaHora ELSE fechaUltimoCambioDeEstado END " +
                "WHERE id = @dispenser_id",
                new
                {
                    m.estadoDispenserActual_ids, m.condicionActual_ids, m.ubicacionActual_ids, cliente, m.fechaHora, proximaSanitizacion, m.dispenser_id,
                    instala = accion == AccionesPrincipalesSobreDispensers.Instalacion, repara = accion == AccionesPrincipalesSobreDispensers.Reparacion,
                    sanitiza = accion == AccionesPrincipalesSobreDispensers.Sanitizacion
                }, tx);
            // Returns the caller's DTO filled with its id, the previous values and the derived
            // clients and totals.
            return m;
        }

        /// <summary>
        /// The row of the order's dispenser (adding it with the action when the order does not have it yet).
        /// </summary>
        internal static long Asociar(IDbConnection c, IDbTransaction tx, long servicioTecnico_id, int dispenser_id, int tipoDeAccion_ids, bool deCliente)
        {
            // Looks up the pair (order, dispenser) first, so an existing row is returned
            // unchanged, action and deCliente included; only when there is none is a row inserted.
            return c.ExecuteScalar<long?>("SELECT id FROM DispensersAsociadosAServiciosTecnicos WHERE servicioTecnico_id = @servicioTecnico_id AND dispenser_id = @dispenser_id",
                       new { servicioTecnico_id, dispenser_id }, tx)
                ?? c.ExecuteScalar<long>("INSERT INTO DispensersAsociadosAServiciosTecnicos (servicioTecnico_id, dispenser_id, tipoDeAccion_ids, deCliente) " +
                       "VALUES (@servicioTecnico_id, @dispenser_id, @tipoDeAccion_ids, @deCliente); SELECT last_insert_rowid();",
                       new { servicioTecnico_id, dispenser_id, tipoDeAccion_ids, deCliente }, tx);
        }

        /// <summary>
        /// Any state other than closed or cancelled passes, so both open and planned orders are
        /// returned; a missing order throws in ObtenerPorId.
        /// </summary>
        internal static ServicioTecnico_DTO ObtenerAbierto(IDbConnection c, IDbTransaction tx, long id)
        {
            var st = ObtenerPorId(c, tx, id);
            if (st.estadoServicioTecnico_ids == (int)EstadosDeServicioTecnico.Cerrado)
                throw new Exception("El servicio técnico " + id + " ya está cerrado");
            if (st.estadoServicioTecnico_ids == (int)EstadosDeServicioTecnico.Cancelado)
                throw new Exception("El servicio técnico " + id + " está cancelado");
            return st;
        }

        /// <summary>
        /// Reads the table rather than the view; throws when the id does not exist.
        /// </summary>
        private static ServicioTecnico_DTO ObtenerPorId(IDbConnection c, IDbTransaction tx, long id)
        {
            return c.QueryFirstOrDefault<ServicioTecnico_DTO>("SELECT * FROM ServiciosTecnicos WHERE id = @id", new { id }, tx)
                ?? throw new Exception("No existe el servicio técnico " + id);
        }

        private static void MoverDispenser(IDbConnection c, IDbTransaction tx, ServicioTecnico_DTO st, int dispenserId, AccionesPrincipalesSobreDispensers accion, int tecnicoId, DateTime fecha)
        {
            // The dispenser must exist and not be deleted.
            var d = c.QueryFirstOrDefault<VIEW_Dispensers_DTO>(SELECT_DISPENSER, new { dispenserId }, tx) ?? throw new Exception("No existe el dispenser " + dispenserId);
            // A removal or relocation needs the dispenser at the order's client, so one with no
            // client also fails; an installation accepts a free dispenser or one already at this
            // client.
            if (accion != AccionesPrincipalesSobreDispensers.Instalacion && d.clienteActual_id != st.cliente_id)
                throw new Exception("El dispenser " + d.numeroInterno + " no está instalado en el cliente");
            if (accion == AccionesPrincipalesSobreDispensers.Instalacion && d.clienteActual_id != null && d.clienteActual_id != st.cliente_id)
                throw new Exception("El dispenser " + d.numeroInterno + " está instalado en otro cliente");
            // Each action takes its activity article from its own configuration key.
            var clave = accion == AccionesPrincipalesSobreDispensers.Instalacion ? "ART_ID_INSTALACION"
                : accion == AccionesPrincipalesSobreDispensers.Desinstalacion ? "ART_ID_DESINSTALACION" : "ART_ID_REUBICACION";
            // The move is linked to the order's row for this dispenser, which is added when
            // missing; the order's client is passed so installation and relocation land there.
            RegistrarMantenimiento(c, tx, new MantenimientoDeDispensers_DTO
            {
                dispenser_id = dispenserId, dispenserAsociadoAServicioTecnico_id = Asociar(c, tx, st.id, dispenserId, (int)accion, false),
                accionPrincipal_ids = (int)accion, sintomaReal_ids = st.sintoma_ids, tecnico_id = tecnicoId, fechaHora = fecha, actividadesYRepuestos = Actividad(clave)
            }, false, st.cliente_id);
        }

        // The activity article of the configuration key (none while the key has no article id)
        private static List<DetallesDeMantenimiento_DTO> Actividad(string clave)
        {
            // A missing key reads as "0" and gives no line; a value that is not a number makes
            // Convert.ToInt32 throw. The line has no price and is not flagged, so it is never
            // charged.
            var articulo_id = Convert.ToInt32(ValoresDeContexto.ObtenerValorDeConfiguracion(clave, "0"));
            return articulo_id > 0 ? new List<DetallesDeMantenimiento_DTO> { new DetallesDeMantenimiento_DTO { articulo_id = articulo_id, cantidad = 1 } }
                : new List<DetallesDeMantenimiento_DTO>();
        }

        /// <summary>
        /// A charge on the client's account, as a subscription is charged: a sale with one item of type
        /// ItemTransferenciaDeCostosDeMantenimientos per line (article, unit price, quantity), and its debit in the
        /// client's consumption account. Returns the sale's id.
        /// </summary>
        private static long CargarACuenta(IDbConnection c, IDbTransaction tx, int cliente_id, List<Tuple<int?, decimal, int>> items, string descripcion)
        {
            // The amount is the sum of price × quantity, e.g. (article 5, 120, 2) and (no article,
            // 80, 1) give 320.
            var fecha = Misc.DateNow();
            var monto = items.Sum(i => i.Item2 * i.Item3);
            var venta_id = c.ExecuteScalar<long>("INSERT INTO VentasEntregas (cliente_id, fechaVenta, fechaAlta, montoVentaEntrega) VALUES (@cliente_id, @fecha, @fecha, @monto); " +
                "SELECT last_insert_rowid();", new { cliente_id, fecha, monto }, tx);
            // The VAT factor comes from the article's invoice tax type; lines with no article, or
            // an article without one, get 0 through IFNULL.
            foreach (var i in items)
                c.Execute("INSERT INTO ArticulosXVentasEntregas (ventaEntrega_id, tipoItem_id, articulo_id, precioUnitario, cantidad, factorIVA) VALUES (@venta_id, @tipo, @articulo_id, " +
                    "@precio, @cantidad, IFNULL((SELECT iva.factor FROM Articulos a JOIN TiposDeIva iva ON iva.id = a.tipoDeIva_facturaA WHERE a.id = @articulo_id), 0))",
                    new { venta_id, tipo = (int)TiposDeArticuloVendido.ItemTransferenciaDeCostosDeMantenimientos, articulo_id = i.Item1, precio = i.Item2, cantidad = i.Item3 }, tx);
            // The debit uses the same date and amount as the sale and is linked to it by its id.
            Repository_Transacciones.RegistrarMovimientoConsumos(c, tx, cliente_id, descripcion, TiposMovimientosConsumos.VentaEntrega, fecha, monto, 0, venta_id, null);
            return venta_id;
        }

        #endregion

        private static void CrearSanitizacion(IDbConnection c, IDbTransaction tx, int clienteId, List<int> dispensersIds, DateTime? fecha, int? tecnicoId, CurrentSession_DTO currentSession)
        {
            // A new instance is created because this method is static; passing tx makes the order
            // join the caller's transaction. The order names the dispenser only when it covers
            // exactly one.
            new Repository_ServicioTecnico().Create_ServicioTecnico(new ServicioTecnico_DTO
            {
                cliente_id = clienteId, dispenser_id = dispensersIds.Count == 1 ? dispensersIds[0] : (int?)null, sintoma_ids = (int)SintomasServiciosTecnicos.Sanitizacion,
                esSanitizacionPlanificada = true, fechaVisitaPlanificada = fecha, usuarioTecnicoId = tecnicoId, comentarios = "Sanitización planificada"
            }, dispensersIds.Select(id => new DispensersAsociadosAServiciosTecnicos_DTO { dispenser_id = id, tipoDeAccion_ids = (int)TiposDeAccionesSobreDispensers.Sanitizacion }).ToList(),
            tx, currentSession);
        }

        private static void CambiarEstadoEnTaller(int dispenserId, EstadosDeDispensers estado, UbicacionesDispensers ubicacion, Func<VIEW_Dispensers_DTO, string> impedimento)
        {
            // Runs on its own connection without a transaction and records no maintenance; the
            // dispenser's client is left as it is.
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var d = conexion.QueryFirstOrDefault<VIEW_Dispensers_DTO>(SELECT_DISPENSER, new { dispenserId }) ?? throw new Exception("No existe el dispenser " + dispenserId);
                // The check returns the reason the change is refused, or null when it is allowed;
                // the reason is appended to the dispenser's internal number in the message.
                var motivo = impedimento(d);
                if (motivo != null)
                    throw new Exception("El dispenser " + d.numeroInterno + " " + motivo);
                conexion.Execute("UPDATE Dispensers SET estadoDispenserActual_ids = @estado, ubicacionActual_ids = @ubicacion, fechaUltimoCambioDeEstado = @fecha WHERE id = @dispenserId",
                    new { estado = (int)estado, ubicacion = (int)ubicacion, fecha = Misc.DateNow(), dispenserId });
            }
        }

        private static List<VIEW_MantenimientosDispensers_DTO> Validar(List<long> idsMantenimientos)
        {
            // Runs on its own connection and only reads.
            if (idsMantenimientos == null || idsMantenimientos.Count == 0)
                throw new Exception("Debe seleccionar al menos un mantenimiento");
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var mantenimientos = conexion.Query<VIEW_MantenimientosDispensers_DTO>(
                    "SELECT * FROM VIEW_MantenimientosDispensers WHERE id IN @idsMantenimientos AND eliminado = 0 ORDER BY fechaHora, id", new { idsMantenimientos }).ToList();
                // FirstOrDefault over longs gives 0 when every id was found, so 0 means none is
                // missing; deleted maintenances count as missing.
                var falta = idsMantenimientos.FirstOrDefault(id => mantenimientos.All(m => m.id != id));
                if (falta != 0)
                    throw new Exception("No existe el mantenimiento " + falta);
                // One maintenance already liquidado rejects the whole list.
                var transferido = mantenimientos.FirstOrDefault(m => m.liquidado);
                if (transferido != null)
                    throw new Exception("El costo del mantenimiento " + transferido.id + " ya fue transferido");
                return mantenimientos;
            }
        }

        private static int UsuarioId(CurrentSession_DTO currentSession)
        {
            // Gives 0 when there is no session or no user; callers store that 0 as is.
            return currentSession != null && currentSession.User != null ? currentSession.User.usuario_id : 0;
        }

        private static T EnTransaccion<T>(IDbTransaction transaction, Func<IDbConnection, IDbTransaction, T> accion)
        {
            // With a caller's transaction the work runs on its connection and the caller decides
            // when to commit.
            if (transaction != null)
                return accion(transaction.Connection, transaction);
            // Otherwise a new connection and transaction are opened; Commit is reached only when
            // the work returns, so an exception leaves the transaction to be disposed uncommitted.
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                var resultado = accion(conexion, transaccion);
                transaccion.Commit();
                return resultado;
            }
        }
    }
}
