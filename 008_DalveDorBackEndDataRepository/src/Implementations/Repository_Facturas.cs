/*
 * Reads and writes invoices, their collections and their credit or debit notes with Dapper over
 * SQLite, which is what IFNULL and last_insert_rowid point to. Writes that move money, such as
 * collections and adjustments, insert their rows and post a movement through
 * Repository_ProcesoDeFacturacion.RegistrarMovimientoFacturacion in the same transaction.
 * ActualizarMovimientosFacturacion can later rebuild the running balances of those movements. PDFs
 * and electronic vouchers are produced by Repository_ComprobantesFiscales. The methods that need a
 * PDF's path read it again from Facturas after generating it. Read-only queries go through
 * Consultar, which opens a short connection for each query and so sees only committed data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.Afip;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.MongoEntities;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    /// <summary>
    /// This class holds no state. Every method opens its own connections, and several create the
    /// other repositories as needed.
    /// </summary>
    public class Repository_Facturas : IRepository_Facturas
    {
        /// <summary>
        /// Recomputes the running balance of the client's billing account in the order of its movements.
        /// </summary>
        public void ActualizarMovimientosFacturacion(int clienteId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Balances start at 0 for each client, so stored saldoAnterior values are ignored
                // and the whole account is rebuilt in a single transaction.
                decimal saldo = 0;
                var orden = 0;
                foreach (var movimiento in conexion.Query<MovimientosFacturacion_DTO>(
                    "SELECT * FROM MovimientosCuentasFacturacion WHERE cliente_id = @clienteId ORDER BY fechaMovimiento, id", new { clienteId }, transaccion).ToList())
                {
                    // A null debit or credit counts as 0. Example: a debit of 100 followed by a
                    // credit of 30 gives saldoAnterior and saldoActual of 0 and 100, then 100 and
                    // 70, with ordenTransaccion 1 and 2.
                    var saldoActual = saldo + (movimiento.debitoCuenta ?? 0) - (movimiento.creditoCuenta ?? 0);
                    conexion.Execute("UPDATE MovimientosCuentasFacturacion SET saldoAnterior = @saldo, saldoActual = @saldoActual, ordenTransaccion = @orden WHERE id = @id",
                        new { saldo, saldoActual, orden = ++orden, movimiento.id }, transaccion);
                    saldo = saldoActual;
                }
                transaccion.Commit();
            }
        }

        public CobrosFactura_DTO AgregarCobroFactura(CobrosFactura_DTO cobro)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Runs the shared insertion in its own transaction. If that throws, nothing is
                // committed.
                AgregarCobroFactura(conexion, transaccion, cobro);
                transaccion.Commit();
                return cobro;
            }
        }

        /// <summary>
        /// A collection of the invoice: it credits the client's billing account, and the invoice is paid when nothing is left owing.
        /// </summary>
        internal static CobrosFactura_DTO AgregarCobroFactura(IDbConnection conexion, IDbTransaction transaccion, CobrosFactura_DTO cobro)
        {
            // Internal so that other repositories can add a collection inside their own
            // transaction. A zero or negative amount is rejected before any query runs.
            if (cobro.montoCobro <= 0)
                throw new Exception("El monto del cobro debe ser mayor a cero");
            // cobro itself is the parameter object, so @factura_id binds to cobro.factura_id. A
            // deleted invoice counts as missing.
            var factura = conexion.Query<VIEW_Facturas_DTO>("SELECT * FROM VIEW_Facturas WHERE id = @factura_id AND eliminada = 0", cobro, transaccion).FirstOrDefault();
            if (factura == null)
                throw new Exception("No existe la factura " + cobro.factura_id);
            cobro.id = conexion.ExecuteScalar<long>(
                "INSERT INTO CobrosFacturas (factura_id, fechaCobro, fechaAlta, cobradorUsuario_id, montoCobro, recibo_id, visita_id, formaDeCobro_ids, hojaDeRuta_id, cheque_id, " +
                "deposito_id) VALUES (@factura_id, @fechaCobro, @fechaAlta, @cobradorUsuario_id, @montoCobro, @recibo_id, @visita_id, @formaDeCobro_ids, @hojaDeRuta_id, @cheque_id, " +
                "@deposito_id); SELECT last_insert_rowid();",
                cobro, transaccion);
            // This posts a credit of the collected amount and no debit, with the invoice and the
            // collection as references.
            Repository_ProcesoDeFacturacion.RegistrarMovimientoFacturacion(conexion, transaccion, factura.cliente_id, "Cobro de la factura " + factura.id,
                eTiposMovimientosFacturacion.AbonoCompra, cobro.fechaCobro, 0, cobro.montoCobro, factura.id, cobro.id);
            // The collection is compared with the balance the view showed before it was inserted,
            // and each collection on its own. Example: with 500 pending, collecting 500 sets
            // estadoFactura_ids 3. Two collections of 250 each never reach it through this line. A
            // null balance counts as 0.
            if (cobro.montoCobro >= (factura.saldoPendiente ?? 0))
                conexion.Execute("UPDATE Facturas SET estadoFactura_ids = 3 WHERE id = @id", factura, transaccion);
            return cobro;
        }

        public ConsultarComprobanteResponse ConsultarComprobanteElectronicoPorIdFactra(long facturaId)
        {
            // Throws when the invoice is missing. Also throws when it has no voucher number,
            // before a connection is opened.
            var factura = ObtenerFacturaDetalles(facturaId, null);
            if (factura.numeroComprobante == null)
                throw new Exception("La factura " + facturaId + " no fue autorizada por AFIP");
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The billing centre is read from Facturas because the query asks AFIP through
                // that centre's configuration.
                var centro_id = conexion.ExecuteScalar<int>("SELECT centroFacturacion_id FROM Facturas WHERE id = @facturaId", new { facturaId });
                return new RepositoryAfipComprobantesElectronicos().ConsultarComprobante(centro_id, (AfipTiposDeComprobantes)factura.tipoComprobanteAfip, factura.numeroComprobante.Value);
            }
        }

        /// <summary>
        /// Queues the invoice's PDF (written first when it has none) for the client's contacts that take fiscal vouchers (any
        /// contact with an e-mail when none is marked); the job of pending e-mails sends it.
        /// </summary>
        public void EnviarMailDeFactura(long facturaId, bool reenviar)
        {
            var factura = ObtenerFacturaDetalles(facturaId, null);
            // The PDF is written only when there is no path or the file is gone. The details are
            // then read again to get the new pathFactura.
            if (string.IsNullOrEmpty(factura.pathFactura) || !File.Exists(factura.pathFactura))
            {
                new Repository_ComprobantesFiscales().GenerarPdfDeFactura(facturaId, null);
                factura = ObtenerFacturaDetalles(facturaId, null);
            }
            // Every contact of the client with a non-empty e-mail is included. Those marked
            // porComprobantesFiscales are listed first.
            var destinatarios = Consultar<string>("SELECT email FROM DatosDeContactosDeCliente WHERE cliente_id = @cliente_id AND IFNULL(email, '') <> '' " +
                "ORDER BY porComprobantesFiscales DESC", new { factura.cliente_id });
            if (destinatarios.Count == 0)
                throw new Exception("El cliente no tiene contactos con e-mail");
            // The e-mail is only queued here. The sender is the EMAIL_ORIGEN value from
            // ValoresDeContexto, with the AppSettings value passed to that call, and the total is
            // formatted with two decimals.
            new MongoDb.Repositories.RepositoryEmails().Insertar(new EmailEnCola
            {
                Origen = ValoresDeContexto.ObtenerValorDeConfiguracion("EMAIL_ORIGEN", System.Configuration.ConfigurationManager.AppSettings["EMAIL_ORIGEN"]),
                Destinatarios = destinatarios, Asunto = factura.tipoFactura + " " + factura.nroFactura, PathsAdjuntos = new List<string> { factura.pathFactura },
                ContenidoHTML = "<p>Le enviamos su " + factura.tipoFactura + " " + factura.nroFactura + " por " + factura.montoFacturaTotal.ToString("N2") + ".</p>",
                Entidades = new List<EntidadDeEmail> { new EntidadDeEmail
                    { Entidad = EntidadesDeEmail.Factura, IdEntidad = facturaId } },
                FechaCreado = Misc.DateNow(), ClienteId = factura.cliente_id
            });
            // The invoice is marked as delivered by e-mail as soon as the message is queued, on a
            // separate connection outside any transaction.
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                conexion.Execute("UPDATE Facturas SET entregadaEmail = 1, fechaEntregadaEmail = @ahora WHERE id = @facturaId", new { ahora = Misc.DateNow(), facturaId });
            }
        }

        /// <summary>
        /// Bills each sale alone: a process of the sale (tipoAccionProceso_ids 2) and its invoice.
        /// </summary>
        public void FacturarVentas(List<long> ventasIds, int clienteId, CurrentSession_DTO session)
        {
            // A null or empty list throws before anything is written.
            if (ventasIds == null || ventasIds.Count == 0)
                throw new Exception("No hay ventas para facturar");
            var repProcesos = new Repository_ProcesoDeFacturacion();
            foreach (var venta_id in ventasIds)
            {
                long proceso_id;
                // Each sale gets its own connection and its own process. A sale that fails the
                // check throws and stops the loop, while the sales billed before it stay billed.
                using (var conexion = BaseDeDatos.AbrirConexion())
                {
                    // The query also checks that the sale belongs to this client and is not
                    // deleted. The result is dynamic, so fechaVenta is read by name.
                    var venta = conexion.QueryFirstOrDefault("SELECT fechaVenta FROM VentasEntregas WHERE id = @venta_id AND cliente_id = @clienteId AND eliminada = 0", new { venta_id, clienteId });
                    if (venta == null)
                        throw new Exception("La venta " + venta_id + " no es del cliente " + clienteId);
                    var hoy = Misc.DateNow().Date;
                    // The consumption period runs from the sale's date to today. The new process
                    // id comes from last_insert_rowid before the connection closes.
                    proceso_id = conexion.ExecuteScalar<long>(
                        "INSERT INTO ProcesosFacturacion (cliente_id, fechaProceso, fechaInicioConsumos, fechaFinConsumos, tipoAccionProceso_ids, ventaInvidividual_id) " +
                        "VALUES (@clienteId, @hoy, @fechaVenta, @hoy, 2, @venta_id); SELECT last_insert_rowid();", new { clienteId, hoy, fechaVenta = venta.fechaVenta, venta_id });
                }
                // Billing runs after the insert's connection is disposed, so the process row is
                // already saved.
                repProcesos.FacturarProceso(proceso_id, null, session);
            }
        }

        public void GenerarFacturasElectronicasPendientes(CurrentSession_DTO session)
        {
            List<long> pendientes;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The LEFT JOIN also catches invoices with no voucher row yet, since the missing
                // cf makes caeAfip null. Oldest invoices go first.
                pendientes = conexion.Query<long>("SELECT f.id FROM Facturas f LEFT JOIN ComprobantesFiscales cf ON cf.id = f.facturaElectronica_id " +
                    "WHERE f.facturarAfip = 1 AND f.eliminada = 0 AND cf.caeAfip IS NULL ORDER BY f.fechaFactura, f.id").ToList();
            }
            var comprobantes = new Repository_ComprobantesFiscales();
            foreach (var factura_id in pendientes)
                if (comprobantes.GenerarFacturaElectronicaDeFactura(factura_id, true, session))
                    comprobantes.GenerarPdfDeFactura(factura_id, session);
        }

        /// <summary>
        /// The PDFs of the monthly settlements (invoices not sent to AFIP) of the period that have none.
        /// </summary>
        public void GenerarPDFLiquidacionesMensualPendientes(DateTime desde, DateTime hasta)
        {
            List<long> pendientes;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // fechaFactura is compared directly with the parameters rather than through
                // date(), so the time of day in desde and hasta counts.
                pendientes = conexion.Query<long>("SELECT id FROM Facturas WHERE facturarAfip = 0 AND eliminada = 0 AND pathFactura IS NULL AND fechaFactura BETWEEN @desde AND @hasta",
                    new { desde, hasta }).ToList();
            }
            foreach (var factura_id in pendientes)
                new Repository_ComprobantesFiscales().GenerarPdfDeFactura(factura_id, null);
        }

        /// <summary>
        /// A credit (tipoAjuste_ids 1) or debit note (2) on an invoice, of the items given (prices with VAT); it moves the billing account.
        /// </summary>
        public AjustesFacturacion_DTO GuardarAjusteFacturacion(AjustesFacturacion_DTO ajuste, CurrentSession_DTO session)
        {
            // Lines with quantity 0 are dropped, while negative quantities are kept. A null list
            // counts as empty and throws below.
            var items = (ajuste.ItemsFacturacion ?? new List<ItemsAjusteFacturacion_DTO>()).Where(i => i.cantidad != 0).ToList();
            if (items.Count == 0)
                throw new Exception("El ajuste no tiene ítems");
            if (ajuste.tipoAjuste_ids != 1 && ajuste.tipoAjuste_ids != 2)
                throw new Exception("El tipo de ajuste es obligatorio");
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // @factura_id binds from ajuste. The note's client is always the invoice's, and a
                // deleted invoice counts as missing.
                var cliente_id = conexion.ExecuteScalar<int?>("SELECT cliente_id FROM Facturas WHERE id = @factura_id AND eliminada = 0", ajuste, transaccion);
                if (cliente_id == null)
                    throw new Exception("No existe la factura " + ajuste.factura_id);
                ajuste.fechaCreacion = Misc.DateNow();
                // Without a session or user, creadoPor is 0.
                ajuste.creadoPor = session?.User?.usuario_id ?? 0;
                ajuste.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO AjustesFacturacion (factura_id, cliente_id, textoEnMovimiento, comentarios, tipoAjuste_ids, motivoAjuste_ids, comprobanteAfip, fechaCreacion, creadoPor, " +
                    "anulacionDeFactura, liberarVentasParaFacturar) VALUES (@factura_id, @cliente_id, @textoEnMovimiento, @comentarios, @tipoAjuste_ids, @motivoAjuste_ids, @comprobanteAfip, " +
                    "@fechaCreacion, @creadoPor, @anulacionDeFactura, @liberarVentasParaFacturar); SELECT last_insert_rowid();",
                    new { ajuste.factura_id, cliente_id, ajuste.textoEnMovimiento, ajuste.comentarios, ajuste.tipoAjuste_ids, ajuste.motivoAjuste_ids, ajuste.comprobanteAfip,
                          ajuste.fechaCreacion, ajuste.creadoPor, ajuste.anulacionDeFactura, ajuste.liberarVentasParaFacturar }, transaccion);
                foreach (var item in items)
                {
                    item.ajusteFacturacion_id = ajuste.id;
                    // Selecting from (SELECT 1) always yields one row. The LEFT JOIN fills a null
                    // description or code from the article and leaves them null when the article
                    // does not exist.
                    item.id = conexion.ExecuteScalar<long>(
                        "INSERT INTO ItemsAjusteFacturacion (ajusteFacturacion_id, itemFactura_id, articulo_id, precioUnitario, cantidad, factorIVA, descriptionItem, codigoInterno) " +
                        "SELECT @ajusteFacturacion_id, @itemFactura_id, @articulo_id, @precioUnitario, @cantidad, @factorIVA, IFNULL(@descriptionItem, a.nombreArticulo), " +
                        "IFNULL(@codigoInterno, a.codigoInterno) FROM (SELECT 1) LEFT JOIN Articulos a ON a.id = @articulo_id; SELECT last_insert_rowid();", item, transaccion);
                }
                // Each line is rounded to 2 decimals before summing. Example: 3 × 10.333 = 30.999
                // becomes 31.00. Prices are taken as they come, so no VAT is added here.
                var total = items.Sum(i => Math.Round(i.precioUnitario * i.cantidad, 2));
                // The total goes to one side only: debit for a debit note, credit for a credit
                // note, with 0 on the other. The text joins the note's kind, its new id and
                // textoEnMovimiento.
                Repository_ProcesoDeFacturacion.RegistrarMovimientoFacturacion(conexion, transaccion, cliente_id.Value, (ajuste.tipoAjuste_ids == (int)TiposDeAjusteFacturacion.NotaDeCredito ? "Nota de crédito " : "Nota de débito ")
                    + ajuste.id + " " + ajuste.textoEnMovimiento, eTiposMovimientosFacturacion.Ajustes, ajuste.fechaCreacion, ajuste.tipoAjuste_ids == (int)TiposDeAjusteFacturacion.NotaDeDebito ? total : 0,
                    ajuste.tipoAjuste_ids == (int)TiposDeAjusteFacturacion.NotaDeCredito ? total : 0, ajuste.factura_id, null);
                transaccion.Commit();
            }
            // The caller gets back the filtered lines, each carrying its new id and
            // ajusteFacturacion_id.
            ajuste.ItemsFacturacion = items;
            return ajuste;
        }

        public Factura_DTO GuardarNuevaFactura(Factura_DTO factura)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Runs without a transaction. The returned id is stored on the same DTO the caller
                // passed in.
                factura.id = Repository_ProcesoDeFacturacion.InsertarFactura(conexion, null, factura, null, 0);
                return factura;
            }
        }

        /// <summary>
        /// The family of a client for billing: itself and the clients it is the parent of (clientePadre).
        /// </summary>
        public object IniciarClientesFamilia(int? clienteId, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // SQL evaluates AND before OR. With an id, the query returns the client and its
                // children. With null, it returns every client that has a parent. Ordering by
                // clientePadre IS NOT NULL puts the parent first, followed by names.
                return conexion.Query<VIEW_Clientes_DTO>("SELECT * FROM VIEW_Clientes WHERE eliminado = 0 AND (cliente_id = @clienteId OR clientePadre = @clienteId OR @clienteId IS NULL " +
                    "AND clientePadre IS NOT NULL) ORDER BY clientePadre IS NOT NULL, nombreCliente", new { clienteId }).ToList();
            }
        }

        public List<VIEW_AjustesFacturacion_DTO> ObtenerAjustesFacturacion(DateTime fechaDesde, DateTime fechaHasta, bool soloConErrores, CurrentSession_DTO session, object currentDb)
        {
            // date() compares days only, so the whole fechaHasta day is included. soloConErrores
            // keeps the notes with resultadoSolicitudAfip = 0.
            return Consultar<VIEW_AjustesFacturacion_DTO>("SELECT * FROM VIEW_AjustesFacturacion WHERE date(fechaCreacion) BETWEEN date(@fechaDesde) AND date(@fechaHasta)" +
                (soloConErrores ? " AND resultadoSolicitudAfip = 0" : "") + " ORDER BY fechaCreacion, id", new { fechaDesde, fechaHasta });
        }

        public List<VIEW_AjustesFacturacion_DTO> ObtenerAjustesFacturacionDeCliente(int clienteId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO session)
        {
            return Consultar<VIEW_AjustesFacturacion_DTO>("SELECT * FROM VIEW_AjustesFacturacion WHERE cliente_id = @clienteId AND date(fechaCreacion) BETWEEN date(@fechaDesde) AND date(@fechaHasta) " +
                "ORDER BY fechaCreacion, id", new { clienteId, fechaDesde, fechaHasta });
        }

        public List<VIEW_CobrosFacturas_DTO> ObtenerCobrosPorFactura(long facturaId, CurrentSession_DTO session)
        {
            return Consultar<VIEW_CobrosFacturas_DTO>("SELECT * FROM VIEW_CobrosFacturas WHERE factura_id = @facturaId ORDER BY fechaCobro, id", new { facturaId });
        }

        public TokenAcceso_DTO ObtenerConfiguracionFacturaElectronica(CurrentSession_DTO session, int centroDeFacturacionId)
        {
            return new RepositoryAfipComprobantesElectronicos().ObtenerTokenDeAcceso(centroDeFacturacionId);
        }

        public VIEW_Facturas_DTO ObtenerFacturaDetalles(long facturaId, CurrentSession_DTO session)
        {
            // Deleted invoices are returned too. Only a missing id throws.
            var factura = Consultar<VIEW_Facturas_DTO>("SELECT * FROM VIEW_Facturas WHERE id = @facturaId", new { facturaId }).FirstOrDefault();
            if (factura == null)
                throw new Exception("No existe la factura " + facturaId);
            // The items come from a second query on another connection.
            factura.ItemsFactura = ObtenerItemsFactura(facturaId);
            return factura;
        }

        public List<VIEW_Facturas_DTO> ObtenerFacturas(bool soloConErrores, DateTime desde, DateTime hasta)
        {
            // soloConErrores narrows the result to AFIP invoices still lacking a CAE.
            return Consultar<VIEW_Facturas_DTO>("SELECT * FROM VIEW_Facturas WHERE eliminada = 0 AND date(fechaFactura) BETWEEN date(@desde) AND date(@hasta)" +
                (soloConErrores ? " AND facturarAfip = 1 AND cae IS NULL" : "") + " ORDER BY fechaFactura, id", new { desde, hasta });
        }

        public List<VIEW_Facturas_DTO> ObtenerFacturasDelCliente(int cliente_id, DateTime desde, DateTime hasta)
        {
            return Consultar<VIEW_Facturas_DTO>("SELECT * FROM VIEW_Facturas WHERE cliente_id = @cliente_id AND eliminada = 0 AND date(fechaFactura) BETWEEN date(@desde) AND date(@hasta) " +
                "ORDER BY fechaFactura, id", new { cliente_id, desde, hasta });
        }

        public List<VIEW_Facturas_DTO> ObtenerImpagasFacturasDelCliente(int cliente_id)
        {
            return Consultar<VIEW_Facturas_DTO>("SELECT * FROM VIEW_Facturas WHERE cliente_id = @cliente_id AND eliminada = 0 AND saldoPendiente > 0 ORDER BY fechaFactura, id",
                new { cliente_id });
        }

        public List<VIEW_Facturas_DTO> ObtenerImpagasFacturasDelClienteParaVentaTemporal(int cliente_id, long hojaDeRutaId)
        {
            // The route sheet does not narrow this result: the list is the same as
            // ObtenerImpagasFacturasDelCliente.
            return ObtenerImpagasFacturasDelCliente(cliente_id);
        }

        public List<VIEW_ItemsFacturas_DTO> ObtenerItemsFactura(long factura_id)
        {
            return Consultar<VIEW_ItemsFacturas_DTO>("SELECT * FROM VIEW_ItemsFacturas WHERE factura_id = @factura_id ORDER BY id", new { factura_id });
        }

        public List<VIEW_NotasDeCredito_DTO> ObtenerNotasDeCreditoDeCliente(int cliente_id, DateTime desde, DateTime hasta)
        {
            return new Repository_NotasDeCredito().BuscarNotasDeCredito(desde, hasta, cliente_id, false);
        }

        public List<VIEW_Remitos_DTO> ObtenerRemitosDelCliente(int cliente_id, DateTime desde, DateTime hasta, CurrentSession_DTO session)
        {
            // Newest first, unlike the invoice lists, which are oldest first.
            return Consultar<VIEW_Remitos_DTO>("SELECT * FROM VIEW_Remitos WHERE cliente_id = @cliente_id AND date(fechaEmision) BETWEEN date(@desde) AND date(@hasta) " +
                "ORDER BY fechaEmision DESC, id DESC", new { cliente_id, desde, hasta });
        }

        /// <summary>
        /// Invoices are dated in order: a date before the last invoice's cannot be billed.
        /// </summary>
        public bool VerificarFechaDeFacturacion(DateTime fecha, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Only later days count. An invoice dated the same day as fecha still allows
                // billing on that date.
                return conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Facturas WHERE eliminada = 0 AND date(fechaFactura) > date(@fecha)", new { fecha }) == 0;
            }
        }

        /// <summary>
        /// A zip under Archivos/Facturas of the PDFs of the invoices of the dates (written first when they have none).
        /// </summary>
        public string generarPDFDeFacturas(CurrentSession_DTO session, DateTime desde, DateTime hasta)
        {
            var ids = Consultar<long>("SELECT id FROM Facturas WHERE eliminada = 0 AND date(fechaFactura) BETWEEN date(@desde) AND date(@hasta) ORDER BY fechaFactura, id", new { desde, hasta });
            // The zip name carries the range's dates in yyyyMMdd form.
            return ComprimirPdfs(ids, false, "Facturas_" + desde.ToString("yyyyMMdd") + "_" + hasta.ToString("yyyyMMdd"), session);
        }

        /// <summary>
        /// A zip under Archivos/Facturas of the PDFs of the invoices to hand in on a route sheet: the unpaid invoices of its clients,
        /// electronic (facturarAfip) and paper ones as asked; regenerar writes the PDFs again.
        /// </summary>
        public string generarPDFDeFacturasParaHojaDeRuta(long hojaDeRutaId, bool regenerar, bool incluirElectronicas, bool incluirManuales, CurrentSession_DTO session)
        {
            // A client may be on the sheet more than once. ComprimirPdfs drops the repeated ids,
            // keeping the first position.
            var ids = Consultar<long>("SELECT f.id FROM VIEW_Facturas f JOIN ClientesXHojasDeRuta x ON x.cliente_id = f.cliente_id WHERE x.hojaDeRuta_id = @hojaDeRutaId AND f.eliminada = 0 " +
                "AND f.saldoPendiente > 0 AND ((f.facturarAfip = 1 AND @incluirElectronicas) OR (f.facturarAfip = 0 AND @incluirManuales)) ORDER BY x.orden, f.fechaFactura, f.id",
                new { hojaDeRutaId, incluirElectronicas, incluirManuales });
            return ComprimirPdfs(ids, regenerar, "HojaDeRuta_" + hojaDeRutaId, session);
        }

        private static string ComprimirPdfs(List<long> facturasIds, bool regenerar, string nombre, CurrentSession_DTO session)
        {
            // An empty selection throws before any PDF or zip is written.
            if (facturasIds.Count == 0)
                throw new Exception("No hay facturas para generar");
            var comprobantes = new Repository_ComprobantesFiscales();
            var archivos = new Dictionary<string, string>();
            foreach (var id in facturasIds.Distinct())
            {
                var ruta = Consultar<string>("SELECT pathFactura FROM Facturas WHERE id = @id", new { id }).FirstOrDefault();
                // With regenerar every PDF is written again. Otherwise only those with no path or
                // a missing file are written.
                if (regenerar || string.IsNullOrEmpty(ruta) || !File.Exists(ruta))
                {
                    comprobantes.GenerarPdfDeFactura(id, session);
                    // After generation the path must exist. First throws if the invoice row is
                    // gone.
                    ruta = Consultar<string>("SELECT pathFactura FROM Facturas WHERE id = @id", new { id }).First();
                }
                // Files are keyed by name inside the zip. Two invoices whose PDFs share a file
                // name make Add throw.
                archivos.Add(Path.GetFileName(ruta), ruta);
            }
            // The timestamp goes down to the second. A zip with the same name, from a call in the
            // same second, is deleted first.
            var zip = Path.Combine(DocumentosPdf.Carpeta("Facturas"), nombre + "_" + Misc.DateNow().ToString("yyyyMMddHHmmss") + ".zip");
            if (File.Exists(zip))
                File.Delete(zip);
            DalveDor.Common.Utilities.FileFunctions.CreateZipFile(archivos, zip);
            // The file name alone: the controller links it under Archivos/Facturas (it keeps what follows a Windows '\')
            return Path.GetFileName(zip);
        }

        /// <summary>
        /// Opens a connection for each call and disposes it after the results are buffered into a
        /// list. It never joins a transaction, so it cannot see uncommitted writes.
        /// </summary>
        private static List<T> Consultar<T>(string sql, object parametros)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<T>(sql, parametros).ToList();
            }
        }
    }
}
