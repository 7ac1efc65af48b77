/*
 * Turns clients' sold items into invoices and keeps the related accounts in step. GenerarProcesos
 * creates one pending process row for each client whose billing cycle ends on a date.
 * FacturarProceso gathers that client's unbilled charged items and hands them to CrearFactura,
 * which writes the invoice, its items, the paper fiscal record when the centre needs one, and the
 * consumption and billing account movements in the caller's transaction.
 * IniciarProcesoDeFacturacion runs both steps for a whole date and records progress in the static
 * avance that ObtenerAvanceDeProcesoDeFacturacion returns, while FacturarArticulosVendidos bills a
 * chosen set of items directly, without a process.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using DalveDor.Backend.AgenciasDeCobros;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    /// <summary>
    /// Billing processes: on the last day of a client's billing cycle (its CiclosDeFacturacion; a client with none bills
    /// monthly) a process is made for it, and billing it makes one invoice of the client's sold items not billed yet up to
    /// the cycle's end. The invoice is A for a Responsable Inscripto and B otherwise, of the client's billing centre.
    /// </summary>
    public class Repository_ProcesoDeFacturacion : IRepository_ProcesoDeFacturacion
    {
        /// <summary>
        /// bloqueo guards only the check and replacement of avance when a run starts; avance is
        /// static, so all instances of the repository share a single run.
        /// </summary>
        private static readonly object bloqueo = new object();
        private static AvanceDeProcesoDeFacturacion avance = new AvanceDeProcesoDeFacturacion { estado = EstadosProcesoMasivoDeFacturacion.NoIniciado };

        public void GenerarProcesosDeFacturacion_HOY()
        {
            // The daily entry point uses today's date with no route or visit-day filter.
            GenerarProcesos(Misc.DateNow().Date, null, null);
        }

        /// <summary>
        /// Makes the processes of the clients whose cycle ends on the date (of the route and visit day given), once each;
        /// answers how many it made.
        /// </summary>
        internal static int GenerarProcesos(DateTime fecha, int? repartoId, int? diaId)
        {
            var generados = 0;
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // ClientesConCiclo gives each client its cycles; a client without any gets a
                // 1-to-31 cycle, so it still reaches the check below.
                foreach (var cliente in ClientesConCiclo(conexion, transaccion, repartoId, diaId))
                {
                    // The first cycle whose end day, clamped to the month, equals the date's day
                    // is used. A 1-to-31 cycle therefore matches only on a month's last day,
                    // because 31 clamps to 30, 29 or 28.
                    var ciclo = cliente.Value.FirstOrDefault(c => DiaDelMes(fecha, c.diaFin) == fecha.Day);
                    if (ciclo == null)
                        continue;
                    // A start day above the end day means the cycle began in the previous month.
                    // For a cycle from 16 to 15 run on the 15th, inicio is the 1st of the previous
                    // month, and adding 16 - 1 = 15 days gives the 16th; a start day of 31 in a
                    // 30-day month clamps to the 30th.
                    var inicio = new DateTime(fecha.Year, fecha.Month, 1).AddMonths(ciclo.diaInicio > ciclo.diaFin ? -1 : 0);
                    inicio = inicio.AddDays(DiaDelMes(inicio, ciclo.diaInicio) - 1);
                    // The WHERE NOT EXISTS adds nothing when the client already has an action-type
                    // 1 process ending that day, so a second run on the same date adds no
                    // duplicates, and Execute's row count (0 or 1) feeds generados. facturarAfip
                    // comes from whether the client's centre has tipoFacturacion_ids = 1, and is 0
                    // when the client has no centre.
                    generados += conexion.Execute(
                        "INSERT INTO ProcesosFacturacion (cliente_id, fechaProceso, fechaInicioConsumos, fechaFinConsumos, facturarAbonos, facturarAfip, tipoAccionProceso_ids) " +
                        "SELECT @cliente_id, @fecha, @inicio, @fecha, @facturarAbonoEnFin, IFNULL((SELECT cf.tipoFacturacion_ids = 1 FROM DatosFacturacion d JOIN Clientes c ON " +
                        "c.datosFacturacion_id = d.id JOIN CentrosDeFacturacion cf ON cf.id = d.centroFacturacion_id WHERE c.id = @cliente_id), 0), 1 WHERE NOT EXISTS " +
                        "(SELECT 1 FROM ProcesosFacturacion WHERE cliente_id = @cliente_id AND tipoAccionProceso_ids = 1 AND date(fechaFinConsumos) = date(@fecha))",
                        new { cliente_id = cliente.Key, fecha, inicio, ciclo.facturarAbonoEnFin }, transaccion);
                }
                // All inserts commit together, so an exception before this line leaves no process
                // from this call.
                transaccion.Commit();
            }
            return generados;
        }

        /// <summary>
        /// The clients with billing data (of the route and visit day given) and their cycles; a client with none has 1 to 31.
        /// </summary>
        internal static Dictionary<int, List<CiclosDeFacturacionDTO>> ClientesConCiclo(IDbConnection conexion, IDbTransaction transaccion, int? repartoId, int? diaId)
        {
            // A null or non-positive repartoId or diaId leaves its condition out of the SQL,
            // because the lifted comparison null > 0 is false.
            var clientes = conexion.Query<int>(
                "SELECT c.id FROM Clientes c WHERE c.eliminado = 0 AND c.datosFacturacion_id IS NOT NULL" + (repartoId > 0 ? " AND c.reparto_id = @repartoId" : "") +
                (diaId > 0 ? " AND EXISTS (SELECT 1 FROM DiasDeVisitasXCliente d WHERE d.cliente_id = c.id AND d.dia_ids = @diaId)" : ""),
                new { repartoId, diaId }, transaccion).ToList();
            // Cycles belong to billing data, so the join through Clientes attaches each cycle to
            // every client sharing that billing data; the lookup then groups them by client.
            var ciclos = conexion.Query<CicloDeCliente>("SELECT k.id, k.diaInicio, k.diaFin, k.imputarAbonos, k.facturarAbonoEnInicio, k.facturarAbonoEnFin, " +
                "c.id AS cliente_id FROM CiclosDeFacturacion k JOIN Clientes c ON c.datosFacturacion_id = k.datosFacturacion_id", null, transaccion)
                .ToLookup(k => k.cliente_id, k => (CiclosDeFacturacionDTO)k);
            // Indexing a lookup with a missing key yields an empty sequence, which selects the
            // default cycle, with imputarAbonos and facturarAbonoEnFin set.
            return clientes.ToDictionary(c => c, c => ciclos[c].Any() ? ciclos[c].ToList()
                : new List<CiclosDeFacturacionDTO> { new CiclosDeFacturacionDTO { diaInicio = 1, diaFin = 31, imputarAbonos = true, facturarAbonoEnFin = true } });
        }

        /// <summary>
        /// Carries the owning client's id so the cycle rows can be grouped per client; the elements
        /// are then exposed as the base DTO.
        /// </summary>
        private class CicloDeCliente : CiclosDeFacturacionDTO
        {
            public int cliente_id { get; set; }
        }

        // A cycle day beyond the month's end is its last day
        internal static int DiaDelMes(DateTime fecha, int dia)
        {
            // For example, day 31 in a 28-day February gives 28, while day 10 stays 10.
            return Math.Min(dia, DateTime.DaysInMonth(fecha.Year, fecha.Month));
        }

        public List<VIEW_ProcesosFacturacion_DTO> ObtenerProcesosDeFacturacionPendientes(DateTime fechaProcesoFacturacion, bool? pendientes, int? repartoId, int? diaId, int tipoClienteId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // pendientes true keeps states 1 and 2, false keeps 3 and 4, and null keeps all of
                // them. A zero or null route, client type or visit day leaves its filter out of
                // the SQL.
                return conexion.Query<VIEW_ProcesosFacturacion_DTO>(
                    "SELECT * FROM VIEW_ProcesosFacturacion p WHERE date(p.fechaProceso) = date(@fechaProcesoFacturacion)" +
                    (pendientes == true ? " AND p.estadoProcesoFacturacion_ids IN (1, 2)" : pendientes == false ? " AND p.estadoProcesoFacturacion_ids IN (3, 4)" : "") +
                    (repartoId > 0 ? " AND p.reparto_id = @repartoId" : "") + (tipoClienteId > 0 ? " AND p.tipoCliente_ids = @tipoClienteId" : "") +
                    (diaId > 0 ? " AND EXISTS (SELECT 1 FROM DiasDeVisitasXCliente d WHERE d.cliente_id = p.cliente_id AND d.dia_ids = @diaId)" : "") + " ORDER BY p.nombreCliente, p.id",
                    new { fechaProcesoFacturacion, repartoId, diaId, tipoClienteId }).ToList();
            }
        }

        public Factura_DTO FacturarProceso(long procesoFacturacion_id, DateTime? fechaDeFacturacion, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Only a process already in the Finalizado state is refused; a process in any
                // other state can be billed again.
                var proceso = conexion.QueryFirstOrDefault<VIEW_ProcesosFacturacion_DTO>("SELECT * FROM VIEW_ProcesosFacturacion WHERE id = @procesoFacturacion_id", new { procesoFacturacion_id });
                if (proceso == null)
                    throw new Exception("No existe el proceso de facturación " + procesoFacturacion_id);
                if (proceso.estadoProcesoFacturacion_ids == (int)EstadosProcesoFacturacion.Finalizado)
                    throw new Exception("El proceso de facturación " + procesoFacturacion_id + " ya fue facturado");
                // This state change, which also clears any earlier message, runs outside the
                // transaction and is saved at once, before the billing work starts.
                conexion.Execute("UPDATE ProcesosFacturacion SET estadoProcesoFacturacion_ids = 2, fechaInicio = @ahora, mensaje = NULL WHERE id = @procesoFacturacion_id",
                    new { ahora = DateTime.Now, procesoFacturacion_id });
                try
                {
                    Factura_DTO factura;
                    // Collecting the items and writing the invoice share one transaction; an
                    // exception disposes it uncommitted, so none of the invoice's rows remain.
                    using (var transaccion = conexion.BeginTransaction())
                    {
                        var items = ItemsSinFacturar(conexion, transaccion, proceso);
                        // A process with no unbilled items fails rather than producing an empty
                        // invoice.
                        if (items.Count == 0)
                            throw new Exception("El cliente no tiene consumos sin facturar");
                        // Without a fechaDeFacturacion the invoice is dated today.
                        factura = CrearFactura(conexion, transaccion, proceso.cliente_id, items, fechaDeFacturacion ?? Misc.DateNow().Date, procesoFacturacion_id);
                        transaccion.Commit();
                    }
                    conexion.Execute("UPDATE ProcesosFacturacion SET estadoProcesoFacturacion_ids = 3, fechaFin = @ahora WHERE id = @procesoFacturacion_id",
                        new { ahora = DateTime.Now, procesoFacturacion_id });
                    return factura;
                }
                catch (Exception ex)
                {
                    // The failure state and the exception's message are written after the
                    // transaction is gone, and the exception is then rethrown to the caller.
                    conexion.Execute("UPDATE ProcesosFacturacion SET estadoProcesoFacturacion_ids = 4, fechaFin = @ahora, mensaje = @Message WHERE id = @procesoFacturacion_id",
                        new { ahora = DateTime.Now, ex.Message, procesoFacturacion_id });
                    throw;
                }
            }
        }

        public List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerItemsAFacturar(long proceso_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var proceso = conexion.QueryFirstOrDefault<VIEW_ProcesosFacturacion_DTO>("SELECT * FROM VIEW_ProcesosFacturacion WHERE id = @proceso_id", new { proceso_id });
                if (proceso == null)
                    throw new Exception("No existe el proceso de facturación " + proceso_id);
                // This uses the same query as the billing, run without a transaction, so it
                // previews what FacturarProceso would bill at this moment.
                return ItemsSinFacturar(conexion, null, proceso);
            }
        }

        // Items with an article first: the view's articulo_id is an expression, typed by Dapper from the first row
        private const string ORDEN = " ORDER BY i.articulo_id IS NULL, i.fechaVenta, i.id";

        // The client's charged items not billed yet, up to the end of the process's period (a single sale's items for a sale billed alone)
        private static List<VIEW_ArticulosXVentasEntregas_DTO> ItemsSinFacturar(IDbConnection conexion, IDbTransaction transaccion, VIEW_ProcesosFacturacion_DTO proceso)
        {
            // Only an upper date bound applies. Items of zero value are skipped, and the NOT
            // EXISTS on ItemsFacturas stops an item from being billed twice; the process DTO
            // itself supplies the parameters.
            return conexion.Query<VIEW_ArticulosXVentasEntregas_DTO>(
                "SELECT * FROM VIEW_ArticulosXVentasEntregas i WHERE i.cliente_id = @cliente_id AND date(i.fechaVenta) <= date(@fechaFinConsumos) " +
                "AND i.precioUnitario * i.cantidad <> 0 AND NOT EXISTS (SELECT 1 FROM ItemsFacturas x WHERE x.articuloVendido_id = i.id)" +
                (proceso.ventaInvidividual_id.HasValue ? " AND i.ventaEntrega_id = @ventaInvidividual_id" : "") + ORDEN, proceso, transaccion).ToList();
        }

        /// <summary>
        /// An invoice of the items: its type follows the client's IVA condition, its totals the items (prices with VAT), its payment
        /// barcode 007's for the centre's company code. The charges leave the consumption account for the billing account.
        /// </summary>
        internal static Factura_DTO CrearFactura(IDbConnection conexion, IDbTransaction transaccion, int cliente_id, List<VIEW_ArticulosXVentasEntregas_DTO> items,
            DateTime fecha, long? proceso_id)
        {
            // The LEFT JOIN keeps a client that has no billing data, so that case gets its own
            // message; QueryFirst throws when the client id does not exist.
            var cliente = conexion.QueryFirst("SELECT c.id, c.nombreCliente, d.condicionIva_ids, d.centroFacturacion_id, d.id AS datos_id FROM Clientes c " +
                "LEFT JOIN DatosFacturacion d ON d.id = c.datosFacturacion_id WHERE c.id = @cliente_id", new { cliente_id }, transaccion);
            if (cliente.datos_id == null)
                throw new Exception("El cliente " + cliente_id + " no tiene datos de facturación");
            // Ordering by id = @centroFacturacion_id DESC puts the client's centre first when it
            // is active; otherwise the active centre with the lowest id is taken.
            var centro = conexion.QueryFirstOrDefault("SELECT id, tipoFacturacion_ids, codigoEmpresaRapipago FROM CentrosDeFacturacion WHERE activo = 1 " +
                "ORDER BY id = @centroFacturacion_id DESC, id LIMIT 1", new { centroFacturacion_id = (long?)cliente.centroFacturacion_id }, transaccion);
            if (centro == null)
                throw new Exception("No hay un centro de facturación activo");
            // Each line is rounded to cents before summing, and the net divides the VAT-inclusive
            // price by 1 + factorIVA. One item of 121 at factor 0.21 gives a total of 121 and a
            // net of 100, so montoFacturaIVA is 21.
            var total = items.Sum(i => Math.Round(i.precioUnitario * i.cantidad, 2));
            var neto = items.Sum(i => Math.Round(i.precioUnitario * i.cantidad / (1 + i.factorIVA), 2));
            var factura = new Factura_DTO
            {
                cliente_id = cliente_id, fechaFactura = fecha, procesoFacturacion_id = proceso_id ?? 0, montoFacturaTotal = total, montoFacturaIVA = total - neto,
                tipoFactura_ids = (int)(cliente.condicionIva_ids == (int)CondicionesIva.ResponsableInscripto ? TiposDeFacturas.FacturaA : TiposDeFacturas.FacturaB),
                fechaVencimiento1 = fecha.AddDays(10), estadoFactura_ids = (int)EstadosDeFacturas.Emitida, facturarAfip = (long)centro.tipoFacturacion_ids == (long)TiposDeCentrosDeFacturacion.AFIP_Electronico
            };
            // The exempt amount passed on is the sum of the lines whose factorIVA is 0.
            factura.id = InsertarFactura(conexion, transaccion, factura, (long)centro.id, items.Where(i => i.factorIVA == 0).Sum(i => Math.Round(i.precioUnitario * i.cantidad, 2)));
            // The barcode needs the invoice id, so it can only be built after the insert.
            factura.codigoAfip = new GeneradorDeCodigoDeBarras().ObtenerCodigoDeBarras(centro.codigoEmpresaRapipago.ToString(), cliente_id, factura.id, total, factura.fechaVencimiento1.Value).codigoDeBarras;
            // AFIP numbers the electronic invoices and paper ones are numbered by hand later; a monthly settlement numbers itself
            factura.nroFactura = (long)centro.tipoFacturacion_ids == (long)TiposDeCentrosDeFacturacion.ResumenDeCuenta ? "X-" + factura.id.ToString("00000000") : null;
            // Writes back the barcode and the number, both known only once the row has an id.
            // nroFactura stays null except at account-settlement centres, where id 42 gives
            // X-00000042.
            conexion.Execute("UPDATE Facturas SET codigoAfip = @codigoAfip, nroFactura = @nroFactura WHERE id = @id", factura, transaccion);
            // Writes one ItemsFacturas row per item, linked through articuloVendido_id, and that
            // link is what later marks the item as billed. The description falls back to leyenda
            // for items without an article name.
            foreach (var item in items)
                conexion.Execute(
                    "INSERT INTO ItemsFacturas (factura_id, ventaEntrega_id, articuloVendido_id, tipoItem_id, articuloComodato_id, articuloAbonoExcedente_id, articuloLista_id, abono_id, " +
                    "factorIVA, descriptionItem, codigoInterno, precioUnitario, cantidad) VALUES (@factura_id, @ventaEntrega_id, @id, @tipoItem_id, @articuloComodato_id, @articuloAbono_id, " +
                    "@articulo_id, @abono_id, @factorIVA, @descripcion, @codigoInterno, @precioUnitario, @cantidad)",
                    new { factura_id = factura.id, item.ventaEntrega_id, item.id, item.tipoItem_id, item.articuloComodato_id, item.articuloAbono_id, item.articulo_id, item.abono_id,
                          item.factorIVA, descripcion = item.nombreArticulo ?? item.leyenda, item.codigoInterno, item.precioUnitario, item.cantidad }, transaccion);
            // Every sale that contributed an item is stamped with this invoice, each sale once.
            conexion.Execute("UPDATE VentasEntregas SET factura_id = @id WHERE id IN @ventas", new { factura.id, ventas = items.Select(i => i.ventaEntrega_id).Distinct().ToList() }, transaccion);
            // Only paper AFIP centres get a fiscal record here, written and linked back to the
            // invoice in one batch through last_insert_rowid.
            if ((long)centro.tipoFacturacion_ids == (long)TiposDeCentrosDeFacturacion.AFIP_Papel)
                conexion.Execute(
                    "INSERT INTO ComprobantesFiscales (factura_id, centroDeFacturacion_id, cliente_id, fechaFactura, tipoComprobanteAfip_ids, subTotalFacturaSinIVA, ivaDiscriminadoFactura, " +
                    "montoTotal, esPapel) VALUES (@id, @centro_id, @cliente_id, @fechaFactura, @tipo, @neto, @montoFacturaIVA, @montoFacturaTotal, 1); " +
                    "UPDATE Facturas SET facturaElectronica_id = last_insert_rowid() WHERE id = @id",
                    new { factura.id, centro_id = (long)centro.id, factura.cliente_id, factura.fechaFactura, tipo = factura.tipoFactura_ids == 1 ? 1 : 6, neto, factura.montoFacturaIVA,
                          factura.montoFacturaTotal }, transaccion);
            // The total is credited to the consumption account and debited to the billing account,
            // both on the invoice's date and within the same transaction.
            Repository_Transacciones.RegistrarMovimientoConsumos(conexion, transaccion, cliente_id, "Facturado en factura " + factura.id, TiposMovimientosConsumos.AjusteCredito,
                fecha, 0, total, null, null);
            RegistrarMovimientoFacturacion(conexion, transaccion, cliente_id, "Factura " + factura.id, eTiposMovimientosFacturacion.Factura, fecha, total, 0, factura.id, null);
            return factura;
        }

        /// <summary>
        /// The invoice's row (its net amount is the total less the VAT); returns its id.
        /// </summary>
        internal static long InsertarFactura(IDbConnection conexion, IDbTransaction transaccion, Factura_DTO factura, long? centro_id, decimal excento)
        {
            // A procesoFacturacion_id of 0 is stored as NULL through NULLIF, which is how invoices
            // made without a process are saved; the state is always written as 1.
            return conexion.ExecuteScalar<long>(
                "INSERT INTO Facturas (cliente_id, fechaFactura, procesoFacturacion_id, tipoFactura_ids, centroFacturacion_id, montoFacturaTotal, montoFacturaIVA, montoTotalNeto, " +
                "montoExcento, fechaVencimiento1, estadoFactura_ids, facturarAfip) VALUES (@cliente_id, @fechaFactura, NULLIF(@procesoFacturacion_id, 0), @tipoFactura_ids, @centro_id, " +
                "@montoFacturaTotal, @montoFacturaIVA, @neto, @excento, @fechaVencimiento1, 1, @facturarAfip); SELECT last_insert_rowid();",
                new { factura.cliente_id, factura.fechaFactura, factura.procesoFacturacion_id, factura.tipoFactura_ids, centro_id, factura.montoFacturaTotal, factura.montoFacturaIVA,
                      neto = factura.montoFacturaTotal - factura.montoFacturaIVA, excento, factura.fechaVencimiento1, factura.facturarAfip }, transaccion);
        }

        /// <summary>
        /// A movement of the client's billing account; its balance is what the client owes on its invoices after it.
        /// </summary>
        internal static void RegistrarMovimientoFacturacion(IDbConnection conexion, IDbTransaction transaccion, int cliente_id, string descripcion, eTiposMovimientosFacturacion tipo,
            DateTime fecha, decimal debito, decimal credito, long? factura_id, long? cobro_id)
        {
            // The previous balance is the sum of debits minus credits over all the client's
            // movements, or 0 when there are none.
            var saldoAnterior = conexion.ExecuteScalar<decimal?>(
                "SELECT SUM(IFNULL(debitoCuenta, 0) - IFNULL(creditoCuenta, 0)) FROM MovimientosCuentasFacturacion WHERE cliente_id = @cliente_id", new { cliente_id }, transaccion) ?? 0;
            // Zero amounts are stored as NULL. With a previous balance of 500 and an invoice debit
            // of 121, saldoActual is 621, and ordenTransaccion numbers the client's movements from
            // 1 by counting the existing ones.
            conexion.Execute(
                "INSERT INTO MovimientosCuentasFacturacion (cliente_id, eventoDescripcion, tipoMovimientosFacturacion_ids, fechaMovimiento, debitoCuenta, creditoCuenta, saldoAnterior, " +
                "saldoActual, factura_id, cobroFactura_id, ordenTransaccion) VALUES (@cliente_id, @descripcion, @tipo, @fecha, @debito, @credito, @saldoAnterior, @saldoActual, " +
                "@factura_id, @cobro_id, (SELECT COUNT(*) + 1 FROM MovimientosCuentasFacturacion WHERE cliente_id = @cliente_id))",
                new { cliente_id, descripcion, tipo = (int)tipo, fecha, debito = debito == 0 ? (decimal?)null : debito, credito = credito == 0 ? (decimal?)null : credito,
                      saldoAnterior, saldoActual = saldoAnterior + debito - credito, factura_id, cobro_id }, transaccion);
        }

        /// <summary>
        /// The full run: makes the date's processes, then bills each one pending with the billing date, asking AFIP for the
        /// electronic ones and writing their PDFs; ObtenerAvanceDeProcesoDeFacturacion follows it.
        /// </summary>
        public void IniciarProcesoDeFacturacion(DateTime fecha, DateTime fechaFacturacion, CurrentSession_DTO currentSession)
        {
            lock (bloqueo)
            {
                // The check and the replacement both happen under the lock, so two concurrent
                // starts cannot both pass; the new object also resets every counter of the
                // previous run.
                if (avance.estado == EstadosProcesoMasivoDeFacturacion.Procesando)
                    throw new Exception("Ya hay un proceso de facturación en curso");
                avance = new AvanceDeProcesoDeFacturacion { fechaProceso = fecha, fechaFacturacion = fechaFacturacion, estado = EstadosProcesoMasivoDeFacturacion.Procesando, horaInicio = DateTime.Now };
            }
            try
            {
                // Process generation runs first, so the pending list below includes the processes
                // just made for the date.
                GenerarProcesos(fecha, null, null);
                // Here pending means states 1 and 2, with no route, visit day or client type
                // filter.
                var procesos = ObtenerProcesosDeFacturacionPendientes(fecha, true, null, null, 0);
                avance.totalClientes = procesos.Count;
                avance.mensaje1 = procesos.Count + " procesos a facturar";
                var comprobantes = new Repository_ComprobantesFiscales();
                foreach (var proceso in procesos)
                {
                    try
                    {
                        // FacturarProceso commits the invoice before AFIP is asked, so a refusal
                        // is counted as an error while the invoice stays written.
                        var factura = FacturarProceso(proceso.id, fechaFacturacion, currentSession);
                        if (factura.facturarAfip && !comprobantes.GenerarFacturaElectronicaDeFactura(factura.id, true, currentSession))
                            throw new Exception("AFIP rechazó la factura " + factura.id);
                        comprobantes.GenerarPdfDeFactura(factura.id, currentSession);
                        avance.exitosos++;
                    }
                    catch (Exception ex)
                    {
                        // A failing client is counted, and its message is kept in mensaje3, which
                        // holds only the latest error; the loop goes on with the next process.
                        avance.errores++;
                        avance.mensaje3 = proceso.nombreCliente + ": " + ex.Message;
                    }
                    avance.totalProcesados++;
                    avance.mensaje2 = "Procesado " + proceso.nombreCliente;
                }
            }
            finally
            {
                // The finally block marks the run Finalizado even when generation or the listing
                // throws, so a new run can start afterwards.
                avance.horaFin = DateTime.Now;
                avance.estado = EstadosProcesoMasivoDeFacturacion.Finalizado;
            }
        }

        public AvanceDeProcesoDeFacturacion ObtenerAvanceDeProcesoDeFacturacion(CurrentSession_DTO currentSession)
        {
            // Returns avance as it stands: NoIniciado before any run, otherwise the current or
            // last run's counters and messages.
            return avance;
        }

        public void FacturarArticulosVendidos(List<long> articulosVendidosIds, int clienteId, DateTime? fecha, CurrentSession_DTO currentSession)
        {
            // A null or empty id list is refused before any connection opens.
            if (articulosVendidosIds == null || articulosVendidosIds.Count == 0)
                throw new Exception("No hay artículos para facturar");
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Ids that belong to another client, have zero value or are already billed are
                // filtered out without notice; the call fails only when none is left.
                var items = conexion.Query<VIEW_ArticulosXVentasEntregas_DTO>(
                    "SELECT * FROM VIEW_ArticulosXVentasEntregas i WHERE i.id IN @articulosVendidosIds AND i.cliente_id = @clienteId AND i.precioUnitario * i.cantidad <> 0 " +
                    "AND NOT EXISTS (SELECT 1 FROM ItemsFacturas x WHERE x.articuloVendido_id = i.id)" + ORDEN, new { articulosVendidosIds, clienteId }, transaccion).ToList();
                if (items.Count == 0)
                    throw new Exception("Los artículos ya fueron facturados o no son del cliente");
                // The invoice is made without a process id, so its procesoFacturacion_id is stored
                // as NULL, and the items, the sale stamps and the account movements all commit
                // together.
                var factura = CrearFactura(conexion, transaccion, clienteId, items, fecha ?? Misc.DateNow().Date, null);
                transaccion.Commit();
            }
        }
    }
}
