/*
 * Creates, reads and changes route sheets, the clients listed on them and the cash declared for
 * them, with Dapper over SQLite-style SQL (IFNULL, INSERT OR IGNORE, last_insert_rowid). Each
 * public method opens its own connection through BaseDeDatos.AbrirConexion, and writes that touch
 * several rows run in one transaction whose Commit is the last step, so an exception before it
 * leaves none of those writes committed. Generation runs from GenerarHojasDeRuta, route by route,
 * into GenerarHojaDeRuta, which creates a sheet or tops up an existing one. The private helpers
 * receive the caller's connection and transaction. ValidarHojaAbierta guards the edits,
 * AgregarCliente and QuitarCliente change client rows, Declarar recomputes the cash difference,
 * and ConClientes with ObtenerClientes attach the ordered client list to the sheets that are read.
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
    /// Holds no state between calls, so each method works only from its parameters and the
    /// database.
    /// </summary>
    public class Repository_HojasDeRuta : IRepository_HojasDeRuta
    {
        /// <summary>
        /// Column list shared by the reads that fill HojaDeRuta_DTO; callers append a WHERE clause
        /// that starts with a space. movil_id is aliased so that Dapper's name matching fills the
        /// movilId property.
        /// </summary>
        private const string SELECT_HOJA = "SELECT id, reparto_id, dia_ids, fechaRuta, montoEfectivoDeclarado, diferenciaActual, eliminada, cerrada, " +
            "estadoHojaDeRuta_ids, repartidor_id, movil_id AS movilId FROM HojasDeRuta";

        /// <summary>
        /// Ids of active routes are read in ascending order and the list is materialized before
        /// that connection closes. Each route is then generated in its own connection and
        /// transaction, so an exception on one route keeps the sheets already committed and stops
        /// the remaining ones. Because crearSinClientes is false, a route with no clients and no
        /// planned services for the date gets no sheet.
        /// </summary>
        public void GenerarHojasDeRuta(DateTime fecha)
        {
            List<int> repartos;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                repartos = conexion.Query<int>("SELECT id FROM Repartos WHERE activo = 1 ORDER BY id").ToList();
            }
            foreach (var reparto_id in repartos)
                GenerarHojaDeRuta(fecha, reparto_id, false);
        }

        /// <summary>
        /// crearSinClientes lets a caller get an empty sheet when nothing is found for the date; an
        /// inactive or unknown route throws before anything is written.
        /// </summary>
        public void GenerarHojaDeRuta(DateTime fecha, int reparto_id, bool crearSinClientes)
        {
            // The sheet of a route and date holds the route's clients visited on that weekday, in the route's order, and
            // then the clients planned onto the route for the date, and those of the technical service orders planned onto it,
            // each with its order. Generating again makes no second sheet: it only adds what was planned since, unless the sheet is closed.
            fecha = fecha.Date;
            // Weekday number used both to pick the route's regular clients from
            // VIEW_ClientesXRepartos and as the dia_ids stored on a new sheet.
            var dia_ids = Misc.ObtenerNumeroDiaDeLaSemana(fecha);
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // IFNULL turns a missing device or default vehicle into 0, and the insert's NULLIF
                // turns 0 back into NULL, so 0 means none here.
                var reparto = conexion.QueryFirstOrDefault<RepartoDTO>(
                    "SELECT id, repartidor_id, IFNULL(movil_id, 0) AS movil_id, IFNULL(vehiculoPredeterminado_id, 0) AS vehiculoPredeterminado_id " +
                    "FROM Repartos WHERE id = @reparto_id AND activo = 1", new { reparto_id }, transaccion);
                if (reparto == null)
                    throw new Exception("No existe el reparto " + reparto_id);

                // date() on both sides ignores the time of day; deleted sheets are not matched, so
                // a deleted sheet does not stop a new one being created for the same route and
                // date.
                var hoja = conexion.QueryFirstOrDefault<HojaDeRuta_DTO>(
                    "SELECT id, cerrada FROM HojasDeRuta WHERE reparto_id = @reparto_id AND date(fechaRuta) = date(@fecha) AND eliminada = 0",
                    new { reparto_id, fecha }, transaccion);
                // A closed sheet returns before any write, and the uncommitted transaction is
                // simply disposed.
                if (hoja != null && hoja.cerrada)
                    return;
                var hojaDeRuta_id = hoja == null ? (long?)null : hoja.id;
                var clientes = new List<int>();
                // Regular clients are loaded only for a new sheet, so regenerating an existing one
                // does not bring back clients that were removed by hand. In the ORDER BY, orden =
                // 0 is 1 for unordered clients and 0 otherwise, which puts them last: orders 3, 0,
                // 1 come out as 1, 3, 0, with ties broken by name.
                if (hojaDeRuta_id == null)
                    clientes.AddRange(conexion.Query<int>(
                        "SELECT cliente_id FROM VIEW_ClientesXRepartos WHERE reparto_id = @reparto_id AND dia_ids = @dia_ids ORDER BY orden = 0, orden, nombreCliente",
                        new { reparto_id, dia_ids }, transaccion));
                // Only planned entries not yet tied to a sheet are taken, which is why a second
                // run does not add them again; entries of deleted clients are left out.
                var planificados = conexion.Query<VIEW_ClientesPlanificados_DTO>(
                    "SELECT id, cliente_id FROM ClientesPlanificados p WHERE reparto_id = @reparto_id AND date(fechaReparto) = date(@fecha) " +
                    "AND hojaDeRuta_id IS NULL AND EXISTS (SELECT 1 FROM Clientes c WHERE c.id = p.cliente_id AND c.eliminado = 0) ORDER BY id",
                    new { reparto_id, fecha }, transaccion).ToList();
                clientes.AddRange(planificados.Select(x => x.cliente_id));
                // Services count only while in the Planificado state and with a client, since the
                // client id is read with .Value further down.
                var servicios = conexion.Query<ServicioTecnico_DTO>(
                    "SELECT id, cliente_id FROM ServiciosTecnicos WHERE reparto_id = @reparto_id AND date(fechaVisitaPlanificada) = date(@fecha) " +
                    "AND estadoServicioTecnico_ids = @planificado AND cliente_id IS NOT NULL ORDER BY id",
                    new { reparto_id, fecha, planificado = (int)EstadosDeServicioTecnico.Planificado }, transaccion).ToList();

                if (hojaDeRuta_id == null)
                {
                    // Planned clients are already part of clientes here, so a sheet is created
                    // whenever there is any regular client, planned client or planned service.
                    if (clientes.Count == 0 && servicios.Count == 0 && !crearSinClientes)
                        return;
                    // The insert and last_insert_rowid run in the same command on this connection,
                    // which returns the new sheet's id; fechaRuta is stored at midnight because
                    // fecha was truncated with .Date.
                    hojaDeRuta_id = conexion.ExecuteScalar<long>(
                        "INSERT INTO HojasDeRuta (reparto_id, dia_ids, fechaRuta, estadoHojaDeRuta_ids, repartidor_id, movil_id, vehiculo_id) " +
                        "VALUES (@reparto_id, @dia_ids, @fecha, @estado, @repartidor_id, NULLIF(@movil_id, 0), NULLIF(@vehiculo_id, 0)); SELECT last_insert_rowid();",
                        new { reparto_id, dia_ids, fecha, estado = Estados_HojasDeRuta.GENERADA, reparto.repartidor_id, reparto.movil_id, vehiculo_id = reparto.vehiculoPredeterminado_id },
                        transaccion);
                }
                // The result of AgregarCliente is ignored: a client listed twice, for example both
                // regular and planned, keeps the position of its first insert when the second one
                // is ignored.
                foreach (var cliente_id in clientes)
                    AgregarCliente(conexion, transaccion, cliente_id, hojaDeRuta_id.Value, false, false, null, null, null);
                // Every picked planned entry is tied to the sheet, even when its client was
                // already on it, and this is what the hojaDeRuta_id IS NULL filter checks on the
                // next run.
                foreach (var planificado in planificados)
                    conexion.Execute("UPDATE ClientesPlanificados SET hojaDeRuta_id = @hojaDeRuta_id WHERE id = @id",
                        new { hojaDeRuta_id, planificado.id }, transaccion);
                // A client already on the sheet takes the order on his row, when it has none
                foreach (var servicio in servicios)
                    if (!AgregarCliente(conexion, transaccion, servicio.cliente_id.Value, hojaDeRuta_id.Value, false, false, servicio.id, null, null))
                        conexion.Execute("UPDATE ClientesXHojasDeRuta SET servicioTecnico_id = @id WHERE hojaDeRuta_id = @hojaDeRuta_id AND cliente_id = @cliente_id " +
                            "AND servicioTecnico_id IS NULL", new { servicio.id, hojaDeRuta_id, servicio.cliente_id }, transaccion);
                // Only here do the new sheet, its client rows and the planned-entry links become
                // permanent; an exception before this point leaves none of them.
                transaccion.Commit();
            }
        }

        /// <summary>
        /// Returns null when the route has no live sheet for the date, since ConClientes passes
        /// null through; the overload that takes an id throws instead.
        /// </summary>
        public HojaDeRuta_DTO ObtenerHojaDeRuta(DateTime fecha, int reparto_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return ConClientes(conexion, conexion.QueryFirstOrDefault<HojaDeRuta_DTO>(
                    SELECT_HOJA + " WHERE reparto_id = @reparto_id AND date(fechaRuta) = date(@fecha) AND eliminada = 0", new { reparto_id, fecha = fecha.Date }));
            }
        }

        /// <summary>
        /// Throws both for an unknown id and for a deleted sheet; otherwise the sheet comes back
        /// with its ordered clients.
        /// </summary>
        public HojaDeRuta_DTO ObtenerHojaDeRuta(long hojaDeRutaId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var hojaDeRuta = conexion.QueryFirstOrDefault<HojaDeRuta_DTO>(SELECT_HOJA + " WHERE id = @hojaDeRutaId AND eliminada = 0", new { hojaDeRutaId });
                if (hojaDeRuta == null)
                    throw new Exception("No existe la hoja de ruta " + hojaDeRutaId);
                return ConClientes(conexion, hojaDeRuta);
            }
        }

        public HojaDeRuta_DTO ObtenerHojaDeRuta(string codigoIdentificacionMovil, DateTime fechaDeHojaDeRuta)
        {
            // The sheet of the date worked by the device that identifies itself by the code
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Unlike the other two overloads, this one returns the sheet without its client
                // list.
                var hojaDeRuta = conexion.QueryFirstOrDefault<HojaDeRuta_DTO>(SELECT_HOJA + " WHERE movil_id IN (SELECT id FROM Moviles WHERE codigoIdentificacionDeMovil = @codigoIdentificacionMovil) " +
                    "AND date(fechaRuta) = date(@fecha) AND eliminada = 0", new { codigoIdentificacionMovil, fecha = fechaDeHojaDeRuta.Date });
                if (hojaDeRuta == null)
                    throw new Exception("No hay hoja de ruta del móvil " + codigoIdentificacionMovil + " para el " + fechaDeHojaDeRuta.ToString("dd/MM/yyyy"));
                return hojaDeRuta;
            }
        }

        /// <summary>
        /// Reads the view row and then its clients on the same connection; a missing id throws
        /// before the client query runs.
        /// </summary>
        public VIEW_HojasDeRutas_DTO ObtenerDetallesHojaDeRuta(long hojaDeRutaId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var hojaDeRuta = conexion.QueryFirstOrDefault<VIEW_HojasDeRutas_DTO>("SELECT * FROM VIEW_HojasDeRutas WHERE id = @hojaDeRutaId", new { hojaDeRutaId });
                if (hojaDeRuta == null)
                    throw new Exception("No existe la hoja de ruta " + hojaDeRutaId);
                hojaDeRuta.Clientes = ObtenerClientes(conexion, hojaDeRutaId);
                return hojaDeRuta;
            }
        }

        /// <summary>
        /// Returns null rather than throwing when the view has no row for the id.
        /// </summary>
        public VIEW_HojasDeRutas_DTO ObtenerHojaDeRutaSinClientes(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.QueryFirstOrDefault<VIEW_HojasDeRutas_DTO>("SELECT * FROM VIEW_HojasDeRutas WHERE id = @hojaDeRutaId", new { hojaDeRutaId });
            }
        }

        /// <summary>
        /// A null route list is treated as empty, which matches no sheet. Each sheet found then
        /// loads its clients with one more query on the same open connection.
        /// </summary>
        public List<HojaDeRuta_DTO> ObtenerHojasDeRutas(DateTime fecha, List<int> reparto_ids)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<HojaDeRuta_DTO>(SELECT_HOJA + " WHERE date(fechaRuta) = date(@fecha) AND reparto_id IN @reparto_ids AND eliminada = 0 ORDER BY reparto_id",
                    new { fecha = fecha.Date, reparto_ids = reparto_ids ?? new List<int>() }).Select(h => ConClientes(conexion, h)).ToList();
            }
        }

        public List<VIEW_HojasDeRutas_DTO> BuscarHojasDeRutas(DateTime fecha, int? reparto_id, bool cargarClientes, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var hojasDeRutas = conexion.Query<VIEW_HojasDeRutas_DTO>(
                    "SELECT * FROM VIEW_HojasDeRutas WHERE date(fechaRuta) = date(@fecha) AND (@reparto_id IS NULL OR reparto_id = @reparto_id) ORDER BY nombreReparto",
                    new { fecha = fecha.Date, reparto_id }).ToList();
                // One client query per sheet, on the same connection, and only when requested.
                if (cargarClientes)
                    hojasDeRutas.ForEach(x => x.Clientes = ObtenerClientes(conexion, x.id));
                return hojasDeRutas;
            }
        }

        /// <summary>
        /// The sheets not closed yet (the yard checks are made on them), the latest first.
        /// </summary>
        public List<VIEW_HojasDeRutas_DTO> ObtenerHojasDeRutasActivas()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Sorted by date descending and then by route name, so the most recent day's
                // sheets come first.
                return conexion.Query<VIEW_HojasDeRutas_DTO>("SELECT * FROM VIEW_HojasDeRutas WHERE cerrada = 0 ORDER BY fechaRuta DESC, nombreReparto").ToList();
            }
        }

        /// <summary>
        /// The sheet's clients become the given ones: those not given are taken off it, the new ones put last.
        /// </summary>
        public void ModificarHojaDeRuta(List<ClientesXHojasDeRuta_DTO> clientes, long hojaDeRuta_id)
        {
            // A null list becomes empty, which removes every client from the sheet.
            clientes = clientes ?? new List<ClientesXHojasDeRuta_DTO>();
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The check runs inside the transaction, before any client is removed.
                ValidarHojaAbierta(conexion, transaccion, hojaDeRuta_id);
                // Removal comes before additions. With current clients {5, 7} and given {7, 9},
                // client 5 is deleted, 7 keeps its row, and 9 is added at the highest order plus
                // one.
                var actuales = conexion.Query<int>("SELECT cliente_id FROM ClientesXHojasDeRuta WHERE hojaDeRuta_id = @hojaDeRuta_id", new { hojaDeRuta_id }, transaccion).ToList();
                foreach (var cliente_id in actuales.Where(a => !clientes.Any(c => c.cliente_id == a)))
                    QuitarCliente(conexion, transaccion, cliente_id, hojaDeRuta_id);
                // For clients already on the sheet the insert is ignored, so their order and
                // flags, esPedido included, stay as they were and the result is not checked.
                foreach (var cliente in clientes)
                    AgregarCliente(conexion, transaccion, cliente.cliente_id, hojaDeRuta_id, cliente.esPedido, false, null, null, null);
                transaccion.Commit();
            }
        }

        public void RegistrarDineroDeclarado(decimal montoEfectivoDeclarado, int repartidor_id, long hojaDeRuta_id)
        {
            // Declaring an amount replaces a declaration by banknotes
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The open-sheet check comes before the amount check, so a closed or missing sheet
                // throws its own message even for a negative amount.
                ValidarHojaAbierta(conexion, transaccion, hojaDeRuta_id);
                if (montoEfectivoDeclarado < 0)
                    throw new Exception("El monto declarado no puede ser negativo");
                // Removes any banknote breakdown, leaving the plain amount as the only
                // declaration.
                conexion.Execute("DELETE FROM DeclaracionesEfectivo WHERE hojaDeRuta_id = @hojaDeRuta_id", new { hojaDeRuta_id }, transaccion);
                // A driver id of 0 becomes NULL through NULLIF, and IFNULL then keeps the stored
                // driver, so 0 leaves the driver unchanged.
                conexion.Execute("UPDATE HojasDeRuta SET repartidor_id = IFNULL(NULLIF(@repartidor_id, 0), repartidor_id) WHERE id = @hojaDeRuta_id",
                    new { repartidor_id, hojaDeRuta_id }, transaccion);
                // The amount and the difference are written after the driver, in the same
                // transaction.
                Declarar(conexion, transaccion, hojaDeRuta_id, montoEfectivoDeclarado);
                transaccion.Commit();
            }
        }

        public void RegistrarDineroDeclarado(List<DeclaracionesEfectivo_DTO> declaraciones, long hojaDeRuta_id)
        {
            // The banknotes counted replace what was declared before; the amount declared is their total
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Runs before the delete, so a closed or missing sheet keeps its earlier
                // declaration.
                ValidarHojaAbierta(conexion, transaccion, hojaDeRuta_id);
                conexion.Execute("DELETE FROM DeclaracionesEfectivo WHERE hojaDeRuta_id = @hojaDeRuta_id", new { hojaDeRuta_id }, transaccion);
                decimal monto = 0;
                // Entries with a zero count are neither stored nor summed; a null list declares 0.
                foreach (var declaracion in (declaraciones ?? new List<DeclaracionesEfectivo_DTO>()).Where(d => d.cantidad != 0))
                {
                    // A negative count throws mid-loop, and the uncommitted transaction also
                    // discards the delete and any rows already inserted.
                    if (declaracion.cantidad < 0)
                        throw new Exception("La cantidad de billetes no puede ser negativa");
                    // The DTO itself is the parameter object, so its billete_id property fills
                    // @billete_id; an unknown banknote gives null and throws.
                    var valor = conexion.ExecuteScalar<decimal?>("SELECT valorNominal FROM Billetes WHERE id = @billete_id", declaracion, transaccion);
                    if (valor == null)
                        throw new Exception("No existe el billete " + declaracion.billete_id);
                    conexion.Execute("INSERT INTO DeclaracionesEfectivo (billete_id, cantidad, hojaDeRuta_id) VALUES (@billete_id, @cantidad, @hojaDeRuta_id)",
                        new { declaracion.billete_id, declaracion.cantidad, hojaDeRuta_id }, transaccion);
                    // Running total of face value times count: 3 notes of 100 and 2 of 50 give
                    // 400.
                    monto += valor.Value * declaracion.cantidad;
                }
                // The total is written as the declared amount and the difference is recomputed
                // from it.
                Declarar(conexion, transaccion, hojaDeRuta_id, monto);
                transaccion.Commit();
            }
        }

        /// <summary>
        /// Five independent reads share one parameter object, each filtered by client and sheet;
        /// the articles view names its sheet column hojaRuta_id.
        /// </summary>
        public OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(int cliente_id, long hojaDeRuta_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var filtro = new { cliente_id, hojaDeRuta_id };
                return new OperacionesConCliente_DTO
                {
                    Articulos = conexion.Query<VIEW_ArticulosXVentasEntregas_DTO>(
                        "SELECT * FROM VIEW_ArticulosXVentasEntregas WHERE cliente_id = @cliente_id AND hojaRuta_id = @hojaDeRuta_id ORDER BY id", filtro).ToList(),
                    CobrosConsumos = conexion.Query<VIEW_CobrosConsumos_DTO>(
                        "SELECT * FROM VIEW_CobrosConsumos WHERE cliente_id = @cliente_id AND hojaDeRuta_id = @hojaDeRuta_id ORDER BY id", filtro).ToList(),
                    CobrosFacturas = conexion.Query<VIEW_CobrosFacturas_DTO>(
                        "SELECT * FROM VIEW_CobrosFacturas WHERE cliente_id = @cliente_id AND hojaDeRuta_id = @hojaDeRuta_id ORDER BY id", filtro).ToList(),
                    Devoluciones = conexion.Query<VIEW_Devoluciones_DTO>(
                        "SELECT * FROM VIEW_Devoluciones WHERE cliente_id = @cliente_id AND hojaDeRuta_id = @hojaDeRuta_id ORDER BY id", filtro).ToList(),
                    PrestamosDevolucionesEnvases = conexion.Query<VIEW_PrestamosDevolucionesEnvases_DTO>(
                        "SELECT * FROM VIEW_PrestamosDevolucionesEnvases WHERE cliente_id = @cliente_id AND hojaDeRuta_id = @hojaDeRuta_id ORDER BY id", filtro).ToList()
                };
            }
        }

        public OperacionesTempConCliente_DTO ObtenerOperacionesTemporalesConCliente_HojaDeRuta(int cliente_id, long hojaDeRuta_id)
        {
            // The visit sale captured for the client on the sheet (TransaccionesTemporales) and its articles; the captured
            // invoice collections, returns and containers are not kept apart from the visit: none
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // ORDER BY id DESC picks the most recently captured sale when several exist; with
                // none, the article list is left empty and no articles query runs.
                var venta = conexion.QueryFirstOrDefault<VIEW_TEMP_VisitasVentasEntregas_DTO>(
                    "SELECT * FROM TEMP_VisitasVentasEntregas WHERE cliente_id = @cliente_id AND hojaDeRuta_id = @hojaDeRuta_id ORDER BY id DESC", new { cliente_id, hojaDeRuta_id });
                return new OperacionesTempConCliente_DTO
                {
                    VentaVisita = venta,
                    Articulos = venta == null ? new List<VIEW_TEMP_ArticulosXVentasEntregas_DTO>() : conexion.Query<VIEW_TEMP_ArticulosXVentasEntregas_DTO>(
                        "SELECT * FROM VIEW_TEMP_ArticulosXVentasEntregas WHERE venta_id = @id ORDER BY id", new { venta.id }).ToList(),
                    CobrosFacturas = new List<VIEW_TEMP_CobrosFacturas_DTO>(),
                    Devoluciones = new List<VIEW_TEMP_Devoluciones_DTO>(),
                    Envases = new List<VIEW_TEMP_Envases_DTO>(),
                    CobrosConsumos = new List<ViewTempCobrosConsumosDto>()
                };
            }
        }

        /// <summary>
        /// The order of checks decides the error: open sheet first, then an existing, non-deleted
        /// client, then the duplicate test. A duplicate throws, so nothing is committed.
        /// </summary>
        public void AgregarClienteAHojaDeRuta(int clienteId, long hojaDeRuta_id, bool esPedido, bool esVentaExtra, long? servicioTecnicoId, long? incidenteId, string notas)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                ValidarHojaAbierta(conexion, transaccion, hojaDeRuta_id);
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Clientes WHERE id = @clienteId AND eliminado = 0", new { clienteId }, transaccion) == 0)
                    throw new Exception("No existe el cliente " + clienteId);
                if (!AgregarCliente(conexion, transaccion, clienteId, hojaDeRuta_id, esPedido, esVentaExtra, servicioTecnicoId, incidenteId, notas))
                    throw new Exception("El cliente ya está en la hoja de ruta");
                transaccion.Commit();
            }
        }

        /// <summary>
        /// QuitarCliente returning false means no row was deleted, and that is turned into an error
        /// that leaves the transaction uncommitted.
        /// </summary>
        public void EliminarClienteDeHojaDeRuta(int clienteId, long hojaRuta_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                ValidarHojaAbierta(conexion, transaccion, hojaRuta_id);
                if (!QuitarCliente(conexion, transaccion, clienteId, hojaRuta_id))
                    throw new Exception("El cliente no está en la hoja de ruta");
                transaccion.Commit();
            }
        }

        /// <summary>
        /// Two separate statements without a transaction: an unknown state is rejected first, then
        /// an update that touches no row reports a missing or deleted sheet. It does not call
        /// ValidarHojaAbierta.
        /// </summary>
        public void CambiarDeEstadoHojaDeRuta(long hojaDeRuta_id, int estadoIds)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM EstadosHojasDeRuta WHERE id = @estadoIds", new { estadoIds }) == 0)
                    throw new Exception("No existe el estado de hoja de ruta " + estadoIds);
                if (conexion.Execute("UPDATE HojasDeRuta SET estadoHojaDeRuta_ids = @estadoIds WHERE id = @hojaDeRuta_id AND eliminada = 0", new { estadoIds, hojaDeRuta_id }) == 0)
                    throw new Exception("No existe la hoja de ruta " + hojaDeRuta_id);
            }
        }

        public void ConfirmarCierreHojaDeRuta(long hojaDeRuta_id)
        {
            // The settlement is confirmed once the handheld has been unloaded: the driver's route is finished
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Only an open sheet can be confirmed.
                ValidarHojaAbierta(conexion, transaccion, hojaDeRuta_id);
                var estado = conexion.ExecuteScalar<int>("SELECT estadoHojaDeRuta_ids FROM HojasDeRuta WHERE id = @hojaDeRuta_id", new { hojaDeRuta_id }, transaccion);
                // REP_FINALIZADO is also accepted, so confirming again just recomputes the
                // difference and sets the same state.
                if (estado != Estados_HojasDeRuta.DESCARGADA && estado != Estados_HojasDeRuta.REP_FINALIZADO)
                    throw new Exception("La hoja de ruta " + hojaDeRuta_id + " no fue descargada del móvil");
                // Re-declares the amount already stored, so collections and expenses recorded
                // since the declaration are reflected in diferenciaActual.
                Declarar(conexion, transaccion, hojaDeRuta_id, conexion.ExecuteScalar<decimal>("SELECT montoEfectivoDeclarado FROM HojasDeRuta WHERE id = @hojaDeRuta_id",
                    new { hojaDeRuta_id }, transaccion));
                conexion.Execute("UPDATE HojasDeRuta SET estadoHojaDeRuta_ids = @estado WHERE id = @hojaDeRuta_id",
                    new { estado = Estados_HojasDeRuta.REP_FINALIZADO, hojaDeRuta_id }, transaccion);
                transaccion.Commit();
            }
        }

        /// <summary>
        /// Loads the full details first, so a missing sheet throws before CargaMovil is used.
        /// </summary>
        public void CargarHojaDeRutaMobile(long hojaDeRuta_id)
        {
            new CargaMovil().Cargar(ObtenerDetallesHojaDeRuta(hojaDeRuta_id));
        }

        /// <summary>
        /// Same order as the load: details are read, throwing for an unknown id, and then handed to
        /// DescargaMovil with the session.
        /// </summary>
        public void DescargarHojaDeRutaMobile(long hojaDeRuta_id, CurrentSession_DTO currentSession)
        {
            new DescargaMovil().Descargar(ObtenerDetallesHojaDeRuta(hojaDeRuta_id), currentSession);
        }

        public List<VIEW_DeclaracionesEfectivo_DTO> ObtenerRendicionDeEfectivo(long hojaDeRuta_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Largest face value first.
                return conexion.Query<VIEW_DeclaracionesEfectivo_DTO>(
                    "SELECT * FROM VIEW_DeclaracionesEfectivo WHERE hojaDeRuta_id = @hojaDeRuta_id ORDER BY valorNominal DESC", new { hojaDeRuta_id }).ToList();
            }
        }

        public HojaDeRutaExportableDto ObtenerHojaDeRutaExportable(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            // Details are read on their own connection and throw for an unknown sheet; the client
            // ids gathered here drive every IN @clientes filter below.
            var hojaDeRuta = ObtenerDetallesHojaDeRuta(hojaDeRutaId);
            var clientes = hojaDeRuta.Clientes.Select(x => x.cliente_id).ToList();
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var repFacturas = new Repository_Facturas();
                return new HojaDeRutaExportableDto
                {
                    HojaDeRuta = hojaDeRuta,
                    ArticulosComodato = conexion.Query<VIEW_ComodatosXCliente_DTO>(
                        "SELECT * FROM VIEW_ComodatosXCliente WHERE cliente_id IN @clientes AND activo = 1 ORDER BY cliente_id, id", new { clientes }).ToList(),
                    // The items of the subscriptions in force on the sheet's date
                    ArticulosAbonos = conexion.Query<VIEW_ArticulosXAbonoDTO>(
                        "SELECT * FROM VIEW_ArticulosXAbono WHERE cliente_id IN @clientes AND abono_id IN (SELECT id FROM AbonosClientes WHERE eliminado = 0) " +
                        "AND date(fechaVigencia) <= date(@fechaRuta) AND (fechaVigenciaHasta IS NULL OR date(fechaVigenciaHasta) >= date(@fechaRuta)) ORDER BY cliente_id, id",
                        new { clientes, hojaDeRuta.fechaRuta }).ToList(),
                    // The clients' unpaid invoices, as the handheld's file holds them
                    FacturasPendientes = clientes.SelectMany(c => repFacturas.ObtenerImpagasFacturasDelCliente(c)).ToList(),
                    ArticulosLista = conexion.Query<VIEW_Articulos_DTO>("SELECT * FROM VIEW_Articulos WHERE eliminado = 0 ORDER BY nombreArticulo").ToList(),
                    Envases = conexion.Query<VIEW_EnvasesPorComodato_DTO>(
                        "SELECT * FROM VIEW_EnvasesPorComodato WHERE cliente_id IN @clientes ORDER BY cliente_id, id", new { clientes }).ToList(),
                    ServiciosTecnicos = conexion.Query<VIEW_ServiciosTecnicos_DTO>("SELECT * FROM VIEW_ServiciosTecnicos WHERE id IN " +
                        "(SELECT servicioTecnico_id FROM ClientesXHojasDeRuta WHERE hojaDeRuta_id = @hojaDeRutaId) ORDER BY id", new { hojaDeRutaId }).ToList()
                };
            }
        }

        public void AsignarMovil(long hojasDeRutasId, int movilAsignadoId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // 0 clears the device through NULLIF; zero rows updated means the sheet is missing
                // or deleted.
                if (conexion.Execute("UPDATE HojasDeRuta SET movil_id = NULLIF(@movilAsignadoId, 0) WHERE id = @hojasDeRutasId AND eliminada = 0",
                    new { hojasDeRutasId, movilAsignadoId }) == 0)
                    throw new Exception("No existe la hoja de ruta " + hojasDeRutasId);
            }
        }

        public void AsignarMovilYVehiculo(long hojasDeRutasId, int movilAsignadoId, int vehiculoId, int repartidorId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Each id of 0 clears its column, the driver included, unlike
                // RegistrarDineroDeclarado, where a driver id of 0 keeps the stored driver.
                if (conexion.Execute(
                    "UPDATE HojasDeRuta SET movil_id = NULLIF(@movilAsignadoId, 0), vehiculo_id = NULLIF(@vehiculoId, 0), repartidor_id = NULLIF(@repartidorId, 0) " +
                    "WHERE id = @hojasDeRutasId AND eliminada = 0", new { hojasDeRutasId, movilAsignadoId, vehiculoId, repartidorId }) == 0)
                    throw new Exception("No existe la hoja de ruta " + hojasDeRutasId);
            }
        }

        public List<VIEW_HojasDeRutasConMoviles_DTO> ObtenerUbicacionesDeRepartos(DateTime fecha, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Every sheet of the date, ordered by route name.
                return conexion.Query<VIEW_HojasDeRutasConMoviles_DTO>(
                    "SELECT * FROM VIEW_HojasDeRutasConMoviles WHERE date(fechaRuta) = date(@fecha) ORDER BY nombreReparto", new { fecha = fecha.Date }).ToList();
            }
        }

        public List<PrestamosPendientesDeClientePorHojaDeRuta_DTO> ObtenerAlarmasDelCliente(long hojaDeRutaId, int clienteId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The JOIN with ClientesXHojasDeRuta makes the result empty when the client is not
                // on the sheet; only container loans still owed, with cantidadAdeudada > 0, are
                // listed.
                return conexion.Query<PrestamosPendientesDeClientePorHojaDeRuta_DTO>(
                    "SELECT p.id, p.cliente_id, p.cliente, p.cantidadAdeudada, p.nombreArticulo, p.articulo_id FROM VIEW_PrestamosDeEnvasesAcumulado p " +
                    "JOIN ClientesXHojasDeRuta x ON x.cliente_id = p.cliente_id AND x.hojaDeRuta_id = @hojaDeRutaId " +
                    "WHERE p.cliente_id = @clienteId AND p.cantidadAdeudada > 0 ORDER BY p.nombreArticulo", new { hojaDeRutaId, clienteId }).ToList();
            }
        }

        public void OrdenarClientes(List<OrdenDeClienteDeHojaDeRutaDto> clientes, CurrentSession_DTO currentSession)
        {
            // A null or empty list throws before any connection is opened.
            if (clientes == null || clientes.Count == 0)
                throw new Exception("No hay clientes para ordenar");
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                foreach (var cliente in clientes)
                {
                    // Each DTO is its own parameter object, supplying orden, cliente_id and
                    // hojaDeRutaId, so one call can reorder rows of different sheets. A pair that
                    // matches no row throws and undoes the earlier updates.
                    if (conexion.Execute("UPDATE ClientesXHojasDeRuta SET orden = @orden WHERE cliente_id = @cliente_id AND hojaDeRuta_id = @hojaDeRutaId",
                        cliente, transaccion) == 0)
                        throw new Exception("El cliente " + cliente.cliente_id + " no está en la hoja de ruta " + cliente.hojaDeRutaId);
                }
                transaccion.Commit();
            }
        }

        public void CerrarHojasDeRutas(DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            // The sheets of the period whose closing was confirmed are closed
            if (desde > hasta)
                throw new Exception("La fecha desde no puede ser mayor a la fecha hasta");
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // A single statement, so no transaction is needed: only live, still-open sheets in
                // REP_FINALIZADO get both the closed flag and the CERRADA state. BETWEEN over
                // date() is inclusive, so a range from the 1st to the 3rd closes the finalized
                // sheets of all three days.
                conexion.Execute("UPDATE HojasDeRuta SET cerrada = 1, estadoHojaDeRuta_ids = @cerrada WHERE eliminada = 0 AND cerrada = 0 AND estadoHojaDeRuta_ids = @finalizada " +
                    "AND date(fechaRuta) BETWEEN date(@desde) AND date(@hasta)", new { cerrada = Estados_HojasDeRuta.CERRADA, finalizada = Estados_HojasDeRuta.REP_FINALIZADO, desde, hasta });
            }
        }

        /// <summary>
        /// Sets the cash declared and its difference with the cash to hand in: the cash collected on the sheet (an invoice's less the
        /// withholdings kept) less its expenses, as the settlement counts it.
        /// </summary>
        private static void Declarar(IDbConnection conexion, IDbTransaction transaccion, long hojaDeRuta_id, decimal monto)
        {
            // Difference = declared − cash consumption collections − cash invoice collections net
            // of withholdings (credit-note ones excluded) + expenses. Declared 1000, consumptions
            // 700, an invoice of 400 with 50 withheld and expenses of 100 give 1000 − 700 − 350 +
            // 100 = 50, so a positive value means more cash was declared than expected. The same
            // Efectivo value filters both formaDePago_ids and formaDeCobro_ids.
            conexion.Execute(
                "UPDATE HojasDeRuta SET montoEfectivoDeclarado = @monto, diferenciaActual = @monto - (SELECT IFNULL(SUM(montoCobrado), 0) FROM CobrosConsumos " +
                "WHERE hojaDeRuta_id = @hojaDeRuta_id AND formaDePago_ids = @efectivo) - (SELECT IFNULL(SUM(montoCobro - totalRetenciones), 0) FROM CobrosFacturas " +
                "WHERE hojaDeRuta_id = @hojaDeRuta_id AND notaDeCredito_id IS NULL AND formaDeCobro_ids = @efectivo) " +
                "+ (SELECT IFNULL(SUM(monto), 0) FROM GastosReparto WHERE hojaDeRuta_id = @hojaDeRuta_id) " +
                "WHERE id = @hojaDeRuta_id", new { monto, hojaDeRuta_id, efectivo = (int)FormasDePago.Efectivo }, transaccion);
        }

        /// <summary>
        /// Passes a null sheet through unchanged, so the callers' own null handling still works.
        /// </summary>
        private static HojaDeRuta_DTO ConClientes(IDbConnection conexion, HojaDeRuta_DTO hojaDeRuta)
        {
            if (hojaDeRuta != null)
                hojaDeRuta.Clientes = ObtenerClientes(conexion, hojaDeRuta.id);
            return hojaDeRuta;
        }

        private static List<VIEW_ClientesXHojaDeRuta_DTO> ObtenerClientes(IDbConnection conexion, long hojaDeRuta_id)
        {
            // Sorted by orden and then by id, which keeps rows with equal order in insertion
            // order.
            return conexion.Query<VIEW_ClientesXHojaDeRuta_DTO>(
                "SELECT * FROM VIEW_ClientesXHojaDeRuta WHERE hojaDeRuta_id = @hojaDeRuta_id ORDER BY orden, id", new { hojaDeRuta_id }).ToList();
        }

        /// <summary>
        /// Clients are added to or removed from a sheet until it is closed.
        /// </summary>
        private static void ValidarHojaAbierta(IDbConnection conexion, IDbTransaction transaccion, long hojaDeRuta_id)
        {
            // A nullable bool separates a missing or deleted sheet (no row, null) from an open one
            // (false) and a closed one (true).
            var cerrada = conexion.ExecuteScalar<bool?>("SELECT cerrada FROM HojasDeRuta WHERE id = @hojaDeRuta_id AND eliminada = 0", new { hojaDeRuta_id }, transaccion);
            if (cerrada == null)
                throw new Exception("No existe la hoja de ruta " + hojaDeRuta_id);
            if (cerrada.Value)
                throw new Exception("La hoja de ruta " + hojaDeRuta_id + " está cerrada");
        }

        private static bool QuitarCliente(IDbConnection conexion, IDbTransaction transaccion, int clienteId, long hojaRuta_id)
        {
            // True when at least one row was deleted.
            return conexion.Execute("DELETE FROM ClientesXHojasDeRuta WHERE cliente_id = @clienteId AND hojaDeRuta_id = @hojaRuta_id",
                new { clienteId, hojaRuta_id }, transaccion) > 0;
        }

        /// <summary>
        /// Puts the client last on the sheet with its current balances; false when it is already on it.
        /// </summary>
        private static bool AgregarCliente(IDbConnection conexion, IDbTransaction transaccion, int cliente_id, long hojaDeRuta_id, bool esPedido,
            bool esVentaExtra, long? servicioTecnico_id, long? incidente_id, string notas)
        {
            // Balances are read through another repository that is not given this connection or
            // transaction, and they are stored as a snapshot taken when the client is added.
            var saldos = new Repository_Clientes().ObtenerSaldosDeCliente(cliente_id);
            // INSERT … SELECT with MAX over the sheet's rows: an empty sheet yields one row with
            // NULL, which IFNULL turns into order 1, and orders 1 to 4 give 5. An ignored insert
            // affects 0 rows, so the method returns false.
            return conexion.Execute(
                "INSERT OR IGNORE INTO ClientesXHojasDeRuta (hojaDeRuta_id, cliente_id, orden, saldoFacturacion, saldoConsumos, esPedido, esVentaExtra, " +
                "servicioTecnico_id, incidente_id, notas) SELECT @hojaDeRuta_id, @cliente_id, IFNULL(MAX(orden), 0) + 1, @saldoFacturacion, @saldoConsumos, " +
                "@esPedido, @esVentaExtra, @servicioTecnico_id, @incidente_id, @notas FROM ClientesXHojasDeRuta WHERE hojaDeRuta_id = @hojaDeRuta_id",
                new
                {
                    hojaDeRuta_id, cliente_id, saldoFacturacion = saldos.saldoCuentaFacturacion, saldoConsumos = saldos.saldoCuentaConsumo,
                    esPedido, esVentaExtra, servicioTecnico_id, incidente_id, notas
                }, transaccion) == 1;
        }
    }
}
