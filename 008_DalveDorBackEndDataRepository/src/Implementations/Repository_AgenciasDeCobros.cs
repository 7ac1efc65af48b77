/*
 * Turns the collection files of PagoMisCuentas and Rapipago into stored collections and then into
 * invoice collections, and builds the PagoMisCuentas file of unpaid invoices. Upload checks a
 * file's layout and that its trailer's count and total match the payments. It then stores one file
 * row and one detail row per payment in a single transaction, linking each detail to an invoice or
 * storing an error on it. Imputation later creates the pending invoice collections and closes the
 * file once none is pending. A file can be marked deleted only while none of its details is
 * imputed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro;
using DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.PagoMisCuentas;
using DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.Rapipago;
using DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.RapipagoEstandar;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Utilities;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    /// <summary>
    /// Collection files of the payment agencies, uploaded to Archivos/Cobranza/&lt;agency&gt;: read with the layouts of
    /// BusinessEntities.AgenciasDeCobro, each payment imputed to its invoice as an invoice collection
    /// (Repository_Facturas.AgregarCobroFactura); and the PagoMisCuentas file of the unpaid invoices.
    /// </summary>
    public class Repository_AgenciasDeCobros : IRepository_AgenciasDeCobros
    {
        // TipoDeRegistro (position 23) of the records of a Rapipago rendition file, 400 characters each
        private const string RAPIPAGO_HEADER = "1", RAPIPAGO_PAGO = "2", RAPIPAGO_DOCUMENTO = "3", RAPIPAGO_INSTRUMENTO = "4", RAPIPAGO_TRAILER = "9";

        public List<VIEW_CobranzasPagoMisCuentas_DTO> ObtenerCobranzasPagoMisCuentas(DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var cobranzas = conexion.Query<VIEW_CobranzasPagoMisCuentas_DTO>("SELECT * FROM VIEW_CobranzasPagoMisCuentas WHERE eliminado = 0 AND fechaDeArchivo " +
                    "BETWEEN @desde AND @hasta ORDER BY fechaDeArchivo, id", new { desde, hasta }).ToList();
                foreach (var cobranza in cobranzas)
                    cobranza.Detalles = conexion.Query<VIEW_DetalleCobranzaPagoMisCuentas_DTO>(
                        "SELECT * FROM VIEW_DetalleCobranzaPagoMisCuentas WHERE cobranzasPagoMisCuentas = @id ORDER BY id", cobranza).ToList();
                return cobranzas;
            }
        }

        public List<VIEW_CobranzasRapipago_DTO> ObtenerCobranzasRapipago(DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Same shape as the PagoMisCuentas listing, filtered on the rendition date.
                var cobranzas = conexion.Query<VIEW_CobranzasRapipago_DTO>("SELECT * FROM VIEW_CobranzasRapipago WHERE eliminado = 0 AND fechaDeRendicion " +
                    "BETWEEN @desde AND @hasta ORDER BY fechaDeRendicion, id", new { desde, hasta }).ToList();
                foreach (var cobranza in cobranzas)
                    cobranza.Detalles = conexion.Query<VIEW_DetalleCobranzaRapipago_DTO>(
                        "SELECT * FROM VIEW_DetalleCobranzaRapipago WHERE cobranzaRapipago_id = @id ORDER BY id", cobranza).ToList();
                return cobranzas;
            }
        }

        public void ImputarCobranzaPagoMisCuentas(long idCobranza, CurrentSession_DTO currentSession)
        {
            // The condition selects every detail of the file. unDetalle false makes each error
            // message name its failing detail.
            Imputar(AgenciasDeCobros.PagoMisCuentas, "cobranzasPagoMisCuentas = @idCobranza", new { idCobranza }, idCobranza, false, currentSession);
        }

        public void ImputarDetalleDeCobranzaPagoMisCuentas(long idDetalleCobranza, CurrentSession_DTO currentSession)
        {
            // An unknown detail yields 0 here. Imputar then throws its missing-detail message,
            // unless a file row with id 0 exists.
            var idCobranza = Consultar<long>("SELECT cobranzasPagoMisCuentas FROM DetallesCobranzasPagoMisCuentas WHERE id = @idDetalleCobranza",
                new { idDetalleCobranza }).FirstOrDefault();
            Imputar(AgenciasDeCobros.PagoMisCuentas, "id = @idDetalleCobranza", new { idDetalleCobranza }, idCobranza, true, currentSession);
        }

        public void EliminarCobranzaPagoMisCuentas(long idCobranza, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Any imputed detail blocks the deletion, because its invoice collection already
                // exists. The file is only marked, and its details stay.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM DetallesCobranzasPagoMisCuentas WHERE cobranzasPagoMisCuentas = @idCobranza AND cobrosImputados = 1",
                        new { idCobranza }) > 0)
                    throw new Exception("La cobranza tiene pagos imputados a facturas y no se puede eliminar");
                // Also throws for a file that is already marked deleted.
                if (conexion.Execute("UPDATE CobranzasPagoMisCuentas SET eliminado = 1 WHERE id = @idCobranza AND eliminado = 0", new { idCobranza }) == 0)
                    throw new Exception("No existe la cobranza " + idCobranza);
            }
        }

        public void ImputarCobranzaRapipago(long idCobranza, CurrentSession_DTO currentSession)
        {
            Imputar(AgenciasDeCobros.Rapipago, "cobranzaRapipago_id = @idCobranza", new { idCobranza }, idCobranza, false, currentSession);
        }

        public void ImputarDetalleDeCobranzaRapipago(long idDetalleCobranza, CurrentSession_DTO currentSession)
        {
            var idCobranza = Consultar<long>("SELECT cobranzaRapipago_id FROM DetallesCobranzasRapipago WHERE id = @idDetalleCobranza", new { idDetalleCobranza }).FirstOrDefault();
            Imputar(AgenciasDeCobros.Rapipago, "id = @idDetalleCobranza", new { idDetalleCobranza }, idCobranza, true, currentSession);
        }

        /// <summary>
        /// Imputes the details not yet imputed that the condition selects, each as a collection of its invoice; a payment without
        /// an invoice keeps its error, the others go on, and the errors are reported at the end. The file is imputed when all its
        /// details are.
        /// </summary>
        private static void Imputar(AgenciasDeCobros agencia, string condicion, object parametros, long idCobranza, bool unDetalle, CurrentSession_DTO currentSession)
        {
            // Any agency other than PagoMisCuentas is handled with the Rapipago tables and
            // columns.
            var pmc = agencia == AgenciasDeCobros.PagoMisCuentas;
            // These names are joined into the SQL below. The detail table is always Detalles
            // followed by the file table's name.
            var tabla = pmc ? "CobranzasPagoMisCuentas" : "CobranzasRapipago";
            var campoCobranza = pmc ? "cobranzasPagoMisCuentas" : "cobranzaRapipago_id";
            // One timestamp for every collection and flag written in this run.
            var fecha = Misc.DateNow();
            var errores = new List<string>();
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The file is checked inside the transaction. For a single detail, the file id was
                // read from that detail's row by the caller.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM " + tabla + " WHERE id = @idCobranza AND eliminado = 0", new { idCobranza }, transaccion) == 0)
                    throw new Exception(unDetalle ? "No existe el detalle de la cobranza" : "No existe la cobranza " + idCobranza);
                // Each agency's columns are aliased to factura_id, monto and fechaCobro, so the
                // loop below reads both agencies alike from dynamic rows.
                var detalles = conexion.Query("SELECT id, " + (pmc ? "idFactura AS factura_id, importe AS monto, fechaAplicacion AS fechaCobro" :
                    "factura_id, totalDePago AS monto, fechaDePago AS fechaCobro") + ", cobrosImputados, mensajeError FROM Detalles" + tabla + " WHERE " + condicion, parametros, transaccion).ToList();
                // Details already imputed are skipped, so a run can be repeated. Convert copes
                // with whatever numeric or boolean type the provider returns for the flag.
                foreach (var detalle in detalles.Where(d => Convert.ToInt64(d.cobrosImputados) == 0))
                {
                    string error = null;
                    long? cobro_id = null;
                    // A detail with no invoice keeps the message stored at upload, or a generic
                    // one if none was stored.
                    if (detalle.factura_id == null)
                        error = (string)detalle.mensajeError ?? "El pago no corresponde a ninguna factura";
                    else
                    {
                        try
                        {
                            // Called with this connection and transaction, so the invoice
                            // collection and the detail's flag below are committed together. The
                            // amount and date are converted with the invariant culture, and the
                            // payment form follows the agency.
                            cobro_id = Repository_Facturas.AgregarCobroFactura(conexion, transaccion, new CobrosFactura_DTO
                            {
                                factura_id = Convert.ToInt64(detalle.factura_id), montoCobro = Convert.ToDecimal(detalle.monto, CultureInfo.InvariantCulture),
                                fechaCobro = Convert.ToDateTime(detalle.fechaCobro, CultureInfo.InvariantCulture), fechaAlta = fecha,
                                cobradorUsuario_id = currentSession.User.usuario_id, formaDeCobro_ids = (int)(pmc ? FormasDePago.PagoMisCuentas : FormasDePago.RapiPago)
                            }).id;
                        }
                        catch (Exception ex)
                        {
                            // A failing invoice only records its message; the remaining details
                            // are still imputed.
                            error = ex.Message;
                        }
                    }
                    // cobrosImputados becomes true only when a collection was created. A failed
                    // detail stays at 0 with its error and can be imputed again later. The
                    // cobrosImputados = 0 guard keeps an already imputed row from being
                    // overwritten.
                    conexion.Execute("UPDATE Detalles" + tabla + " SET cobrosImputados = @imputado, fechaImputaCobros = @fechaImputa, cobroFactura_id = @cobro_id, " +
                        "mensajeError = @error WHERE id = @id AND cobrosImputados = 0",
                        new { imputado = cobro_id.HasValue, fechaImputa = cobro_id.HasValue ? fecha : (DateTime?)null, cobro_id, error, id = Convert.ToInt64(detalle.id) }, transaccion);
                    // For a whole file, each message is prefixed with its detail id; for one
                    // detail, the message stands alone.
                    if (error != null)
                        errores.Add((unDetalle ? "" : "Detalle " + detalle.id + ": ") + error);
                }
                // Runs for single details too, so imputing the last pending detail closes the
                // file. Example: of 3 details, 2 imputed and 1 failed leave the file open until
                // that one succeeds.
                conexion.Execute("UPDATE " + tabla + " SET cobrosImputados = 1, fechaImputaCobros = @fecha, usuarioImputaCobros_id = @usuario WHERE id = @idCobranza " +
                    "AND cobrosImputados = 0 AND NOT EXISTS (SELECT 1 FROM Detalles" + tabla + " WHERE " + campoCobranza + " = @idCobranza AND cobrosImputados = 0)",
                    new { fecha, usuario = currentSession.User.usuario_id, idCobranza }, transaccion);
                // Committed before the errors are thrown, so the successful collections and the
                // stored messages are kept.
                transaccion.Commit();
            }
            // The caller sees one exception with every message joined by "; ", after the data is
            // saved.
            if (errores.Count > 0)
                throw new Exception(string.Join("; ", errores));
        }

        public void SubirArchivoDeCobranza(string fileName, AgenciasDeCobros agencia, CurrentSession_DTO currentSession)
        {
            // The file is read from below the application's base directory; this method does not
            // save it there.
            var ruta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Archivos", "Cobranza", agencia.ToString(), fileName);
            // Blank lines, such as a trailing newline, are dropped, so the record counts below see
            // only real records.
            var lineas = FileFunctions.ReadTextLinesFromFile(ruta).Where(l => l.Trim().Length > 0).ToList();
            // Every agency other than PagoMisCuentas is read as Rapipago.
            if (agencia == AgenciasDeCobros.PagoMisCuentas)
                SubirCobranzaPagoMisCuentas(lineas, fileName, currentSession);
            else
                SubirCobranzaRapipago(lineas, fileName, currentSession);
        }

        /// <summary>
        /// A collection file: header (record 1), one detail (record 4) per payment, trailer (record 9) with the count and total of
        /// the payments in pesos; every record 100 characters wide.
        /// </summary>
        private static void SubirCobranzaPagoMisCuentas(List<string> lineas, string fileName, CurrentSession_DTO currentSession)
        {
            // Needs at least a header and a trailer, so a file with no payments passes. Every line
            // must be exactly 100 characters, and every middle record must be of type 4.
            if (lineas.Count < 2 || lineas.Any(l => l.Length != 100) || lineas[0][0] != '1' || lineas.Last()[0] != '9' || lineas.Skip(1).Take(lineas.Count - 2).Any(l => l[0] != '4'))
                throw new Exception("El archivo no tiene el formato de cobranzas de PagoMisCuentas (registros de 100 caracteres: cabecera 1, pagos 4, pie 9)");
            // Each part is parsed with its own fixed-width layout class.
            var header = FileFunctions.ReadFromLines<CobranzaHeader>(lineas.Take(1).ToList())[0];
            var trailer = FileFunctions.ReadFromLines<CobranzaTrailer>(lineas.Skip(lineas.Count - 1).ToList())[0];
            var pagos = FileFunctions.ReadFromLines<CobranzaDetalle>(lineas.Skip(1).Take(lineas.Count - 2).ToList());
            // Peso and dollar counts and totals are added together. Example: a trailer of 3
            // payments totalling 1500 passes only with 3 details whose importe adds up to 1500.
            if (trailer.cantidadRegistrosPesos + trailer.cantidadRegistrosDolares != pagos.Count || trailer.totalImportePesos + trailer.totalImporteDolares != pagos.Sum(p => p.importe))
                throw new Exception("El pie del archivo (" + (trailer.cantidadRegistrosPesos + trailer.cantidadRegistrosDolares) + " pagos por " +
                    (trailer.totalImportePesos + trailer.totalImporteDolares) + ") no coincide con sus pagos (" + pagos.Count + " por " + pagos.Sum(p => p.importe) + ")");
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The count and total stored are computed from the details, which equal the
                // trailer's after the check above. The file name is kept with the uploading user
                // and time.
                var cobranza_id = conexion.ExecuteScalar<long>("INSERT INTO CobranzasPagoMisCuentas (fechaDeArchivo, cantidadRegistros, importeTotal, fechaSubido, usuarioSube_id, " +
                    "nombreArchivoEnServer) VALUES (@fechaDeArchivo, @cantidadRegistros, @importeTotal, @fechaSubido, @usuario, @fileName); SELECT last_insert_rowid();",
                    new { fechaDeArchivo = Fecha(header.fechaArchivo), cantidadRegistros = pagos.Count, importeTotal = pagos.Sum(p => p.importe), fechaSubido = Misc.DateNow(),
                          usuario = currentSession.User.usuario_id, fileName }, transaccion);
                foreach (var pago in pagos)
                {
                    // pago itself is the parameter, so @idFactura takes its property. A missing or
                    // deleted invoice does not reject the file.
                    var existe = conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Facturas WHERE id = @idFactura AND eliminada = 0", pago, transaccion) > 0;
                    // The detail keeps the invoice id from the file even when no such invoice
                    // exists, along with the error message that Imputar later reports. A date not
                    // in yyyyMMdd makes Fecha throw before the commit, so nothing of the file is
                    // kept.
                    conexion.Execute("INSERT INTO DetallesCobranzasPagoMisCuentas (cobranzasPagoMisCuentas, nroReferencia, idFactura, fechaVencimientoFactura, fechaAplicacion, " +
                        "importe, codigoMovimiento, fechaAcreditacion, canalDePago, nroControl, codigoProvincia, mensajeError) VALUES (@cobranza_id, @nroReferencia, @idFactura, " +
                        "@fechaVencimiento, @fechaAplicacion, @importe, @codigoMovimiento, @fechaAcreditacion, @canalDePago, @nroControl, @codigoProvincia, @error)",
                        new { cobranza_id, nroReferencia = pago.codigoReferencia.Trim(), pago.idFactura, fechaVencimiento = Fecha(pago.fechaVencimiento),
                              fechaAplicacion = Fecha(pago.fechaAplicacion), pago.importe, pago.codigoMovimiento, fechaAcreditacion = Fecha(pago.fechaAcreditacion),
                              pago.canalDePago, pago.nroControl, pago.codigoProvincia, error = existe ? null : "No existe la factura " + pago.idFactura }, transaccion);
                }
                transaccion.Commit();
            }
        }

        /// <summary>
        /// A rendition file of 400-character records: header (TipoDeRegistro 1), per payment a payment record (2) with the barcode
        /// captured at the till, its paid document (3) and its payment instrument (4), all with the payment's
        /// IdentificacionDelRegistro, and the trailer (9). The standard rendition (header of 73, details of 67 with the barcode,
        /// trailer of 34 characters) is read as well.
        /// </summary>
        private static void SubirCobranzaRapipago(List<string> lineas, string fileName, CurrentSession_DTO currentSession)
        {
            VIEW_CobranzasRapipago_DTO cobranza;
            var detalles = new List<VIEW_DetalleCobranzaRapipago_DTO>();
            // The 400-character layout is recognised by header type 1 and trailer type 9. Middle
            // records of any other type are ignored by the three filters below.
            if (lineas.Count >= 2 && lineas.All(l => l.Length == 400) && lineas[0].Substring(22, 1) == RAPIPAGO_HEADER && lineas.Last().Substring(22, 1) == RAPIPAGO_TRAILER)
            {
                var header = FileFunctions.ReadFromLines<ArchivoRendicionHeader>(lineas.Take(1).ToList())[0];
                var trailer = FileFunctions.ReadFromLines<ArchivoRendicionTrailer>(lineas.Skip(lineas.Count - 1).ToList())[0];
                var registros = lineas.Skip(1).Take(lineas.Count - 2).ToList();
                var documentos = FileFunctions.ReadFromLines<ArchivoRendicionDocumentosPagados>(registros.Where(l => l.Substring(22, 1) == RAPIPAGO_DOCUMENTO).ToList());
                var instrumentos = FileFunctions.ReadFromLines<ArchivoRendicionInstrumentosDePago>(registros.Where(l => l.Substring(22, 1) == RAPIPAGO_INSTRUMENTO).ToList());
                // Details come only from payment records. Each payment's document and instrument
                // are matched by IdentificacionDelRegistro, and the first match wins.
                foreach (var pago in FileFunctions.ReadFromLines<ArchivoRendicionPagos>(registros.Where(l => l.Substring(22, 1) == RAPIPAGO_PAGO).ToList()))
                {
                    // A missing document is replaced by an empty layout object, so its voucher
                    // fields end up null.
                    var documento = documentos.FirstOrDefault(d => d.IdentificacionDelRegistro == pago.IdentificacionDelRegistro) ?? new ArchivoRendicionDocumentosPagados();
                    // With no instrument, its fields stay null and the accreditation date falls
                    // back to the payment date.
                    var instrumento = instrumentos.FirstOrDefault(d => d.IdentificacionDelRegistro == pago.IdentificacionDelRegistro);
                    detalles.Add(new VIEW_DetalleCobranzaRapipago_DTO
                    {
                        identificacionDelRegistro = pago.IdentificacionDelRegistro.Trim(), nroCliente = pago.NumeroCliente.Trim(), fechaDePago = Fecha(pago.FechaDePago),
                        totalDePago = Misc.GetDecimalFromString(pago.TotalDePago), capturaEnCaja = pago.CapturadoEnCaja.Trim(),
                        comisionEmpresa = Misc.GetDecimalFromString(pago.TotalComisionEmpresa), comisionDepositante = Misc.GetDecimalFromString(pago.TotalComisionDepositante),
                        descripcionFormaDePago = instrumento?.DescripcionDeLaFormaDePago.Trim(), nroInstrumento = instrumento?.NroDeInstrumento.Trim(),
                        importeInstrumento = instrumento == null ? (decimal?)null : Misc.GetDecimalFromString(instrumento.Importe),
                        fechaAcreditacion = instrumento == null ? Fecha(pago.FechaDePago) : Fecha(instrumento.FechaDeAcreditacion),
                        tipoDeComprobanteAbonado = documento.TipoDeComprobante?.Trim(), nroDeComprobanteAbonado = documento.NumeroDeComprobante?.Trim(),
                        importeDelPago = Misc.GetDecimalFromString(documento.ImporteDelPago)
                    });
                }
                // The trailer's count and total feed the check that follows both formats.
                cobranza = new VIEW_CobranzasRapipago_DTO
                {
                    fechaDeRendicion = Fecha(header.FechaDeRendición), nroRendicion = Convert.ToInt64(header.NumeroDeRendicion), cantidadRegistros = trailer.CantidadDePagosRendidos,
                    totalImporteRendido = trailer.TotalDeImportesRendidos, acumuladoDeComisionesADevengar = trailer.AcumuladoDeComisionesADevengar,
                    totalImporteComisionesCobradas = trailer.TotalImporteComisionesCobradas, totalComisionesADevengarAEmpresa = trailer.TotalComisionesADevengarEmpresa
                };
            }
            else if (lineas.Count >= 2 && lineas[0].Length == 73 && lineas.Last().Length == 34 && lineas.Skip(1).Take(lineas.Count - 2).All(l => l.Length == 67))
            {
                // The standard format gives no record id, commissions or instrument. Its barcode
                // is kept as capturaEnCaja so the invoice can be found below.
                var header = FileFunctions.ReadFromLines<RendicionEstandarHeader>(lineas.Take(1).ToList())[0];
                var trailer = FileFunctions.ReadFromLines<RendicionEstandarTrailer>(lineas.Skip(lineas.Count - 1).ToList())[0];
                foreach (var pago in FileFunctions.ReadFromLines<RendicionEstandarDetalle>(lineas.Skip(1).Take(lineas.Count - 2).ToList()))
                    detalles.Add(new VIEW_DetalleCobranzaRapipago_DTO
                    {
                        fechaDePago = Fecha(pago.FechaCobro), fechaAcreditacion = Fecha(pago.FechaCobro), totalDePago = pago.ImporteCobrado, importeDelPago = pago.ImporteCobrado,
                        capturaEnCaja = pago.CodigoDeBarras.Trim()
                    });
                long nroRendicion;
                // An id that is not a number leaves nroRendicion at 0 instead of failing.
                long.TryParse(header.Id_archivo.Trim(), out nroRendicion);
                cobranza = new VIEW_CobranzasRapipago_DTO
                {
                    fechaDeRendicion = Fecha(header.Fh_proceso), nroRendicion = nroRendicion, cantidadRegistros = trailer.Cant_reg, totalImporteRendido = trailer.Importe_total
                };
            }
            else
                throw new Exception("El archivo no tiene el formato de rendición de Rapipago (registros de 400 caracteres: cabecera 1, pagos 2, documentos 3, instrumentos 4, " +
                    "pie 9; o la rendición estándar)");

            // Uses exact decimal comparison. Example: a trailer of 2 payments for 300 needs
            // exactly two details whose totalDePago adds up to 300.
            if (cobranza.cantidadRegistros != detalles.Count || cobranza.totalImporteRendido != detalles.Sum(d => d.totalDePago))
                throw new Exception("El pie del archivo (" + cobranza.cantidadRegistros + " pagos por " + cobranza.totalImporteRendido + ") no coincide con sus pagos (" +
                    detalles.Count + " por " + detalles.Sum(d => d.totalDePago) + ")");
            // Upload data is set only after the file has passed every check.
            cobranza.fechaSubido = Misc.DateNow();
            cobranza.usuarioSube_id = currentSession.User.usuario_id;
            cobranza.nombreArchivoEnServer = fileName;
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The insert takes its parameters from the cobranza object. For the standard
                // format, the commission totals keep the object's defaults.
                var cobranza_id = conexion.ExecuteScalar<long>("INSERT INTO CobranzasRapipago (fechaDeRendicion, nroRendicion, fechaSubido, usuarioSube_id, nombreArchivoEnServer, " +
                    "cantidadRegistros, totalImporteRendido, acumuladoDeComisionesADevengar, totalImporteComisionesCobradas, totalComisionesADevengarAEmpresa) VALUES " +
                    "(@fechaDeRendicion, @nroRendicion, @fechaSubido, @usuarioSube_id, @nombreArchivoEnServer, @cantidadRegistros, @totalImporteRendido, " +
                    "@acumuladoDeComisionesADevengar, @totalImporteComisionesCobradas, @totalComisionesADevengarAEmpresa); SELECT last_insert_rowid();", cobranza, transaccion);
                foreach (var detalle in detalles)
                {
                    // The invoice is the one whose payment barcode (007's, laid out as CodigoDeBarras) was captured at the till
                    if (detalle.capturaEnCaja.Length >= 44)
                    {
                        // Only the first 44 characters are parsed. The invoice must have the id
                        // given as NumeroDeComprobante, a codigoAfip equal to those 44 characters,
                        // and not be deleted. A shorter capture leaves factura_id null.
                        var codigo = FileFunctions.ReadFromLines<CodigoDeBarras>(new List<string> { detalle.capturaEnCaja.Substring(0, 44) })[0];
                        detalle.factura_id = conexion.Query<long?>("SELECT id FROM Facturas WHERE id = @NumeroDeComprobante AND codigoAfip = @barras AND eliminada = 0",
                            new { codigo.NumeroDeComprobante, barras = detalle.capturaEnCaja.Substring(0, 44) }, transaccion).FirstOrDefault();
                        // The client number from the barcode is used only when the file gave none,
                        // which is always the case for the standard format.
                        if (string.IsNullOrEmpty(detalle.nroCliente))
                            detalle.nroCliente = codigo.NumeroDeCliente.ToString();
                    }
                    // An unmatched payment is still stored, with the message that Imputar uses as
                    // its error.
                    detalle.mensajeError = detalle.factura_id.HasValue ? null : "El código de barras no corresponde a ninguna factura";
                    detalle.cobranzaRapipago_id = cobranza_id;
                    conexion.Execute("INSERT INTO DetallesCobranzasRapipago (cobranzaRapipago_id, identificacionDelRegistro, nroCliente, fechaDePago, totalDePago, capturaEnCaja, " +
                        "comisionEmpresa, comisionDepositante, descripcionFormaDePago, nroInstrumento, importeInstrumento, fechaAcreditacion, tipoDeComprobanteAbonado, " +
                        "nroDeComprobanteAbonado, importeDelPago, mensajeError, factura_id) VALUES (@cobranzaRapipago_id, @identificacionDelRegistro, @nroCliente, @fechaDePago, " +
                        "@totalDePago, @capturaEnCaja, @comisionEmpresa, @comisionDepositante, @descripcionFormaDePago, @nroInstrumento, @importeInstrumento, @fechaAcreditacion, " +
                        "@tipoDeComprobanteAbonado, @nroDeComprobanteAbonado, @importeDelPago, @mensajeError, @factura_id)", detalle, transaccion);
                }
                // Header and details are committed together, or neither is.
                transaccion.Commit();
            }
        }

        /// <summary>
        /// The PagoMisCuentas file of the unpaid invoices: header, one detail per invoice (the client's id as its reference, the
        /// balance owing at each due date) and the trailer with their count and total, laid out by their ExportToTextFile attributes.
        /// </summary>
        public byte[] ObtenerArchivoParaPagoMisCuentas()
        {
            // The company code comes from the setting PAGOMISCUENTAS_EMPRESA, falling back to the
            // shown default. A non-numeric setting makes Convert.ToInt32 throw.
            var empresa = Convert.ToInt32(ValoresDeContexto.ObtenerValorDeConfiguracion("PAGOMISCUENTAS_EMPRESA", "5866"));
            var fecha = Misc.DateNow().ToString("yyyyMMdd");
            // Takes every non-deleted invoice with a balance, grouped by client. A missing due
            // date repeats the one before it, down to the invoice date, so with only the first due
            // date set, all three dates equal it. The same balance is owed at each date.
            var detalles = Consultar<VIEW_Facturas_DTO>("SELECT * FROM VIEW_Facturas WHERE eliminada = 0 AND saldoPendiente > 0 ORDER BY cliente_id, id", null)
                .Select(f => new FacturasDetalle
                {
                    nroReferencia = f.cliente_id.ToString(), idFactura = f.id,
                    fechaPrimerVencimiento = (f.fechaVencimiento1 ?? f.fechaFactura).ToString("yyyyMMdd"), importePrimerVencimiento = Misc.RemoveDecimal(f.saldoPendiente),
                    fechaSegundoVencimiento = (f.fechaVencimiento2 ?? f.fechaVencimiento1 ?? f.fechaFactura).ToString("yyyyMMdd"), importeSegundoVencimiento = Misc.RemoveDecimal(f.saldoPendiente),
                    fechaTercerVencimiento = (f.fechaVencimiento3 ?? f.fechaVencimiento2 ?? f.fechaVencimiento1 ?? f.fechaFactura).ToString("yyyyMMdd"),
                    importeTercerVencimiento = Misc.RemoveDecimal(f.saldoPendiente)
                }).ToList();
            var header = new FacturasHeader { codigoEmpresa = empresa, fechaArchivo = fecha };
            // The total adds the first-due-date amounts back from their string form, so it matches
            // the detail lines as written.
            var trailer = new FacturasTrailer { codigoEmpresa = empresa, fechaArchivo = fecha, cantRegistros = detalles.Count,
                                                totalImporte = Misc.RemoveDecimal(detalles.Sum(d => Misc.GetDecimalFromString(d.importePrimerVencimiento))) };
            // One header, the details and one trailer, each laid out as fixed columns.
            return FileFunctions.GetColumnFixedFile(new List<FacturasHeader> { header }, detalles, new List<FacturasTrailer> { trailer });
        }

        private static DateTime Fecha(string aaaammdd)
        {
            // Surrounding spaces are trimmed. Anything other than a valid yyyyMMdd value throws a
            // FormatException, and null throws when trimmed.
            return DateTime.ParseExact(aaaammdd.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        private static List<T> Consultar<T>(string sql, object parametros)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The list is filled before the connection is disposed.
                return conexion.Query<T>(sql, parametros).ToList();
            }
        }
    }
}
