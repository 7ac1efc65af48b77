/*
 * Obtains AFIP authorization (a CAE) for invoices and their credit or debit adjustments, keeps
 * each answer in a ComprobantesFiscales row linked back to the invoice or adjustment, writes their
 * PDFs with iTextSharp and bundles them per centre and month. The GenerarFacturaElectronica
 * methods choose the AFIP voucher type and hand over to Autorizar, which asks AFIP for the next
 * number, records the result and, on success, advances the centre's counter through
 * ActualizarUltimoNumero. The GenerarPdf methods gather rows for Escribir, then store the written
 * path on the invoice or adjustment, where the duplicate export reads it back. ProcesarFactura
 * runs authorization before PDF writing, so the PDF can carry the CAE and number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.Afip;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    /// <summary>
    /// The fiscal vouchers of invoices and billing adjustments: their authorization by AFIP (electronic centres) and their PDFs,
    /// written under the site's Archivos/Facturas.
    /// </summary>
    public class Repository_ComprobantesFiscales : IRepository_ComprobantesFiscales
    {
        /// <summary>
        /// Deletes the adjustment's PDF from disk and clears pathArchivo, so a later
        /// GenerarPdfDeAjuste writes it afresh.
        /// </summary>
        public void EliminarArchivoPdfDeAjusteDeFacturacion(long ajusteId, CurrentSession_DTO session)
        {
            EliminarArchivo("AjustesFacturacion", "pathArchivo", ajusteId);
        }

        /// <summary>
        /// Same as above for an invoice's pathFactura.
        /// </summary>
        public void EliminarArchivoPdfDeFactura(long facturaId, CurrentSession_DTO session)
        {
            EliminarArchivo("Facturas", "pathFactura", facturaId);
        }

        public bool GenerarFacturaElectronicaDeAjuste(long ajusteId, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var ajuste = conexion.QueryFirstOrDefault<VIEW_AjustesFacturacion_DTO>("SELECT * FROM VIEW_AjustesFacturacion WHERE id = @ajusteId", new { ajusteId });
                if (ajuste == null)
                    throw new Exception("No existe el ajuste de facturación " + ajusteId);
                // An adjustment that already has a CAE counts as authorized without contacting
                // AFIP again, so repeated calls take no new number.
                if (!string.IsNullOrEmpty(ajuste.caeComprobanteAjuste))
                    return true;
                // The ajuste's factura_id property fills @factura_id; QueryFirst throws if the
                // linked invoice row is missing.
                var factura = conexion.QueryFirst("SELECT tipoFactura_ids, centroFacturacion_id FROM Facturas WHERE id = @factura_id", ajuste);
                var esA = (int)factura.tipoFactura_ids == (int)TiposDeFacturas.FacturaA;
                // The note's letter follows the invoice: a FacturaA gives an A note, any other
                // invoice type a B note. NotaDeCredito picks a credit note, and any other
                // adjustment type a debit note.
                var tipo = ajuste.tipoAjuste_ids == (int)TiposDeAjusteFacturacion.NotaDeCredito ? (esA ? AfipTiposDeComprobantes.NOTAS_DE_CREDITO_A : AfipTiposDeComprobantes.NOTAS_DE_CREDITO_B)
                                                      : (esA ? AfipTiposDeComprobantes.NOTAS_DE_DEBITO_A : AfipTiposDeComprobantes.NOTAS_DE_DEBITO_B);
                // Adjustments pass no exempt amount and only an adjustment id, so Autorizar links
                // the voucher to the adjustment and leaves the invoice untouched.
                return Autorizar(conexion, (int?)factura.centroFacturacion_id, tipo, ajuste.cliente_id, ajuste.fechaCreacion, ajuste.totalAjuste, ajuste.totalNeto, 0, null, ajusteId);
            }
        }

        public bool GenerarFacturaElectronicaDeFactura(long facturaId, bool guardarCambios, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The LEFT JOIN keeps invoices with no voucher yet, whose null caeAfip lets
                // authorization go ahead; a voucher left by a rejected attempt also has no CAE.
                var factura = conexion.QueryFirstOrDefault("SELECT f.*, cf.caeAfip FROM Facturas f LEFT JOIN ComprobantesFiscales cf ON cf.id = f.facturaElectronica_id WHERE f.id = @facturaId",
                    new { facturaId });
                if (factura == null)
                    throw new Exception("No existe la factura " + facturaId);
                // An invoice is authorized once: asking again answers what AFIP gave it
                if (!string.IsNullOrEmpty((string)factura.caeAfip))
                    return true;
                // As for notes, only FacturaA maps to an A invoice, and every other type maps to
                // B.
                var tipo = (int)factura.tipoFactura_ids == (int)TiposDeFacturas.FacturaA ? AfipTiposDeComprobantes.FACTURAS_A : AfipTiposDeComprobantes.FACTURAS_B;
                // The row is dynamic, hence the casts and Convert calls; Convert.ToDecimal turns a
                // null montoExcento into 0, and a null centroFacturacion_id reaches Autorizar as
                // null and makes it throw.
                return Autorizar(conexion, (int?)factura.centroFacturacion_id, tipo, (int)factura.cliente_id, Convert.ToDateTime(factura.fechaFactura),
                    Convert.ToDecimal(factura.montoFacturaTotal), Convert.ToDecimal(factura.montoTotalNeto), Convert.ToDecimal(factura.montoExcento), facturaId, null);
            }
        }

        public void GenerarPdfDeAjuste(long ajusteId, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var ajuste = conexion.QueryFirstOrDefault<VIEW_AjustesFacturacion_DTO>("SELECT * FROM VIEW_AjustesFacturacion WHERE id = @ajusteId", new { ajusteId });
                if (ajuste == null)
                    throw new Exception("No existe el ajuste de facturación " + ajusteId);
                // Each item becomes the five cells of a PDF row. The subtotal is recomputed and
                // rounded to cents with Math.Round's default half-to-even rule, e.g. 3 × 10.555 =
                // 31.665 gives 31.66.
                var items = conexion.Query<ItemsAjusteFacturacion_DTO>("SELECT * FROM ItemsAjusteFacturacion WHERE ajusteFacturacion_id = @ajusteId ORDER BY id", new { ajusteId })
                    .Select(i => new[] { i.codigoInterno, i.descriptionItem, i.cantidad.ToString(), DocumentosPdf.Importe(i.precioUnitario), DocumentosPdf.Importe(Math.Round(i.precioUnitario * i.cantidad, 2)) });
                // The adjustment's facturaElectronica_id selects its voucher. With none,
                // comprobante is null, the title falls back to the adjustment type, and Numero
                // gives no number.
                var comprobante = conexion.QueryFirstOrDefault<View_ComprobantesFiscales_DTO>("SELECT * FROM VIEW_ComprobantesFiscales WHERE id = @facturaElectronica_id", ajuste);
                // The centre whose logo and header go on the PDF is the adjusted invoice's.
                var centro_id = conexion.ExecuteScalar<int?>("SELECT centroFacturacion_id FROM Facturas WHERE id = @factura_id", ajuste);
                // The name depends only on the id, so each run replaces the adjustment's previous
                // PDF.
                var ruta = Path.Combine(DocumentosPdf.Carpeta("Facturas"), "Ajuste_" + ajusteId + ".pdf");
                // Adjustments pass no barcode, so their PDFs never print a payment code.
                Escribir(conexion, ruta, centro_id, ajuste.cliente_id, (comprobante?.tipoComprobanteAfip ?? ajuste.tipoAjuste) + " " + Numero(comprobante),
                    new[] { "Fecha: " + ajuste.fechaCreacion.ToString("dd/MM/yyyy"), "Factura asociada: " + ajuste.nroFactura, "Concepto: " + ajuste.textoEnMovimiento },
                    items, ajuste.totalNeto, ajuste.totalIva, ajuste.totalAjuste, comprobante, null);
                // The path is stored only after Escribir finishes, so a failure while writing
                // leaves the previous path on the row.
                conexion.Execute("UPDATE AjustesFacturacion SET pathArchivo = @ruta WHERE id = @ajusteId", new { ruta, ajusteId });
            }
        }

        public void GenerarPdfDeFactura(long facturaId, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var factura = conexion.QueryFirstOrDefault<VIEW_Facturas_DTO>("SELECT * FROM VIEW_Facturas WHERE id = @facturaId", new { facturaId });
                if (factura == null)
                    throw new Exception("No existe la factura " + facturaId);
                // Here the subtotal comes from the view, and a null one prints as the amount 0.
                var items = conexion.Query<VIEW_ItemsFacturas_DTO>("SELECT * FROM VIEW_ItemsFacturas WHERE factura_id = @facturaId ORDER BY id", new { facturaId })
                    .Select(i => new[] { i.codigoInterno, i.descriptionItem, i.cantidad.ToString(), DocumentosPdf.Importe(i.precioUnitario), DocumentosPdf.Importe(i.subtotal ?? 0) });
                // With no voucher linked, comprobante is null and the PDF has no CAE line.
                var comprobante = conexion.QueryFirstOrDefault<View_ComprobantesFiscales_DTO>("SELECT * FROM VIEW_ComprobantesFiscales WHERE id = @facturaElectronica_id", factura);
                var centro_id = conexion.ExecuteScalar<int?>("SELECT centroFacturacion_id FROM Facturas WHERE id = @facturaId", new { facturaId });
                var ruta = Path.Combine(DocumentosPdf.Carpeta("Facturas"), "Factura_" + facturaId + ".pdf");
                // The invoice's own nroFactura wins, with Numero(comprobante) only as fallback. A
                // missing fechaVencimiento1 leaves the Vencimiento line without a date, and
                // codigoAfip becomes the barcode, printed only when set.
                Escribir(conexion, ruta, centro_id, factura.cliente_id, factura.tipoFactura + " " + (factura.nroFactura ?? Numero(comprobante)),
                    new[] { "Fecha: " + factura.fechaFactura.ToString("dd/MM/yyyy"), "Vencimiento: " + factura.fechaVencimiento1?.ToString("dd/MM/yyyy") },
                    items, factura.montoTotalNeto, factura.montoFacturaIVA ?? 0, factura.montoFacturaTotal, comprobante, factura.codigoAfip);
                // ObtenerPdfsPorIntervalo in the paper-voucher repository rebuilds this same
                // Factura_{id}.pdf name after regenerating, so the two must stay in step.
                conexion.Execute("UPDATE Facturas SET pathFactura = @ruta WHERE id = @facturaId", new { ruta, facturaId });
            }
        }

        /// <summary>
        /// The fiscal vouchers of a centre in a month as a zip: the VAT book's rows as CSV (comprobantes_yyyyMM.csv).
        /// </summary>
        public byte[] ObtenerArchivosDeComprobantesFiscales(string periodo, int centroDeFacturacionId, CurrentSession_DTO session)
        {
            // Repository_Reportes turns the period text into a date, used both to read the
            // centre's book and to name the CSV entry.
            var desde = Repository_Reportes.Periodo(periodo);
            var comprobantes = Repository_Reportes.LibroDelCentro(desde, centroDeFacturacionId);
            // A month with no vouchers is an error, not an empty zip.
            if (comprobantes.Count == 0)
                throw new Exception("No hay comprobantes del centro " + centroDeFacturacionId + " en el período " + periodo);
            // The zip holds a single entry, keyed by its name in the SortedList that CompressFiles
            // takes.
            return DalveDor.Common.Utilities.FileFunctions.CompressFiles(new SortedList<string, byte[]> { { "comprobantes_" + desde.ToString("yyyyMM") + ".csv", comprobantes.SerializeAsCsv() } });
        }

        /// <summary>
        /// A zip under Archivos/Temp of the duplicate PDFs of the vouchers of a centre in a month (an invoice's or adjustment's PDF,
        /// written first when it has none); its file name is answered.
        /// </summary>
        public string ObtenerDuplicadoDeComprobantes(string periodo, int centroDeFacturacionId, CurrentSession_DTO session)
        {
            var desde = Repository_Reportes.Periodo(periodo);
            var archivos = new Dictionary<string, string>();
            foreach (var comprobante in Repository_Reportes.LibroDelCentro(desde, centroDeFacturacionId))
            {
                var esFactura = comprobante.entidad == "Factura";
                var ruta = comprobante.pathOriginal;
                // A path recorded for a PDF that has since vanished from disk is treated like one
                // never written.
                if (string.IsNullOrEmpty(ruta) || !File.Exists(ruta))
                {
                    // Each Generar call opens its own connection and stores the new path. The
                    // fresh connection below reads that stored path back instead of rebuilding the
                    // name here.
                    if (esFactura) GenerarPdfDeFactura(comprobante.idEntidad, session); else GenerarPdfDeAjuste(comprobante.idEntidad, session);
                    using (var conexion = BaseDeDatos.AbrirConexion())
                        ruta = conexion.ExecuteScalar<string>(esFactura ? "SELECT pathFactura FROM Facturas WHERE id = @idEntidad" : "SELECT pathArchivo FROM AjustesFacturacion WHERE id = @idEntidad", comprobante);
                }
                // Entry names look like Duplicado_1_0003-00000042.pdf for code 1, point of sale 3
                // and number 42. A missing point of sale or number prints as zeros, and
                // Dictionary.Add throws when two vouchers give the same name.
                archivos.Add("Duplicado_" + comprobante.comprobanteAFIPCodigo + "_" + (comprobante.puntoDeVenta ?? 0).ToString("0000") + "-" + (comprobante.numeroComprobante ?? 0).ToString("00000000") + ".pdf", ruta);
            }
            // Reached only when the book returned no vouchers.
            if (archivos.Count == 0)
                throw new Exception("No hay comprobantes del centro " + centroDeFacturacionId + " en el período " + periodo);
            // Eight hex characters of a new Guid keep repeated requests for the same centre and
            // month apart. Only the name is returned, and the zip stays in the Temp folder.
            var nombre = "Duplicados_" + centroDeFacturacionId + "_" + desde.ToString("yyyyMM") + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".zip";
            DalveDor.Common.Utilities.FileFunctions.CreateZipFile(archivos, Path.Combine(DocumentosPdf.Carpeta("Temp"), nombre));
            return nombre;
        }

        public void ProcesarFactura(long facturaId, CurrentSession_DTO session, bool regenerar)
        {
            // Regenerating asks AFIP for what it has not authorized yet and writes the PDF again; converting a monthly
            // settlement (an invoice not sent to AFIP) makes it an electronic invoice first
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // ExecuteScalar gives null only when no row matched, so null means the invoice
                // does not exist.
                var facturarAfip = conexion.ExecuteScalar<bool?>("SELECT facturarAfip FROM Facturas WHERE id = @facturaId", new { facturaId });
                if (facturarAfip == null)
                    throw new Exception("No existe la factura " + facturaId);
                // Without regenerar the call converts a settlement, so an invoice already flagged
                // for AFIP is refused.
                if (!regenerar && facturarAfip.Value)
                    throw new Exception("La factura " + facturaId + " ya es una factura electrónica");
                // The flag is set on its own connection before AFIP is asked, so it stays set if
                // AFIP rejects the invoice below; a retry must then pass regenerar.
                if (!regenerar)
                    conexion.Execute("UPDATE Facturas SET facturarAfip = 1 WHERE id = @facturaId", new { facturaId });
            }
            // Authorization comes first so the PDF can print the CAE and the numbered nroFactura.
            // On a rejection no PDF is written.
            if (!GenerarFacturaElectronicaDeFactura(facturaId, true, session))
                throw new Exception("AFIP rechazó la factura " + facturaId);
            GenerarPdfDeFactura(facturaId, session);
        }

        // Asks AFIP for the next number of the centre's point of sale and keeps its answer in the voucher of the invoice or adjustment
        private static bool Autorizar(System.Data.IDbConnection conexion, int? centro_id, AfipTiposDeComprobantes tipo, int cliente_id, DateTime fecha, decimal total,
            decimal neto, decimal exento, long? factura_id, long? ajuste_id)
        {
            // A null centre, or one whose tipoFacturacion_ids is not AFIP_Electronico, stops here
            // before AFIP is contacted.
            if (centro_id == null || conexion.ExecuteScalar<int>("SELECT tipoFacturacion_ids FROM CentrosDeFacturacion WHERE id = @centro_id", new { centro_id }) != (int)TiposDeCentrosDeFacturacion.AFIP_Electronico)
                throw new Exception("El centro de facturación no emite comprobantes electrónicos");
            var afip = new RepositoryAfipComprobantesElectronicos();
            // The next number is AFIP's last authorized one plus one (41 gives 42), taken from
            // AFIP rather than from the centre's local counter.
            var numero = afip.ObtenerUltimoComprobanteAutorizado(centro_id.Value, tipo) + 1;
            // QueryFirst throws if the client is missing from VIEW_Clientes.
            var cliente = conexion.QueryFirst("SELECT cuit, dniPersona FROM VIEW_Clientes WHERE cliente_id = @cliente_id", new { cliente_id });
            // Only digits are kept, so hyphens or dots are dropped, and a null value becomes
            // empty.
            var cuit = new string(((string)cliente.cuit ?? "").Where(char.IsDigit).ToArray());
            var dni = new string(((string)cliente.dniPersona ?? "").Where(char.IsDigit).ToArray());
            // The document is the CUIT when it has digits, else the DNI, else NADA with number 0,
            // and long.Parse throws if the digits overflow a long. The taxed base is neto minus
            // exento and the VAT is total minus neto: total 121, neto 100 and exento 0 give
            // ImpNeto 100 and ImpIVA 21.
            var respuesta = afip.SolicitarComprobante(centro_id.Value, new AfipComprobante
            {
                CantReg = 1, TipoDeComprobante = tipo, Concepto = AfipTiposDeConceptosVenta.Productos, CbteDesde = numero, CbteHasta = numero, FechaCommprobante = fecha,
                TipoDocumento = cuit.Length > 0 ? AfipTiposDeDocumentos.CUIT : dni.Length > 0 ? AfipTiposDeDocumentos.DNI : AfipTiposDeDocumentos.NADA,
                NumeroDocumento = cuit.Length > 0 ? long.Parse(cuit) : dni.Length > 0 ? long.Parse(dni) : 0,
                ImporteTotal = (double)total, ImpNeto = (double)(neto - exento), ImpOpEx = (double)exento, ImpIVA = (double)(total - neto)
            });
            // A rejection keeps resultado 0, the observations and whatever CAE AFIP sent, but no
            // number and no expiry. On approval, AFIP's expiry must be eight-digit yyyyMMdd text,
            // or ParseExact throws.
            var datos = new
            {
                factura_id, ajuste_id, centro_id, cliente_id, fecha, tipo = (int)tipo, total, neto, iva = total - neto, resultado = respuesta.Exitoso ? 1 : 0,
                mensaje = respuesta.Exitoso ? "Aprobado" : "Rechazado", observaciones = string.Join("; ", respuesta.Obseraciones ?? new List<string>()),
                cae = respuesta.CAE, numero = respuesta.Exitoso ? numero : (long?)null,
                vencimiento = respuesta.Exitoso ? DateTime.ParseExact(respuesta.FechaVencimientoCAE, "yyyyMMdd", null) : (DateTime?)null,
                puntoDeVenta = conexion.ExecuteScalar<int>("SELECT CAST(puntoDeVenta AS INTEGER) FROM CentrosDeFacturacion WHERE id = @centro_id", new { centro_id })
            };
            // One of factura_id and ajuste_id is null, and comparing with NULL never matches in
            // SQL, so only the given one selects. A row left by an earlier rejected attempt is
            // reused instead of adding another.
            var comprobante_id = conexion.ExecuteScalar<long?>("SELECT id FROM ComprobantesFiscales WHERE eliminado = 0 AND (factura_id = @factura_id OR ajusteFacturacion_id = @ajuste_id)", datos);
            // A new row gets only its identifying columns here; the UPDATE below fills the rest
            // for new and reused rows alike.
            if (comprobante_id == null)
                comprobante_id = conexion.ExecuteScalar<long>(
                    "INSERT INTO ComprobantesFiscales (factura_id, ajusteFacturacion_id, centroDeFacturacion_id, cliente_id, fechaFactura, tipoComprobanteAfip_ids, puntoDeVenta) " +
                    "VALUES (@factura_id, @ajuste_id, @centro_id, @cliente_id, @fecha, @tipo, @puntoDeVenta); SELECT last_insert_rowid();", datos);
            // Each attempt overwrites the previous result, and the CAE expiry also becomes the
            // voucher's expiry.
            conexion.Execute(
                "UPDATE ComprobantesFiscales SET tipoComprobanteAfip_ids = @tipo, puntoDeVenta = @puntoDeVenta, numeroDeComprobanteAfip = @numero, subTotalFacturaSinIVA = @neto, " +
                "ivaDiscriminadoFactura = @iva, montoTotal = @total, resultado = @resultado, mensaje = @mensaje, observaciones = @observaciones, caeAfip = @cae, " +
                "vencimientoCae = @vencimiento, vencimientoComprobante = @vencimiento WHERE id = @comprobante_id",
                new { datos.tipo, datos.puntoDeVenta, datos.numero, datos.neto, datos.iva, datos.total, datos.resultado, datos.mensaje, datos.observaciones, datos.cae, datos.vencimiento, comprobante_id });
            // The number text is the point of sale and number zero-padded, e.g. 3 and 42 give
            // 0003-00000042. On a rejection @nro is null and IFNULL keeps the previous nroFactura,
            // while the voucher link is set either way.
            if (factura_id.HasValue)
                conexion.Execute("UPDATE Facturas SET facturaElectronica_id = @comprobante_id, nroFactura = IFNULL(@nro, nroFactura) WHERE id = @factura_id",
                    new { comprobante_id, factura_id, nro = respuesta.Exitoso ? datos.puntoDeVenta.ToString("0000") + "-" + numero.ToString("00000000") : null });
            else
                conexion.Execute("UPDATE AjustesFacturacion SET facturaElectronica_id = @comprobante_id WHERE id = @ajuste_id", new { comprobante_id, ajuste_id });
            // Only an approved number moves the centre's counter.
            if (respuesta.Exitoso)
                ActualizarUltimoNumero(conexion, centro_id.Value, (int)tipo, numero);
            return respuesta.Exitoso;
        }

        /// <summary>
        /// The centre's counter of the voucher type (ultimoFactura*, ultimaNotaDe*) follows the last number given.
        /// </summary>
        internal static void ActualizarUltimoNumero(System.Data.IDbConnection conexion, int centro_id, int tipoAfip, long numero)
        {
            // Maps the AFIP type codes to the counter columns of CentrosDeFacturacion; a code not
            // listed leaves every counter as it is.
            var columnas = new Dictionary<int, string> { { 1, "ultimoFacturaA" }, { 6, "ultimoFacturaB" }, { 11, "ultimoFacturaC" }, { 3, "ultimaNotaDeCreditoA" },
                { 8, "ultimaNotaDeCreditoB" }, { 13, "ultimaNotaDeCreditoC" }, { 2, "ultimaNotaDeDebitoA" }, { 7, "ultimaNotaDeDebitoB" }, { 12, "ultimaNotaDeDebitoC" } };
            string columna;
            // The column comes from the fixed map, never from input. MAX keeps the counter from
            // going down: a counter of 50 and a number of 42 keep 50, and a null counter counts as
            // 0.
            if (columnas.TryGetValue(tipoAfip, out columna))
                conexion.Execute("UPDATE CentrosDeFacturacion SET " + columna + " = MAX(IFNULL(" + columna + ", 0), @numero) WHERE id = @centro_id", new { numero, centro_id });
        }

        private static string Numero(View_ComprobantesFiscales_DTO comprobante)
        {
            // With no voucher or no AFIP number the result is empty; otherwise the view's
            // puntoDeVenta and numeroComprobante are joined by a hyphen as the view gives them.
            return comprobante?.numeroDeComprobanteAfip == null ? "" : comprobante.puntoDeVenta + "-" + comprobante.numeroComprobante;
        }

        private static void EliminarArchivo(string tabla, string columna, long id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Table and column are concatenated into the SQL; the only callers are the two
                // deletion methods above, which pass fixed pairs.
                var ruta = conexion.ExecuteScalar<string>("SELECT " + columna + " FROM " + tabla + " WHERE id = @id", new { id });
                // A path whose file is already gone is just cleared below.
                if (!string.IsNullOrEmpty(ruta) && File.Exists(ruta))
                    File.Delete(ruta);
                // The column is cleared even when there was no file, so the row never points at a
                // deleted PDF.
                conexion.Execute("UPDATE " + tabla + " SET " + columna + " = NULL WHERE id = @id", new { id });
            }
        }

        /// <summary>
        /// A voucher's PDF: the centre's logo and data, the client, the items, the totals, the CAE and the payment barcode.
        /// </summary>
        private static void Escribir(System.Data.IDbConnection conexion, string ruta, int? centro_id, int cliente_id, string titulo, IEnumerable<string> lineas,
            IEnumerable<string[]> items, decimal neto, decimal iva, decimal total, View_ComprobantesFiscales_DTO comprobante, string codigoDeBarras)
        {
            // A null or unknown centre gives a PDF without logo or issuer line. A missing client
            // makes QueryFirst throw before the file is created.
            var centro = conexion.QueryFirstOrDefault<VIEW_CentrosDeFacturacion_DTO>("SELECT * FROM VIEW_CentrosDeFacturacion WHERE id = @centro_id", new { centro_id });
            var cliente = conexion.QueryFirst<VIEW_Clientes_DTO>("SELECT * FROM VIEW_Clientes WHERE cliente_id = @cliente_id", new { cliente_id });
            var normal = FontFactory.GetFont(FontFactory.HELVETICA, 10);
            // FileMode.Create replaces any earlier file at the path, and an exception while
            // drawing leaves a partial file there.
            using (var archivo = new FileStream(ruta, FileMode.Create))
            {
                var documento = new Document(PageSize.A4);
                var escritor = PdfWriter.GetInstance(documento, archivo);
                documento.Open();
                // Logos are looked up by file name under the application's
                // Archivos/CentrosDeFacturacion folder. A missing logo file is skipped, and
                // ScaleToFit keeps its proportions within 120 by 60 points.
                var logo = centro?.archivoLogo == null ? null : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Archivos", "CentrosDeFacturacion", centro.archivoLogo);
                if (logo != null && File.Exists(logo))
                {
                    var imagen = Image.GetInstance(logo);
                    imagen.ScaleToFit(120, 60);
                    documento.Add(imagen);
                }
                if (centro != null)
                    documento.Add(new Paragraph(centro.razonSocial + " - CUIT " + centro.cuit + " - " + centro.domicilio + " - " + centro.condicionIva, normal));
                documento.Add(new Paragraph(titulo, FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 14)));
                // The caller's lines come first, then the client. razonSocial, cuit and
                // domicioFiscal fall back to nombreCliente, dniPersona and domicilioCompleto when
                // null.
                foreach (var linea in lineas.Concat(new[] { "Cliente: " + cliente_id + " " + (cliente.razonSocial ?? cliente.nombreCliente) + " - CUIT/DNI " + (cliente.cuit ?? cliente.dniPersona),
                    "Domicilio: " + (cliente.domicioFiscal ?? cliente.domicilioCompleto) }))
                    documento.Add(new Paragraph(linea, normal));
                // The table fills cells left to right across five columns, so every row array must
                // hold five values to stay aligned; the header row goes before the items.
                var grilla = new PdfPTable(5) { WidthPercentage = 100, SpacingBefore = 10 };
                foreach (var fila in new[] { new[] { "Código", "Descripción", "Cantidad", "Precio", "Subtotal" } }.Concat(items))
                    foreach (var celda in fila)
                        grilla.AddCell(new Phrase(celda ?? "", FontFactory.GetFont(FontFactory.HELVETICA, 9)));
                documento.Add(grilla);
                foreach (var linea in new[] { "Neto: " + DocumentosPdf.Importe(neto), "IVA: " + DocumentosPdf.Importe(iva), "Total: " + DocumentosPdf.Importe(total) })
                    documento.Add(new Paragraph(linea, normal));
                // The CAE line appears only once AFIP has authorized the voucher.
                if (!string.IsNullOrEmpty(comprobante?.caeAfip))
                    documento.Add(new Paragraph("CAE: " + comprobante.caeAfip + "  Vencimiento CAE: " + comprobante.vencimientoCae, normal));
                if (!string.IsNullOrEmpty(codigoDeBarras))
                {
                    // Draws an interleaved 2 of 5 barcode of the code as given, without adding a
                    // check digit.
                    var barras = new BarcodeInter25 { Code = codigoDeBarras, GenerateChecksum = false };
                    documento.Add(barras.CreateImageWithBarcode(escritor.DirectContent, null, null));
                    documento.Add(new Paragraph("Código de pago: " + codigoDeBarras, normal));
                }
                // Close finishes the PDF before the using block disposes the stream.
                documento.Close();
            }
        }
    }
}
