/*
 * Handles vouchers printed on paper: numbering their fiscal voucher rows, managing the ranges of
 * pre-printed numbers given to delivery routes, listing both, and joining invoice PDFs into one
 * file. Numbering reuses Repository_ComprobantesFiscales for the centre counters and for rewriting
 * invoice PDFs, and the PDFs are rewritten only after the numbering transaction commits. Ranges
 * live in RangosDeComprobantesFisicos and the numbers used from them in
 * SecuenciaDeComprobantesFisicos, which decides both whether a range can be deleted and which
 * numbers a route still has free.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_ComprobantesFisicos : IRepository_ComprobantesFisicos
    {
        /// <summary>
        /// Numbers paper vouchers (id, number, date): a number is used once per centre and voucher type, the centre's counter
        /// follows it, and the invoice's PDF is written again with its number.
        /// </summary>
        public void AsignarNumeracionAComprobantes(List<Tuple<long, long, DateTime>> comprobantes)
        {
            // Invoice ids gathered here get their PDFs rewritten after the commit, so no PDF shows
            // a number that was rolled back.
            var facturas = new List<long>();
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Each tuple is (fiscal voucher id, number, date); a null list numbers nothing and
                // commits an empty transaction.
                foreach (var comprobante in comprobantes ?? new List<Tuple<long, long, DateTime>>())
                {
                    // Only paper vouchers qualify. An unknown id throws, and leaving the using
                    // block without Commit undoes the tuples already applied.
                    var fiscal = conexion.QueryFirstOrDefault<View_ComprobantesFiscales_DTO>("SELECT * FROM VIEW_ComprobantesFiscales WHERE id = @Item1 AND esPapel = 1", comprobante, transaccion);
                    if (fiscal == null)
                        throw new Exception("No existe el comprobante en papel " + comprobante.Item1);
                    // This runs inside the transaction, so a number given to an earlier tuple of
                    // the same batch already counts: two tuples with one number for the same
                    // centre and type make the second fail. The voucher itself and deleted
                    // vouchers are ignored, so renumbering a voucher with its own number passes.
                    if (comprobante.Item2 <= 0 || conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM ComprobantesFiscales WHERE centroDeFacturacion_id = @centroDeFacturacion_id " +
                        "AND tipoComprobanteAfip_ids = @tipoComprobanteAfip_ids AND numeroDeComprobanteAfip = @numero AND id <> @id AND eliminado = 0",
                        new { fiscal.centroDeFacturacion_id, fiscal.tipoComprobanteAfip_ids, numero = comprobante.Item2, fiscal.id }, transaccion) > 0)
                        throw new Exception("El número " + comprobante.Item2 + " no es válido o ya fue asignado");
                    // A centre with no point of sale gives 0, printed as 0000.
                    var puntoDeVenta = conexion.ExecuteScalar<int>("SELECT IFNULL(CAST(puntoDeVenta AS INTEGER), 0) FROM CentrosDeFacturacion WHERE id = @centroDeFacturacion_id", fiscal, transaccion);
                    // Both statements run in one command. The invoice text is zero-padded, e.g.
                    // point of sale 2 and number 150 give 0002-00000150; invoices are matched
                    // through their link to this voucher, so an adjustment's voucher updates no
                    // invoice.
                    conexion.Execute("UPDATE ComprobantesFiscales SET numeroDeComprobanteAfip = @Item2, fechaFactura = @Item3, puntoDeVenta = @puntoDeVenta WHERE id = @Item1; " +
                        "UPDATE Facturas SET nroFactura = @nro WHERE facturaElectronica_id = @Item1",
                        new { comprobante.Item1, comprobante.Item2, comprobante.Item3, puntoDeVenta, nro = puntoDeVenta.ToString("0000") + "-" + comprobante.Item2.ToString("00000000") }, transaccion);
                    // The counter only rises, so numbering an older form does not move it back; a
                    // voucher without a centre throws on Value.
                    Repository_ComprobantesFiscales.ActualizarUltimoNumero(conexion, fiscal.centroDeFacturacion_id.Value, fiscal.tipoComprobanteAfip_ids, comprobante.Item2);
                    if (fiscal.factura_id.HasValue)
                        facturas.Add(fiscal.factura_id.Value);
                }
                // Numbers and counters become visible together only here.
                transaccion.Commit();
            }
            // Each PDF is written on its own connection after the commit, so a failure here leaves
            // the numbering saved.
            foreach (var factura_id in facturas)
                new Repository_ComprobantesFiscales().GenerarPdfDeFactura(factura_id, null);
        }

        public void AsignarNumeracionInicialDeComprobantes(int centroDeFacturacionId)
        {
            // SQLite counts rows matched, not rows changed, so a centre whose counters were all
            // set still gives 1; only an unknown id gives 0.
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // A centre's numbering starts at 0 for each voucher type that has none yet; numbers already kept stay.
                if (conexion.Execute(
                    "UPDATE CentrosDeFacturacion SET ultimoFacturaA = IFNULL(ultimoFacturaA, 0), ultimoFacturaB = IFNULL(ultimoFacturaB, 0), " +
                    "ultimoFacturaC = IFNULL(ultimoFacturaC, 0), ultimaNotaDeCreditoA = IFNULL(ultimaNotaDeCreditoA, 0), " +
                    "ultimaNotaDeCreditoB = IFNULL(ultimaNotaDeCreditoB, 0), ultimaNotaDeCreditoC = IFNULL(ultimaNotaDeCreditoC, 0), " +
                    "ultimaNotaDeDebitoA = IFNULL(ultimaNotaDeDebitoA, 0), ultimaNotaDeDebitoB = IFNULL(ultimaNotaDeDebitoB, 0), " +
                    "ultimaNotaDeDebitoC = IFNULL(ultimaNotaDeDebitoC, 0) WHERE id = @centroDeFacturacionId",
                    new { centroDeFacturacionId }) == 0)
                    throw new Exception("No existe el centro de facturación " + centroDeFacturacionId);
            }
        }

        public RangoDeComprobanteFisico_DTO CrearRangoDeComprobante(RangoDeComprobanteFisico_DTO rango)
        {
            // A type of 0 counts as missing.
            if (rango.tipoDeComprobanteFisico_ids == 0)
                throw new Exception("El tipo de comprobante es obligatorio");
            // For example 1–100 passes while 0–10 and 50–40 are rejected; equal ends make a
            // one-number range.
            if (rango.desde <= 0 || rango.hasta < rango.desde)
                throw new Exception("El rango debe ir de un número mayor a cero a otro no menor");
            // Two ranges overlap when each starts no later than the other ends: an existing 1–100
            // rejects a new 100–150 but not 101–150. Inactive ranges count too, and a null prefix
            // equals nothing in SQL, so it finds no overlap.
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // A paper number is printed once: no two ranges of the same type and prefix share a number.
                var superpuesto = conexion.ExecuteScalar<long?>(
                    "SELECT id FROM RangosDeComprobantesFisicos WHERE tipoDeComprobanteFisico_ids = @tipoDeComprobanteFisico_ids AND prefijo = @prefijo " +
                    "AND desde <= @hasta AND hasta >= @desde LIMIT 1", rango);
                if (superpuesto.HasValue)
                    throw new Exception("El rango se superpone con el rango " + superpuesto.Value);
                // The DTO is stored as given, dates, route and active flag included, and returned
                // with its new id.
                rango.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO RangosDeComprobantesFisicos (tipoDeComprobanteFisico_ids, prefijo, desde, hasta, fechaDeAlta, reparto_id, fechaDeAsignacion, usuarioAsigna_id, activo) " +
                    "VALUES (@tipoDeComprobanteFisico_ids, @prefijo, @desde, @hasta, @fechaDeAlta, @reparto_id, @fechaDeAsignacion, @usuarioAsigna_id, @activo); SELECT last_insert_rowid();",
                    rango);
            }
            return rango;
        }

        public void EliminarRangoDeComprobante(long rangoId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // NOT EXISTS keeps any range with a used number. Zero rows covers both that case
                // and an unknown id, hence the single message.
                if (conexion.Execute(
                    "DELETE FROM RangosDeComprobantesFisicos WHERE id = @rangoId AND NOT EXISTS (SELECT 1 FROM SecuenciaDeComprobantesFisicos WHERE rango_id = @rangoId)",
                    new { rangoId }) == 0)
                    throw new Exception("No existe el rango " + rangoId + " o ya tiene números utilizados");
            }
        }

        public void InactivarRangoDeComprobantes(long rangoId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // An already inactive range also affects no row and throws.
                if (conexion.Execute("UPDATE RangosDeComprobantesFisicos SET activo = 0 WHERE id = @rangoId AND activo = 1", new { rangoId }) == 0)
                    throw new Exception("No existe el rango activo " + rangoId);
            }
        }

        public List<View_ComprobantesFiscales_DTO> ObtenerComprobantesFiscales(DateTime fechaDesde, DateTime fechaHasta, int? centroDeFacturacionId, int? tipoComprobanteId, bool soloPendientes)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Only undeleted paper vouchers are listed, and BETWEEN includes both dates. The
                // centre and type filters are added only for values above zero, so null or 0 means
                // all, and pending means not yet numbered.
                return conexion.Query<View_ComprobantesFiscales_DTO>("SELECT * FROM VIEW_ComprobantesFiscales WHERE esPapel = 1 AND eliminado = 0 AND fechaFactura BETWEEN @fechaDesde " +
                    "AND @fechaHasta" + (centroDeFacturacionId > 0 ? " AND centroDeFacturacion_id = @centroDeFacturacionId" : "") +
                    (tipoComprobanteId > 0 ? " AND tipoComprobanteAfip_ids = @tipoComprobanteId" : "") + (soloPendientes ? " AND numeroDeComprobanteAfip IS NULL" : "") +
                    " ORDER BY fechaFactura, id", new { fechaDesde, fechaHasta, centroDeFacturacionId, tipoComprobanteId }).ToList();
            }
        }

        /// <summary>
        /// One PDF of the paper invoices of the centre and type numbered from desde to hasta, in number order.
        /// </summary>
        public byte[] ObtenerPdfsPorIntervalo(long desde, long hasta, int centroDeFacturacionId, int tipoComprobanteId)
        {
            List<View_ComprobantesFiscales_DTO> comprobantes;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The JOIN on Facturas keeps only vouchers of invoices, so adjustments in the
                // interval are left out; both ends of the interval are included.
                comprobantes = conexion.Query<View_ComprobantesFiscales_DTO>("SELECT f.id, f.factura_id, fa.pathFactura AS archivoPdf FROM ComprobantesFiscales f JOIN Facturas fa ON " +
                    "fa.id = f.factura_id WHERE f.esPapel = 1 AND f.eliminado = 0 AND f.centroDeFacturacion_id = @centroDeFacturacionId AND f.tipoComprobanteAfip_ids = @tipoComprobanteId " +
                    "AND f.numeroDeComprobanteAfip BETWEEN @desde AND @hasta ORDER BY f.numeroDeComprobanteAfip", new { desde, hasta, centroDeFacturacionId, tipoComprobanteId }).ToList();
            }
            // An interval with no numbered invoice is an error, not an empty PDF.
            if (comprobantes.Count == 0)
                throw new Exception("No hay comprobantes numerados en el intervalo");
            using (var salida = new System.IO.MemoryStream())
            {
                // PdfCopy takes each imported page at its own size, so the Document's default page
                // size does not shape the output.
                var documento = new iTextSharp.text.Document();
                var copia = new iTextSharp.text.pdf.PdfCopy(documento, salida);
                documento.Open();
                foreach (var comprobante in comprobantes)
                {
                    // A missing PDF is written first, and its path is rebuilt with the
                    // Factura_{id}.pdf name GenerarPdfDeFactura uses rather than read back.
                    // factura_id always has a value here because the JOIN requires it.
                    if (string.IsNullOrEmpty(comprobante.archivoPdf) || !System.IO.File.Exists(comprobante.archivoPdf))
                    {
                        new Repository_ComprobantesFiscales().GenerarPdfDeFactura(comprobante.factura_id.Value, null);
                        comprobante.archivoPdf = System.IO.Path.Combine(DocumentosPdf.Carpeta("Facturas"), "Factura_" + comprobante.factura_id + ".pdf");
                    }
                    // Pages follow the vouchers' number order, and each reader is closed before
                    // the next file is opened.
                    var lector = new iTextSharp.text.pdf.PdfReader(comprobante.archivoPdf);
                    for (var pagina = 1; pagina <= lector.NumberOfPages; pagina++)
                        copia.AddPage(copia.GetImportedPage(lector, pagina));
                    lector.Close();
                }
                documento.Close();
                // ToArray still works after documento.Close has closed the MemoryStream.
                return salida.ToArray();
            }
        }

        public List<VIEW_RangosDeComprobantesFisicos_DTO> ObtenerRangos(DateTime fechaDesde, DateTime fechaHasta, int? repartoId, long? prefijo, long? nroComprobante, bool activo)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Null filters drop out through the IS NULL tests, and nroComprobante finds the
                // ranges that contain that number. The activo filter always applies, so active and
                // inactive ranges come from separate calls.
                return conexion.Query<VIEW_RangosDeComprobantesFisicos_DTO>(
                    "SELECT * FROM VIEW_RangosDeComprobantesFisicos WHERE fechaDeAlta BETWEEN @fechaDesde AND @fechaHasta AND activo = @activo " +
                    "AND (@repartoId IS NULL OR reparto_id = @repartoId) AND (@prefijo IS NULL OR prefijo = @prefijo) " +
                    "AND (@nroComprobante IS NULL OR @nroComprobante BETWEEN desde AND hasta)",
                    new { fechaDesde, fechaHasta, repartoId, prefijo, nroComprobante, activo }).ToList();
            }
        }

        public List<SecuenciaCompFisicoValido> ObtenerSecuenciaValidaParaReparto(int repartoId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The free numbers of each active range of the route, lowest first: the first is the next to use.
                var rangos = conexion.Query<VIEW_RangosDeComprobantesFisicos_DTO>(
                    "SELECT * FROM VIEW_RangosDeComprobantesFisicos WHERE reparto_id = @repartoId AND activo = 1 ORDER BY tipoDeComprobanteFisico_ids, prefijo, desde",
                    new { repartoId }).ToList();
                // ToList runs the per-range queries while the connection is still open; deferred
                // enumeration after the using block would reach a disposed connection.
                return rangos.Select(r =>
                {
                    // One query per range reads the numbers already used from it.
                    var usados = new HashSet<long>(conexion.Query<long>("SELECT numero FROM SecuenciaDeComprobantesFisicos WHERE rango_id = @id", new { r.id }));
                    // A range of 101–105 with 101 and 103 used gives 102, 104 and 105. A fully
                    // used range still appears, with an empty list.
                    return new SecuenciaCompFisicoValido
                    {
                        idRango = r.id,
                        tipoDeComprobante = r.tipoComprobanteFisico,
                        idTipoComprobante = r.tipoDeComprobanteFisico_ids,
                        prefijo = r.prefijo,
                        numeros = Enumerable.Range(0, (int)(r.hasta - r.desde + 1)).Select(i => r.desde + i).Where(n => !usados.Contains(n)).ToList()
                    };
                }).ToList();
            }
        }
    }
}
