/*
 * Changes prices in bulk, charges clients' subscriptions, manages article allowances and records a
 * sale, delivery and collection in one step. The three public price methods each pass a select and
 * an update to CambiarPreciosMasivamente, which filters the rows, computes the new price and
 * writes it back. ImputarAbonosDeCliente turns each subscription still uncharged in the month into
 * a sale, a sale item, an account debit and the period's allowances. TransaccionVentaEntregaCobro
 * uses up allowances before charging list prices, then records payments, invoice collections and
 * container movements. RegistrarMovimientoConsumos keeps the running balance of the consumption
 * account that both of them write.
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
    /// Every public method opens its own connection through BaseDeDatos. The internal static
    /// helpers instead take the caller's connection and transaction, so their writes commit or roll
    /// back together with the caller's.
    /// </summary>
    public class Repository_Transacciones : IRepository_Transacciones
    {
        /// <summary>
        /// Rubro and product are passed as null because this select has no join to Articulos, so
        /// the a.rubro_ids and a.id filters would have no alias to refer to.
        /// </summary>
        public void CambiarPreciosMasivamenteAbonos(TiposDeModificacionDePrecio tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente, decimal precioFinal, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids)
        {
            CambiarPreciosMasivamente("SELECT ab.id, ab.precio FROM AbonosClientes ab JOIN Clientes c ON c.id = ab.cliente_id WHERE ab.eliminado = 0",
                "UPDATE AbonosClientes SET precio = @precio WHERE id = @id", tipoModificacion, porcentajeAumento, montoAumento, topeMaximoFinal,
                tipoDeCliente, precioFinal, null, null, clientesIncluidos, clientesExcluidos, zona_ids);
        }

        /// <summary>
        /// The select renames precioExcendente to precio so the shared row type can read it, and
        /// the update writes the result back to precioExcendente. Only items of subscriptions that
        /// are not deleted are touched.
        /// </summary>
        public void CambiarPreciosMasivamenteArticulosDeAbono(TiposDeModificacionDePrecio tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente, decimal precioFinal, int? rubro_id, int? producto, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids)
        {
            CambiarPreciosMasivamente("SELECT x.id, x.precioExcendente AS precio FROM ArticulosXAbono x JOIN AbonosClientes ab ON ab.id = x.abono_id " +
                "JOIN Clientes c ON c.id = ab.cliente_id JOIN Articulos a ON a.id = x.articulo_id WHERE ab.eliminado = 0",
                "UPDATE ArticulosXAbono SET precioExcendente = @precio WHERE id = @id", tipoModificacion, porcentajeAumento, montoAumento, topeMaximoFinal,
                tipoDeCliente, precioFinal, rubro_id, producto, clientesIncluidos, clientesExcluidos, zona_ids);
        }

        /// <summary>
        /// Only active loans (activo = 1) are repriced. Articulos is joined as a, so the rubro and
        /// product filters apply here too.
        /// </summary>
        public void CambiarPreciosMasivamenteComodatos(TiposDeModificacionDePrecio tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente, decimal precioFinal, int? rubro_id, int? producto, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids)
        {
            CambiarPreciosMasivamente("SELECT x.id, x.precio FROM ComodatosXCliente x JOIN Clientes c ON c.id = x.cliente_id " +
                "JOIN Articulos a ON a.id = x.articulo_id WHERE x.activo = 1",
                "UPDATE ComodatosXCliente SET precio = @precio WHERE id = @id", tipoModificacion, porcentajeAumento, montoAumento, topeMaximoFinal,
                tipoDeCliente, precioFinal, rubro_id, producto, clientesIncluidos, clientesExcluidos, zona_ids);
        }

        /// <summary>
        /// The day's run for the clients of the route and visit day given (all when none): imputes the subscriptions of those whose
        /// billing cycle starts on the date (cycles that impute them) and makes the billing processes of those whose cycle ends on
        /// it. Answers how many processes it made. procesoId (999 from the scheduled job) names the run and is not kept.
        /// </summary>
        public long EjecutarProcesoDiario(DateTime fechaDeProceso, long procesoId, int? repartoId, int? diaId, IDbTransaction transaction, CurrentSession_DTO currentSession)
        {
            Dictionary<int, List<CiclosDeFacturacionDTO>> clientes;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The connection is only used to read the clients and is closed before the
                // imputations, which open their own connections and transactions.
                clientes = Repository_ProcesoDeFacturacion.ClientesConCiclo(conexion, null, repartoId, diaId);
            }
            // A client is imputed when any of its cycles imputes subscriptions and its start day,
            // mapped onto the date's month by DiaDelMes, equals the date's day. For example, a
            // cycle with diaInicio 5 qualifies on the 5th. Passing null for the subscription ids
            // charges all of the client's pending subscriptions.
            foreach (var cliente in clientes.Where(c => c.Value.Any(k => k.imputarAbonos && Repository_ProcesoDeFacturacion.DiaDelMes(fechaDeProceso, k.diaInicio) == fechaDeProceso.Day)))
                ImputarAbonosDeCliente(fechaDeProceso, cliente.Key, null, currentSession);
            // Processes are generated only after every imputation has committed, and their count
            // is the method's answer.
            return Repository_ProcesoDeFacturacion.GenerarProcesos(fechaDeProceso, repartoId, diaId);
        }

        public void GenerarDisponiblidadDeArticulosDeAbonos(int articuloId, int clienteId, DateTime fechaDesde, DateTime fechaHasta, int cantidad, CurrentSession_DTO currentSession)
        {
            // A zero or negative quantity is rejected before any query runs.
            if (cantidad <= 0)
                throw new Exception("La cantidad debe ser mayor a cero");
            // Only the date parts are compared, so from and to may fall on the same day.
            if (fechaHasta.Date < fechaDesde.Date)
                throw new Exception("La fecha hasta no puede ser anterior a la fecha desde");
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Tied to the client's subscription item of that article in force on fechaDesde, when there is one
                var item = conexion.QueryFirstOrDefault<ArticulosXAbonoDTO>(
                    "SELECT x.* FROM ArticulosXAbono x JOIN AbonosClientes ab ON ab.id = x.abono_id WHERE ab.cliente_id = @clienteId AND x.articulo_id = @articuloId " +
                    "AND ab.eliminado = 0 AND date(ab.fechaVigencia) <= date(@fechaDesde) AND (ab.fechaVigenciaHasta IS NULL OR date(ab.fechaVigenciaHasta) >= date(@fechaDesde)) " +
                    "ORDER BY x.id", new { clienteId, articuloId, fechaDesde });
                // When no subscription item is found, articuloAbono_id, abono_id and
                // precioExcendente are stored as NULL and the allowance stands on its own. When
                // several items match, ORDER BY x.id makes the lowest id win. Both dates are
                // stored without their time.
                conexion.Execute(
                    "INSERT INTO ArticulosXAbonos_Disponibles (articuloAbono_id, abono_id, cliente_id, articulo_id, vigenciaDesde, vigenciaHasta, cantidad, precioExcendente) " +
                    "VALUES (@articuloAbono_id, @abono_id, @clienteId, @articuloId, @fechaDesde, @fechaHasta, @cantidad, @precioExcendente)",
                    new { articuloAbono_id = item?.id, abono_id = item?.abono_id, clienteId, articuloId, fechaDesde = fechaDesde.Date, fechaHasta = fechaHasta.Date,
                          cantidad, precioExcendente = item?.precioExcendente });
            }
        }

        /// <summary>
        /// The PDFs of the invoices that have none: the electronic ones once AFIP authorized them.
        /// </summary>
        public void GenerarFacturasPdfPendientes(IRepository_Facturas repFacturas, CurrentSession_DTO currentSession)
        {
            List<long> pendientes;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The LEFT JOIN keeps invoices that have no electronic voucher, and those pass
                // through facturarAfip = 0. Electronic ones wait until caeAfip is set.
                pendientes = conexion.Query<long>("SELECT f.id FROM Facturas f LEFT JOIN ComprobantesFiscales cf ON cf.id = f.facturaElectronica_id WHERE f.eliminada = 0 " +
                    "AND f.pathFactura IS NULL AND (f.facturarAfip = 0 OR cf.caeAfip IS NOT NULL) ORDER BY f.id").ToList();
            }
            // The ids are collected and the connection closed first. Each PDF is then generated by
            // its own call, in ascending id order.
            var comprobantes = new Repository_ComprobantesFiscales();
            foreach (var factura_id in pendientes)
                comprobantes.GenerarPdfDeFactura(factura_id, currentSession);
        }

        /// <summary>
        /// DISTINCT makes each client with a live subscription processed once. Every client is
        /// imputed in its own transaction, so a failure for one client leaves the clients before it
        /// already committed.
        /// </summary>
        public void ImputarAbonosDeCliente(DateTime fecha, CurrentSession_DTO currentSession)
        {
            List<int> clientes;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                clientes = conexion.Query<int>("SELECT DISTINCT cliente_id FROM AbonosClientes WHERE eliminado = 0").ToList();
            }
            foreach (var cliente_id in clientes)
                ImputarAbonosDeCliente(fecha, cliente_id, null, currentSession);
        }

        public void ImputarAbonosDeCliente(DateTime fecha, int cliente_id, List<long> abonosIds, CurrentSession_DTO currentSession)
        {
            // The period is the month of the date; a subscription already charged in it is left alone
            var desde = new DateTime(fecha.Year, fecha.Month, 1);
            // The month's last day is the day before the next month's first. A date on the 17th of
            // a 30-day month gives the period from the 1st to the 30th.
            var hasta = desde.AddMonths(1).AddDays(-1);
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // A subscription qualifies when it is in force on any day of the period and has no
                // subscription item on a non-deleted sale dated within the period. That check is
                // what stops a second run in the same month from charging it again. The id filter
                // runs in memory afterwards, and a null or empty list keeps them all.
                var abonos = conexion.Query<AbonosClienteDTO>(
                    "SELECT ab.* FROM AbonosClientes ab WHERE ab.cliente_id = @cliente_id AND ab.eliminado = 0 AND date(ab.fechaVigencia) <= date(@hasta) " +
                    "AND (ab.fechaVigenciaHasta IS NULL OR date(ab.fechaVigenciaHasta) >= date(@desde)) AND NOT EXISTS (SELECT 1 FROM ArticulosXVentasEntregas i " +
                    "JOIN VentasEntregas v ON v.id = i.ventaEntrega_id WHERE i.abono_id = ab.id AND i.tipoItem_id = @tipo AND v.eliminada = 0 " +
                    "AND date(v.fechaVenta) BETWEEN date(@desde) AND date(@hasta)) ORDER BY ab.id",
                    new { cliente_id, desde, hasta, tipo = (int)TiposDeArticuloVendido.Abono }, transaccion)
                    .Where(ab => abonosIds == null || abonosIds.Count == 0 || abonosIds.Contains(ab.id)).ToList();
                foreach (var abono in abonos)
                {
                    // The charge is the unit price times the number of subscriptions: a price of
                    // 1500 with cantidadAbonos 2 gives 3000.
                    var monto = abono.precio * abono.cantidadAbonos;
                    // The sale is dated on the processing date, not on the period's first day.
                    // last_insert_rowid returns the id just inserted on this same connection.
                    var venta_id = conexion.ExecuteScalar<long>(
                        "INSERT INTO VentasEntregas (cliente_id, fechaVenta, fechaAlta, montoVentaEntrega) VALUES (@cliente_id, @fecha, @ahora, @monto); " +
                        "SELECT last_insert_rowid();", new { cliente_id, fecha = fecha.Date, ahora = DateTime.Now, monto }, transaccion);
                    // The VAT factor comes from the subscription's ivaNoExcentos type and falls
                    // back to 0 when that type does not exist.
                    conexion.Execute(
                        "INSERT INTO ArticulosXVentasEntregas (ventaEntrega_id, tipoItem_id, precioUnitario, cantidad, factorIVA, abono_id) " +
                        "VALUES (@venta_id, @tipo, @precio, @cantidadAbonos, IFNULL((SELECT factor FROM TiposDeIva WHERE id = @ivaNoExcentos), 0), @id)",
                        new { venta_id, tipo = (int)TiposDeArticuloVendido.Abono, abono.precio, abono.cantidadAbonos, abono.ivaNoExcentos, abono.id }, transaccion);
                    // The client's account is debited with the full charge, and the description
                    // carries the period as MM/yyyy.
                    RegistrarMovimientoConsumos(conexion, transaccion, cliente_id, "Abono " + abono.leyendaFactura + " " + desde.ToString("MM/yyyy"),
                        TiposMovimientosConsumos.VentaEntrega, fecha.Date, monto, 0, venta_id, null);
                    // The subscription's items become the client's allowances of the period
                    conexion.Execute(
                        "INSERT INTO ArticulosXAbonos_Disponibles (articuloAbono_id, abono_id, cliente_id, articulo_id, vigenciaDesde, vigenciaHasta, cantidad, precioExcendente) " +
                        "SELECT x.id, x.abono_id, @cliente_id, x.articulo_id, @desde, @hasta, x.cantidad * @cantidadAbonos, x.precioExcendente FROM ArticulosXAbono x " +
                        "WHERE x.abono_id = @id", new { cliente_id, desde, hasta, abono.cantidadAbonos, abono.id }, transaccion);
                    // The current cycle only moves forward. Imputing an earlier month afterwards
                    // leaves a later cycle as it is.
                    conexion.Execute(
                        "UPDATE AbonosClientes SET cicloActualInicio = @desde, cicloActualFin = @hasta WHERE id = @id AND (cicloActualInicio IS NULL OR cicloActualInicio < @desde)",
                        new { desde, hasta, abono.id }, transaccion);
                }
                // Nothing is committed until every subscription of the client is processed. An
                // exception before this point leaves none of them imputed.
                transaccion.Commit();
            }
        }

        public void ImputarAbonosDeCliente_Hoy(CurrentSession_DTO currentSession)
        {
            // Only the date part of Misc.DateNow is used. Because of the per-month check, running
            // this again in the same month adds nothing for subscriptions already charged.
            ImputarAbonosDeCliente(Misc.DateNow().Date, currentSession);
        }

        public void ModificarDisponibilidad(long disponibleId, int cantidad, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // A null result means no allowance has that id.
                var consumida = conexion.ExecuteScalar<int?>("SELECT cantidadConsumida FROM ArticulosXAbonos_Disponibles WHERE id = @disponibleId", new { disponibleId });
                if (consumida == null)
                    throw new Exception("No existe el disponible " + disponibleId);
                // The new quantity may equal what has been consumed, which leaves nothing
                // available, but it may not go below it.
                if (cantidad < consumida)
                    throw new Exception("La cantidad no puede ser menor a la ya consumida (" + consumida + ")");
                conexion.Execute("UPDATE ArticulosXAbonos_Disponibles SET cantidad = @cantidad WHERE id = @disponibleId", new { cantidad, disponibleId });
            }
        }

        public void TransaccionVentaEntregaCobro(Confirmacion_VentaEntrega datosConfirmacion)
        {
            var d = datosConfirmacion;
            // Lines with quantity 0 are dropped, and any negative quantity rejects the whole
            // request.
            var articulos = (d.ArticulosVendidos ?? new List<ArticuloVentaEntrega>()).Where(a => a.Cantidad != 0).ToList();
            if (articulos.Any(a => a.Cantidad < 0))
                throw new Exception("La cantidad vendida debe ser mayor a cero");
            // There must be articles, a positive payment on account or a non-empty list of invoice
            // collections. Collections whose total is zero pass this check but are skipped further
            // down.
            if (articulos.Count == 0 && d.MontoCobradoCuenta <= 0 && (d.CobrosFactuas == null || !d.CobrosFactuas.Any()))
                throw new Exception("No hay artículos ni cobros para registrar");
            var fecha = Misc.ConverToDateTime(d.FechaVentaEntrega);
            // Whatever the allowances do not cover is charged at the client's price
            var precios = new Repository_ListaDePrecios().ObtenerPreciosParaArticulosPorCliente(d.Cliente_id, articulos.Select(a => a.Articulo_id).Distinct().ToList());
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The DTO itself supplies the @Cliente_id parameter.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Clientes WHERE id = @Cliente_id AND eliminado = 0", d, transaccion) == 0)
                    throw new Exception("No existe el cliente " + d.Cliente_id);
                // Visits, the sheet link and the sheet's driver are used only when the request is
                // flagged as a route sheet and carries a positive sheet id.
                long? hoja = d.esHojaDeRuta && d.hojaDeRutaId > 0 ? d.hojaDeRutaId : (long?)null;
                long? visita_id = null;
                if (hoja.HasValue)
                    visita_id = RegistrarVisita(conexion, transaccion, d.Cliente_id, hoja.Value, false, d.latitud, d.longitud, d.usuarioRegistradorId);
                long? venta_id = null;
                if (articulos.Count > 0)
                {
                    // The driver comes from the sheet when there is one and from the route
                    // otherwise, and is 0 when neither has one.
                    var repartidor_id = conexion.ExecuteScalar<long?>(hoja.HasValue ? "SELECT repartidor_id FROM HojasDeRuta WHERE id = @hoja" : "SELECT repartidor_id FROM Repartos WHERE id = @Reparto_id",
                        new { hoja, d.Reparto_id }, transaccion) ?? 0;
                    // The sale is inserted with an amount of 0. The real total is only known after
                    // the lines are priced, and it is written at the end of the article loop.
                    venta_id = conexion.ExecuteScalar<long>(
                        "INSERT INTO VentasEntregas (cliente_id, fechaVenta, fechaAlta, repartidor_id, montoVentaEntrega, hojaRuta_id, visita_id, nroRemito, esVentaExtra) " +
                        "VALUES (@Cliente_id, @fecha, @ahora, @repartidor_id, 0, @hoja, @visita_id, @NroRemito, @esVentaExtra); SELECT last_insert_rowid();",
                        new { d.Cliente_id, fecha, ahora = DateTime.Now, repartidor_id, hoja, visita_id, d.NroRemito, d.esVentaExtra }, transaccion);
                    decimal monto = 0;
                    foreach (var articulo in articulos)
                    {
                        // The VAT factor is the article's consumer-final type and falls back to 0
                        // when the article has none.
                        var factorIVA = conexion.ExecuteScalar<decimal?>("SELECT i.factor FROM Articulos a JOIN TiposDeIva i ON i.id = a.tipoDeIva_consumidorFinal WHERE a.id = @Articulo_id",
                            articulo, transaccion) ?? 0;
                        var pendientes = articulo.Cantidad;
                        // The client's allowances in force on the sale's date go first, the ones ending soonest first
                        var disponibles = conexion.Query<VIEW_ArticulosXAbonos_Disponibles_DTO>(
                            "SELECT * FROM VIEW_ArticulosXAbonos_Disponibles WHERE cliente_id = @Cliente_id AND articulo_id = @Articulo_id AND disponibles > 0 " +
                            "AND date(vigenciaDesde) <= date(@fecha) AND date(vigenciaHasta) >= date(@fecha) ORDER BY vigenciaHasta, id",
                            new { d.Cliente_id, articulo.Articulo_id, fecha }, transaccion).ToList();
                        foreach (var disponible in disponibles)
                        {
                            // Each allowance covers as much as it can. For example, 5 units
                            // against allowances of 3 and 4 take 3 and then 2, which leaves 0
                            // pending and stops the loop at the next allowance.
                            var consumidos = Math.Min(pendientes, disponible.disponibles.Value);
                            if (consumidos == 0)
                                break;
                            conexion.Execute("UPDATE ArticulosXAbonos_Disponibles SET cantidadConsumida = cantidadConsumida + @consumidos WHERE id = @id", new { consumidos, disponible.id }, transaccion);
                            // Lines covered by an allowance are priced at 0 and add nothing to the
                            // sale's total.
                            conexion.Execute(
                                "INSERT INTO ArticulosXVentasEntregas (ventaEntrega_id, tipoItem_id, articuloAbono_id, articulo_id, precioUnitario, cantidad, factorIVA, abono_id) " +
                                "VALUES (@venta_id, @tipo, @articuloAbono_id, @Articulo_id, 0, @consumidos, @factorIVA, @abono_id)",
                                new { venta_id, tipo = (int)TiposDeArticuloVendido.ArticuloDisponible, disponible.articuloAbono_id, articulo.Articulo_id, consumidos, factorIVA, disponible.abono_id }, transaccion);
                            pendientes -= consumidos;
                        }
                        // Whatever is still pending is charged at the client's price. A missing
                        // price throws, which undoes the whole transaction.
                        if (pendientes > 0)
                        {
                            var precio = precios.FirstOrDefault(p => p.articulo_id == articulo.Articulo_id);
                            if (precio == null)
                                throw new Exception("No existe el artículo " + articulo.Articulo_id);
                            conexion.Execute(
                                "INSERT INTO ArticulosXVentasEntregas (ventaEntrega_id, tipoItem_id, articulo_id, precioUnitario, cantidad, factorIVA) " +
                                "VALUES (@venta_id, @tipo, @Articulo_id, @precio, @pendientes, @factorIVA)",
                                new { venta_id, tipo = (int)TiposDeArticuloVendido.ArticuloLista, articulo.Articulo_id, precio.precio, pendientes, factorIVA }, transaccion);
                            // Only the list-priced part counts toward the total: 2 pending units
                            // at 100 add 200.
                            monto += pendientes * precio.precio;
                        }
                        // What is delivered leaves the stock
                        conexion.Execute("UPDATE Articulos SET stockActual = stockActual - @Cantidad WHERE id = @Articulo_id", articulo, transaccion);
                    }
                    conexion.Execute("UPDATE VentasEntregas SET montoVentaEntrega = @monto WHERE id = @venta_id", new { monto, venta_id }, transaccion);
                    // A sale fully covered by allowances creates no account movement.
                    if (monto > 0)
                        RegistrarMovimientoConsumos(conexion, transaccion, d.Cliente_id, "Venta/entrega " + venta_id, TiposMovimientosConsumos.VentaEntrega, fecha, monto, 0, venta_id, null);
                }
                if (d.MontoCobradoCuenta > 0)
                {
                    // A payment method of 0 or null is stored as 1. The payment is linked to the
                    // sale, the visit and the sheet when the request has them.
                    var cobro_id = conexion.ExecuteScalar<long>(
                        "INSERT INTO CobrosConsumos (cliente_id, fechaCobro, montoCobrado, nroRecibo, ventaEntrega_id, visita_id, hojaDeRuta_id, usuario_id, formaDePago_ids, " +
                        "cheque_id, deposito_id) VALUES (@Cliente_id, @fecha, @MontoCobradoCuenta, @NroRecibo, @venta_id, @visita_id, @hoja, @usuarioRegistradorId, " +
                        "IFNULL(NULLIF(@FormaDePago_ids, 0), 1), @Cheque_id, @Deposito_id); SELECT last_insert_rowid();",
                        new { d.Cliente_id, fecha, d.MontoCobradoCuenta, d.NroRecibo, venta_id, visita_id, hoja, d.usuarioRegistradorId, d.FormaDePago_ids, d.Cheque_id, d.Deposito_id }, transaccion);
                    // The movement's description uses the receipt number, or the new payment's id
                    // when there is no receipt number.
                    RegistrarMovimientoConsumos(conexion, transaccion, d.Cliente_id, "Cobro " + (string.IsNullOrEmpty(d.NroRecibo) ? cobro_id.ToString() : d.NroRecibo),
                        TiposMovimientosConsumos.CobroCuenta, fecha, 0, d.MontoCobradoCuenta, venta_id, cobro_id);
                }
                // Each invoice collected: a collection of the invoice, as the billing screens register it
                foreach (var cobro in (d.CobrosFactuas ?? new List<CobroFactura>()).Where(c => c.ObtenerMontoCobradoTotal() > 0))
                {
                    // The collection is added inside this same transaction, with visit 0 when
                    // there was no visit.
                    var cobroFactura = Repository_Facturas.AgregarCobroFactura(conexion, transaccion, new CobrosFactura_DTO
                    {
                        factura_id = cobro.Factura_id, fechaCobro = fecha, fechaAlta = DateTime.Now, cobradorUsuario_id = d.usuarioRegistradorId,
                        montoCobro = cobro.ObtenerMontoCobradoTotal(), visita_id = visita_id ?? 0, formaDeCobro_ids = cobro.formaDeCobro, hojaDeRuta_id = hoja,
                        cheque_id = cobro.cheque_id, deposito_id = cobro.deposito_id
                    });
                    // The withholdings kept with it, by kind
                    conexion.Execute("UPDATE CobrosFacturas SET retencionIVA = @retencionIVA, retencionIngresosBrutos = @retencionIngresosBrutos, retencionSUSS = @retencionSUSS, " +
                        "retencionGanancias = @retencionGanancias, retencionComInd = @retencionComInd, retencionOtras = @retencionOtras WHERE id = @id",
                        new { cobroFactura.id, cobro.retencionIVA, cobro.retencionIngresosBrutos, cobro.retencionSUSS, cobro.retencionGanancias, cobro.retencionComInd,
                              cobro.retencionOtras }, transaccion);
                }
                // Containers lent (eventoId 1) or given back (0)
                foreach (var envase in d.PrestamosDevoluciones ?? new List<PrestamoDevolucionEnvases>())
                    conexion.Execute(
                        "INSERT INTO PrestamosDevoluciones (tipoAccion_ids, articulo_id, cantidad, cliente_id, hojaDeRuta_id, fechaHora, usuario_id, comentarios, clienteFactura_id, visita_id) " +
                        "VALUES (@eventoId, @articulo_id, @cantidad, @cliente_id, @hoja, @fecha, @usuario_id, @comentarios, @cliente_id, @visita_id)",
                        new { envase.eventoId, envase.articulo_id, envase.cantidad, cliente_id = d.Cliente_id, hoja, fecha, usuario_id = d.usuarioRegistradorId, envase.comentarios, visita_id }, transaccion);
                // The visit, sale, stock change, payments, invoice collections and container
                // movements all commit together, or none of them do.
                transaccion.Commit();
            }
        }

        /// <summary>
        /// A visit to the client on a route sheet, absent or not.
        /// </summary>
        internal static long RegistrarVisita(IDbConnection conexion, IDbTransaction transaccion, int cliente_id, long hojaDeRuta_id, bool esAusente, string latitud,
            string longitud, int usuario_id)
        {
            // The visit is stamped with the current time, not the sale's date. Its new id is
            // returned through last_insert_rowid on the same connection.
            return conexion.ExecuteScalar<long>(
                "INSERT INTO VisitasAClientes (cliente_id, hojaDeRuta_id, fechaHora, esAusente, latitud, longitud, usuario_id) VALUES (@cliente_id, @hojaDeRuta_id, @ahora, " +
                "@esAusente, @latitud, @longitud, @usuario_id); SELECT last_insert_rowid();",
                new { cliente_id, hojaDeRuta_id, ahora = DateTime.Now, esAusente, latitud, longitud, usuario_id }, transaccion);
        }

        /// <summary>
        /// A movement of the client's consumption account; its balance is what the client owes after it.
        /// </summary>
        internal static void RegistrarMovimientoConsumos(IDbConnection conexion, IDbTransaction transaccion, int cliente_id, string descripcion, TiposMovimientosConsumos tipo,
            DateTime fecha, decimal debito, decimal credito, long? venta_id, long? cobro_id)
        {
            // The previous balance is the sum of debits minus credits over all of the client's
            // movements, read inside the caller's transaction so earlier writes in it count. For
            // example, a balance of 500 plus a debit of 3000 gives a new balance of 3500. A zero
            // debit or credit is stored as NULL, and the order number is the client's movement
            // count plus one.
            var saldoAnterior = conexion.ExecuteScalar<decimal?>(
                "SELECT SUM(IFNULL(debitoCuenta, 0) - IFNULL(creditoCuenta, 0)) FROM MovimientosCuentasConsumos WHERE cliente_id = @cliente_id", new { cliente_id }, transaccion) ?? 0;
            conexion.Execute(
                "INSERT INTO MovimientosCuentasConsumos (cliente_id, eventoDescripcion, tipoMovimientosCuentasConsumos_ids, fechaMovimiento, debitoCuenta, creditoCuenta, " +
                "saldoAnterior, saldoActual, ventaEntrega_id, cobroCuenta_id, ordenTransaccion) VALUES (@cliente_id, @descripcion, @tipo, @fecha, @debito, @credito, @saldoAnterior, " +
                "@saldoActual, @venta_id, @cobro_id, (SELECT COUNT(*) + 1 FROM MovimientosCuentasConsumos WHERE cliente_id = @cliente_id))",
                new { cliente_id, descripcion, tipo = (int)tipo, fecha, debito = debito == 0 ? (decimal?)null : debito, credito = credito == 0 ? (decimal?)null : credito,
                      saldoAnterior, saldoActual = saldoAnterior + debito - credito, venta_id, cobro_id }, transaccion);
        }

        // Applies the change to each row that the select returns (columns id and precio) among the clients that pass the filters
        private static void CambiarPreciosMasivamente(string seleccion, string actualizacion, TiposDeModificacionDePrecio tipoModificacion, decimal porcentajeAumento,
            decimal montoAumento, decimal topeMaximoFinal, int tipoDeCliente, decimal precioFinal, int? rubro_id, int? producto, List<int> clientesIncluidos,
            List<int> clientesExcluidos, int? zona_ids)
        {
            // Each filter is added only when it has a value: 0 or null ids and empty lists mean no
            // restriction. Dapper expands the IN lists. The rubro and product filters need the
            // select to have Articulos aliased as a.
            var sql = seleccion + (tipoDeCliente > 0 ? " AND c.tipoCliente_ids = @tipoDeCliente" : "") + (zona_ids > 0 ? " AND c.zona_ids = @zona_ids" : "")
                + (rubro_id > 0 ? " AND a.rubro_ids = @rubro_id" : "") + (producto > 0 ? " AND a.id = @producto" : "")
                + (clientesIncluidos != null && clientesIncluidos.Count > 0 ? " AND c.id IN @clientesIncluidos" : "")
                + (clientesExcluidos != null && clientesExcluidos.Count > 0 ? " AND c.id NOT IN @clientesExcluidos" : "");
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // All matching rows are read before any update runs.
                var filas = conexion.Query<FilaDePrecio>(sql, new { tipoDeCliente, zona_ids, rubro_id, producto, clientesIncluidos, clientesExcluidos }, transaccion).ToList();
                foreach (var fila in filas)
                {
                    var precio = fila.precio;
                    switch (tipoModificacion)
                    {
                        // The percentage is a fraction, so 0.1 raises 100 to 110.
                        case TiposDeModificacionDePrecio.PorPorcentaje: precio = precio * (1 + porcentajeAumento); break;
                        case TiposDeModificacionDePrecio.PorAdicionAlPrecio: precio = precio + montoAumento; break;
                        case TiposDeModificacionDePrecio.PrecioFinal: precio = precioFinal; break;
                        default: throw new Exception("Tipo de modificación de precio inválido");
                    }
                    // A ceiling of 0 means none
                    if (topeMaximoFinal > 0 && precio > topeMaximoFinal)
                        precio = topeMaximoFinal;
                    // The ceiling is applied before rounding. Rounding is to two decimals with
                    // midpoints going away from zero, so 110.005 is stored as 110.01.
                    conexion.Execute(actualizacion, new { precio = Math.Round(precio, 2, MidpointRounding.AwayFromZero), fila.id }, transaccion);
                }
                // Every row changes together, or none do if the switch throws.
                transaccion.Commit();
            }
        }

        /// <summary>
        /// The select's columns map onto this type by name, which is why each select must produce
        /// id and precio.
        /// </summary>
        private class FilaDePrecio
        {
            public long id { get; set; }
            public decimal precio { get; set; }
        }
    }
}
