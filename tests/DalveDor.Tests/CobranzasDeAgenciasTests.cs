/*
 * Checks the collection-agency cycle end to end. Fixed-width files are built in memory, uploaded
 * as agency 1 (PagoMisCuentas) or 2 (Rapipago), found again by date, imputed to invoices, and
 * deleted when nothing was imputed. The constructor seeds two clients with one debited invoice
 * each, so Saldo and SaldoCliente can read invoice and client balances after imputing. C is the
 * one field formatter both file builders use, and each file's trailer repeats the counts and sums
 * of its detail lines. The last test turns the remaining unpaid balance into the export file for
 * PagoMisCuentas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using Dapper;
using DalveDor.Backend.AgenciasDeCobros;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Implementations;
using Newtonsoft.Json.Linq;
using Xunit;
using static DalveDor.Tests.Sitio;

namespace DalveDor.Tests
{
    /// <summary>
    /// Collection files of PagoMisCuentas and Rapipago, written here from the entities' layouts, paying two invoices
    /// (1000 in full, 200 of 500) of two clients.
    /// </summary>
    public class CobranzasDeAgenciasTests
    {
        private readonly Sitio sitio = new Sitio();
        private readonly string admin;
        private readonly int ana, beto;
        private readonly long facturaAna, facturaBeto;

        public CobranzasDeAgenciasTests()
        {
            admin = sitio.IniciarSesion("admin", "admin");
            // Each agency's folder under Archivos/Cobranza in the base directory is created up
            // front; Directory.CreateDirectory does nothing if the folder already exists.
            foreach (var agencia in new[] { "PagoMisCuentas", "Rapipago" })
                Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Archivos", "Cobranza", agencia));
            // The result of Insertar is kept as the client's id.
            ana = (int)Insertar("INSERT INTO Clientes (nombreCliente, fechaIngreso, tipoCliente_ids) VALUES ('Ana', '2020-01-01', 1)");
            beto = (int)Insertar("INSERT INTO Clientes (nombreCliente, fechaIngreso, tipoCliente_ids) VALUES ('Beto', '2020-01-01', 1)");
            // Ana owes 1000 and Beto 500; the tests pay Ana in full and Beto 200.
            facturaAna = Factura(ana, 1000);
            facturaBeto = Factura(beto, 500);
        }

        // An invoice with 007's payment barcode, debited to the client's billing account
        private static long Factura(int cliente, decimal total)
        {
            // The invoice is due on 20/01/2026, the same date that goes into the barcode and the
            // PagoMisCuentas lines.
            var id = Insertar("INSERT INTO Facturas (cliente_id, fechaFactura, tipoFactura_ids, montoFacturaTotal, fechaVencimiento1) VALUES (@cliente, '2026-01-05', 2, @total, '2026-01-20')",
                new { cliente, total });
            // The barcode is built from the invoice's own id, client, total and due date, so each
            // invoice gets its own.
            var barras = new GeneradorDeCodigoDeBarras().ObtenerCodigoDeBarras("123", cliente, id, total, new DateTime(2026, 1, 20)).codigoDeBarras;
            // The barcode is stored in codigoAfip, where Barras reads it. The debit of the full
            // total is what the client balances count down from: 500 debited and 200 paid leaves
            // 300.
            Insertar("UPDATE Facturas SET codigoAfip = @barras WHERE id = @id; INSERT INTO MovimientosCuentasFacturacion (cliente_id, tipoMovimientosFacturacion_ids, " +
                "fechaMovimiento, debitoCuenta, factura_id) VALUES (@cliente, 1, '2026-01-05', @total, @id)", new { barras, id, cliente, total });
            return id;
        }

        /// <summary>
        /// Pending balance of one invoice, as the VIEW_Facturas view computes it.
        /// </summary>
        private static decimal Saldo(long factura)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
                return conexion.ExecuteScalar<decimal>("SELECT saldoPendiente FROM VIEW_Facturas WHERE id = @factura", new { factura });
        }

        private static decimal SaldoCliente(int cliente)
        {
            return new Repository_Clientes().ObtenerSaldosDeCliente(cliente).saldoCuentaFacturacion;
        }

        // A fixed-width field: amounts in cents and numbers zero-filled to the left, text space-filled to the right
        private static string C(object valor, int ancho)
        {
            // Decimals are written in cents: C(1000m, 11) gives 00000100000, and C(1.5m, 15) gives
            // 000000000000150.
            if (valor is decimal)
                return ((long)((decimal)valor * 100)).ToString().PadLeft(ancho, '0');
            // A value longer than the width is not cut, since PadLeft and PadRight only lengthen.
            return valor is string ? ((string)valor).PadRight(ancho) : valor.ToString().PadLeft(ancho, '0');
        }

        private static string PagoMisCuentas(params Tuple<long, decimal>[] pagos)
        {
            var lineas = new List<string> { "1" + "400" + "5866" + "20260115" + C("", 84) };
            // The invoice id fills the 20-digit field that follows the 19-character field holding
            // 7.
            lineas.AddRange(pagos.Select(p => "4" + C("7", 19) + C(p.Item1, 20) + "20260120" + "0" + "20260114" + C(p.Item2, 11) + "2" + "20260116" + "01" + "0001" + "004" + C("", 14)));
            // The sum sits at characters 30 to 40 of the trailer, the slice the footer test
            // overwrites. Payments of 1000 and 200 give 00000120000.
            lineas.Add("9" + "400" + "5866" + "20260115" + C(pagos.Length, 7) + C(0, 7) + C(pagos.Sum(p => p.Item2), 11) + C(0, 11) + C("", 48));
            return string.Join("\n", lineas);
        }

        // A Rapipago rendition: header 1, per payment its record 2 (with the barcode captured at the till), document 3 and instrument 4, trailer 9
        private static string Rapipago(params Tuple<string, decimal>[] pagos)
        {
            // Every Rapipago line opens with the same 43 characters: a 17-character field with
            // ORG, rendition number 00042, the record type, a 19-character record id, and a 1.
            Func<string, string, string> prefijo = (tipo, registro) => C("ORG", 17) + "00042" + tipo + C(registro, 19) + "1";
            var lineas = new List<string> { (prefijo("1", "") + "20260115" + C("Aguas SA", 30)).PadRight(400) };
            for (var i = 0; i < pagos.Length; i++)
            {
                var total = pagos[i].Item2;
                // Holds the amount, a commission of 1.50 per payment, and the barcode in a
                // 100-character field.
                lineas.Add(prefijo("2", "P" + i) + C("7", 22) + C("Cliente", 30) + C("", 11) + "20260114" + "10:00:00" + "001" + "01" + "00" + C(total, 15) + C(1.5m, 15) +
                    C(0m, 15) + C(0, 15) + C(0, 15) + "001" + C("", 19) + C("", 4) + " " + " " + C(0, 15) + C(pagos[i].Item1, 100) + C("", 5) + C("", 48));
                lineas.Add((prefijo("3", "P" + i) + "FA" + C("1", 15) + "0001" + "20260120" + C(0, 5) + C(0, 15) + C(0, 15) + C(0, 15) + C(total, 15)).PadRight(400));
                lineas.Add((prefijo("4", "P" + i) + C("EFECTIVO", 8) + C("", 31) + C(total, 15) + "20260116" + "S" + C("", 8) + "01").PadRight(400));
            }
            // The trailer counts records as three per payment plus header and trailer (11 for
            // three payments), then the payment count, the sum, and the commissions (4.50 for
            // three payments).
            lineas.Add((prefijo("9", "") + C(pagos.Length * 3 + 2, 10) + C(pagos.Length, 10) + C(pagos.Sum(p => p.Item2), 15) + C(0m, 15) + C(1.5m * pagos.Length, 15) + C(0m, 15)).PadRight(400));
            return string.Join("\n", lineas);
        }

        /// <summary>
        /// Uploads the text as the file cobranza.txt with the agency id; ASCII keeps one byte per
        /// character, so the field widths hold.
        /// </summary>
        private JObject Subir(int agencia, string contenido)
        {
            return sitio.Pedir("POST", "Facturacion", "SubirArchivoDeCobranzas", admin, new Dictionary<string, Sitio.Archivo> {
                { "archivo", new Sitio.Archivo("cobranza.txt", Encoding.ASCII.GetBytes(contenido)) } }, "idAgencia=" + agencia).Json;
        }

        private JObject Pedir(string accion, params string[] campos)
        {
            return sitio.Pedir("POST", "Facturacion", accion, admin, campos).Json;
        }

        /// <summary>
        /// Lists the collections of 15/01/2026, the date every header carries, and fails unless
        /// errorCode is 0.
        /// </summary>
        private JToken Buscar(int agencia)
        {
            var r = Pedir("BuscarCobranzas", "desde=15/01/2026", "hasta=15/01/2026", "idAgencia=" + agencia);
            Assert.Equal(0, (int)r["errorCode"]);
            return r["Resumen"];
        }

        /// <summary>
        /// Reads the barcode that Factura stored.
        /// </summary>
        private static string Barras(long factura)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
                return conexion.ExecuteScalar<string>("SELECT codigoAfip FROM Facturas WHERE id = @factura", new { factura });
        }

        [Fact]
        public void PagoMisCuentas_SeSubeBuscaImputaEnteraUnaSolaVezYSeElimina()
        {
            // Pays Ana's 1000 in full and 200 of Beto's 500.
            Assert.Equal(0, (int)Subir(1, PagoMisCuentas(Tuple.Create(facturaAna, 1000m), Tuple.Create(facturaBeto, 200m)))["errorCode"]);
            var cobranza = Buscar(1).Single();
            Assert.Equal(new object[] { 2, 1200m }, new object[] { (int)cobranza["cantidadRegistros"], (decimal)cobranza["importeTotal"] });
            Assert.Equal(new[] { "Ana", "Beto" }, cobranza["Detalles"].Select(d => (string)d["nombreCliente"]));

            // The collection is imputed twice and both calls answer 0, yet the balances below show
            // each payment applied once.
            for (var vez = 0; vez < 2; vez++)
                Assert.Equal(0, (int)Pedir("ImputarCobranzaPagoMisCuentas", "idCobranza=" + cobranza["id"])["errorCode"]);
            // Ana's 1000 minus 1000 leaves 0, and Beto's 500 minus 200 leaves 300, on both the
            // invoice and the client balance.
            Assert.Equal(new[] { 0m, 300m, 0m, 300m }, new[] { Saldo(facturaAna), Saldo(facturaBeto), SaldoCliente(ana), SaldoCliente(beto) });
            Assert.True((bool)Buscar(1).Single()["cobrosImputados"]);
            var eliminar = Pedir("EliminarCobranzaPagoMisCuentas", "idCobranza=" + cobranza["id"]);
            // Once imputed, the collection can no longer be deleted.
            Assert.Equal("La cobranza tiene pagos imputados a facturas y no se puede eliminar", (string)eliminar["description"]);

            // A second, unimputed collection for Beto's 300 is deleted, which leaves only the
            // first.
            Subir(1, PagoMisCuentas(Tuple.Create(facturaBeto, 300m)));
            Assert.Equal(0, (int)Pedir("EliminarCobranzaPagoMisCuentas", "idCobranza=" + Buscar(1).Last()["id"])["errorCode"]);
            Assert.Single(Buscar(1));
        }

        [Fact]
        public void Rapipago_CadaPagoVaALaFacturaDeSuCodigoDeBarrasYSeImputaUnaVez()
        {
            // The same barcode with its character at index 43 switched between 0 and 1, so it
            // matches no invoice.
            var otra = Barras(facturaBeto).Substring(0, 43) + (Barras(facturaBeto)[43] == '0' ? "1" : "0");
            Assert.Equal(0, (int)Subir(2, Rapipago(Tuple.Create(Barras(facturaAna), 1000m), Tuple.Create(Barras(facturaBeto), 200m), Tuple.Create(otra, 50m)))["errorCode"]);
            var cobranza = Buscar(2).Single();
            // The rendition number 42 comes from the line prefix; 1000+200+50 is 1250, and three
            // commissions of 1.50 make 4.50.
            Assert.Equal(new object[] { 42L, 1250m, 4.5m }, new object[] { (long)cobranza["nroRendicion"], (decimal)cobranza["totalImporteRendido"], (decimal)cobranza["totalImporteComisionesCobradas"] });
            var detalles = cobranza["Detalles"].ToList();
            Assert.Equal(new long?[] { facturaAna, facturaBeto, null }, detalles.Select(d => (long?)d["factura_id"]));
            Assert.Equal("El código de barras no corresponde a ninguna factura", (string)detalles[2]["mensajeError"]);

            // The two matched details are each imputed twice.
            foreach (var detalle in detalles.Take(2).Concat(detalles.Take(2)))
                Assert.Equal(0, (int)Pedir("ImputarDetalleDeCobranzaRapipago", "idDetalleCobranza=" + detalle["id"])["errorCode"]);
            Assert.Equal(new[] { 0m, 300m, 0m, 300m }, new[] { Saldo(facturaAna), Saldo(facturaBeto), SaldoCliente(ana), SaldoCliente(beto) });
            // The unmatched detail cannot be imputed and answers 1.
            Assert.Equal(1, (int)Pedir("ImputarDetalleDeCobranzaRapipago", "idDetalleCobranza=" + detalles[2]["id"])["errorCode"]);
            // cobrosImputados stays false while the third detail is still unimputed.
            Assert.False((bool)Buscar(2).Single()["cobrosImputados"]);
        }

        [Fact]
        public void ArchivosQueNoCoincidenConSuFormatoOSuPie_NoSeSuben()
        {
            // Each builder's output is refused by the other agency's parser.
            Assert.StartsWith("El archivo no tiene el formato de cobranzas de PagoMisCuentas", (string)Subir(1, Rapipago(Tuple.Create(Barras(facturaAna), 1000m)))["description"]);
            Assert.StartsWith("El archivo no tiene el formato de rendición de Rapipago", (string)Subir(2, PagoMisCuentas(Tuple.Create(facturaAna, 1000m)))["description"]);
            var lineas = PagoMisCuentas(Tuple.Create(facturaAna, 1000m)).Split('\n');
            // Replaces the trailer's sum (characters 30 to 40) with 900, while the record still
            // pays 1000.
            lineas[2] = lineas[2].Substring(0, 30) + C(900m, 11) + lineas[2].Substring(41);
            Assert.StartsWith("El pie del archivo (1 pagos por 900", (string)Subir(1, string.Join("\n", lineas))["description"]);
            // None of the refused files were stored.
            Assert.Empty(Buscar(1));
        }

        [Fact]
        public void ArchivoDeFacturasParaPagoMisCuentas_UnDetallePorFacturaImpagaConSuSaldo()
        {
            // Company code 12 appears in the file name, the header and the trailer.
            Insertar("INSERT INTO Configuraciones (\"key\", \"value\") VALUES ('PAGOMISCUENTAS_EMPRESA', '12')");
            Subir(1, PagoMisCuentas(Tuple.Create(facturaAna, 1000m), Tuple.Create(facturaBeto, 200m)));
            Pedir("ImputarCobranzaPagoMisCuentas", "idCobranza=" + Buscar(1).Single()["id"]);

            // After Ana's invoice is paid in full, only Beto's remains unpaid.
            var archivo = (FileContentResult)sitio.Pedir("GET", "Reportes", "ObtenerFacturasParaPagoMisCuentaParaExportar", admin).Resultado;
            Assert.Matches(@"^FAC12\.\d{6}$", archivo.FileDownloadName);
            var lineas = Encoding.ASCII.GetString(archivo.FileContents).TrimEnd('\n').Split('\n');
            // Every line is 280 characters long; there are three lines: the header, one detail for
            // Beto's invoice, and the trailer.
            Assert.All(lineas, l => Assert.Equal(280, l.Length));
            Assert.StartsWith("04000012", lineas[0]);
            Assert.Equal(3, lineas.Length);
            // Detail record 5: client and invoice as right-padded text, then 0, the due date, and
            // the remaining 300 in cents as 00000030000.
            Assert.Equal("5" + C(beto.ToString(), 19) + C(facturaBeto.ToString(), 20) + "0" + "20260120" + "00000030000", lineas[1].Substring(0, 60));
            Assert.Equal("94000012", lineas[2].Substring(0, 8));
            // From character 16 the trailer holds one detail, a zero, and the 300 in 16 digits.
            Assert.Equal(C(1, 7) + C(0, 7) + C(300m, 16), lineas[2].Substring(16, 30));
            // Reportes and Facturacion serve identical bytes.
            Assert.Equal(archivo.FileContents, ((FileContentResult)sitio.Pedir("GET", "Facturacion", "ObtenerFacturasParaPagoMisCuentaParaExportar", admin).Resultado).FileContents);
        }
    }
}
