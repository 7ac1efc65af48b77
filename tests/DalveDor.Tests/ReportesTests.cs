/*
 * Checks the report screens and their JSON, Excel, PDF, CSV and ZIP outputs against one fixed day
 * of route data. The constructor logs in as the administrator, inserts the data with dates
 * relative to today, and then bills the company's sale through the controllers, so each expected
 * figure comes from that data. Every test first calls an action and then reads its result through
 * small helpers. These helpers turn JSON into JTokens, load files from disk or memory, flatten the
 * first Excel sheet into rows, pull the text out of page one of a PDF, and list the names inside a
 * ZIP.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.MongoDb.Repositories;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.MongoEntities;
using iTextSharp.text.pdf;
using Newtonsoft.Json.Linq;
using OfficeOpenXml;
using Xunit;

namespace DalveDor.Tests
{
    public class ReportesTests
    {
        /// <summary>
        /// Static, so it is read once per test run and every test instance shares the same day; all
        /// dates in the data and the filters are offsets from it.
        /// </summary>
        private static readonly DateTime hoy = Misc.DateNow().Date;
        private readonly Sitio sitio = new Sitio();
        private readonly string admin;
        /// <summary>
        /// The 20-day window holds the route sheet from 3 days ago and today's invoice and credit
        /// note, but not the paper invoices, which are 73 and 18 days old.
        /// </summary>
        private readonly string desde = hoy.AddDays(-20).ToString("yyyy-MM-dd"), hasta = hoy.ToString("yyyy-MM-dd");

        /// <summary>
        /// Route "Norte" and its sheet 3 days ago, as the handheld unload leaves it: María (family) bought 2 bottles at 1210 and paid
        /// them cash; Panadería Trejo (company) 5 bottles at 1000 and 10 cups at 100, paid 3000 by cheque; 400 collected cash on
        /// María's old invoice; 500 of expenses; 2400 declared; a bottle lent; yard checks (10 bottles and 20 cups out, 3 + 5 empty
        /// bottles and 10 cups back). María owes two paper invoices (600 of one 64 days past due, 1210 of one 12 days past due);
        /// the company's sale is billed (Factura A through the AFIP stand-in, 6000) and a bottle credited (Nota de crédito A, 1210), which
        /// lowers what the invoice owes to 4790.
        /// </summary>
        public ReportesTests()
        {
            // xUnit builds a new instance for each test, so this login, the inserts and the
            // billing below run again before every test.
            admin = sitio.IniciarSesion("admin", "admin");
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Dapper binds the anonymous object's dates to the @ruta, @hora, @fac and @venc
                // parameters in DATOS, so ages such as "64 days past due" hold on any run day.
                conexion.Execute(DATOS,
                    new { ruta = hoy.AddDays(-3), hora = hoy.AddDays(-3).AddHours(10), fac1 = hoy.AddDays(-73), venc1 = hoy.AddDays(-64), fac2 = hoy.AddDays(-18), venc2 = hoy.AddDays(-12) });
            }
            // Bills sale 2 for client 2; the reports later expect an invoice of 6000, so this has
            // to run after the inserts and before the electronic request.
            Assert.Equal(0, (int)Pedir("POST", "Facturacion", "FacturarVentas", "ventasIds[0]=2", "clienteId=2")["errorCode"]);
            // The new invoice takes id 103 because DATOS already uses 101 and 102; the electronic
            // request returns that same id.
            Assert.Equal(103, (long)Pedir("GET", "Facturacion", "SolicitarFacturaElectronica", "facturaId=103"));
            // The credit note needs an invoice that already exists, so it is created after 103:
            // one bottle at 1210 with a 0.21 factor, which the IVA book later reads as 1000 net
            // plus 210 tax.
            Pedir("POST", "Facturacion", "CrearNuevoAjusteFacturacion", "factura_id=103", "tipoAjuste_ids=1", "textoEnMovimiento=Bidón roto", "ItemsFacturacion[0].articulo_id=1",
                "ItemsFacturacion[0].cantidad=1", "ItemsFacturacion[0].precioUnitario=1210", "ItemsFacturacion[0].factorIVA=0.21");
            // The credit note gets its electronic number only after the invoice has one; this sets
            // up the 003 code and the "Duplicado_003" file checked later.
            Assert.Equal(0, (int)Pedir("POST", "Facturacion", "SolicitarFacturaElectronicaAjuste", "ajusteId=1")["errorCode"]);
        }

        // What the screens and the handheld unload store (the articles' types and rubros, the route, the clients and their billing data...)
        private const string DATOS = @"
INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES (100, 1, 'Aguas'), (100, 2, 'Descartables'), (390, 1, 'Combustible');
INSERT INTO CentrosDeFacturacion (id, razonSocial, cuit, condicionIva, tipoFacturacion_ids, puntoDeVenta, nombreArchivoCertificado) VALUES (1, 'Aguas SA', '30-71234567-1', 'Responsable inscripto', 1, '3', 'cert.pem');
INSERT INTO Articulos (id, nombreArticulo, codigoInterno, rubro_ids, tipoEnvase_ids, comisionFamilia, comisionEmpresa, precioMaximo, stockActual, tipoDeIva_consumidorFinal, tipoDeIva_facturaA)
VALUES (1, 'Bidón 20 l', 'B20', 1, 1, 10, 5, 1210, 100, 5, 5), (2, 'Vaso descartable', 'VAS', 2, 2, 4, 2, 121, 500, 5, 5);
INSERT INTO Repartos (id, nombreReparto, codigoReparto, repartidor_id) VALUES (1, 'Norte', 'N', 1);
INSERT INTO DatosFacturacion (id, condicionIva_ids, tipoFactura_ids, razonSocial, cuit, dniPersona, centroFacturacion_id, limiteFacturas, creditoPermitido, generarResumenDeCuenta)
VALUES (1, 2, 2, 'María Gómez', NULL, '30555666', 1, 3, 5000, 1), (2, 1, 1, 'Panadería Trejo SRL', '30-70000001-5', NULL, 1, 2, 20000, 0);
INSERT INTO Clientes (id, nombreCliente, fechaIngreso, tipoCliente_ids, estadoCliente_ids, reparto_id, datosFacturacion_id) VALUES
(1, 'María Gómez', '2025-01-01 00:00:00', 1, 1, 1, 1), (2, 'Panadería Trejo', '2025-03-01 00:00:00', 2, 1, 1, 2);
INSERT INTO DiasDeVisitasXCliente (cliente_id, dia_ids, orden) VALUES (1, 4, 1), (2, 4, 2);
INSERT INTO HojasDeRuta (id, reparto_id, dia_ids, fechaRuta, estadoHojaDeRuta_ids, repartidor_id) VALUES (1, 1, 4, @ruta, 50, 1);
INSERT INTO ClientesXHojasDeRuta (hojaDeRuta_id, cliente_id, orden) VALUES (1, 1, 1), (1, 2, 2);
INSERT INTO VisitasAClientes (id, cliente_id, hojaDeRuta_id, fechaHora, esAusente, usuario_id) VALUES (1, 1, 1, @hora, 0, 1), (2, 2, 1, @hora, 0, 1);
INSERT INTO VentasEntregas (id, cliente_id, fechaVenta, fechaAlta, repartidor_id, montoVentaEntrega, hojaRuta_id, visita_id, nroRemito) VALUES
(1, 1, @hora, @hora, 1, 2420, 1, 1, 'R-1'), (2, 2, @hora, @hora, 1, 6000, 1, 2, 'R-2');
INSERT INTO ArticulosXVentasEntregas (ventaEntrega_id, tipoItem_id, articulo_id, precioUnitario, cantidad, factorIVA) VALUES
(1, 1, 1, 1210, 2, 0.21), (2, 1, 1, 1000, 5, 0.21), (2, 1, 2, 100, 10, 0.21);
INSERT INTO Cheques (id, librador, nroCheque, importe, fechaVencimiento, clienteEntrega_id, hojaDeRuta_id, fechaRecibido) VALUES (1, 'Panadería Trejo', '000123', 3000, @ruta, 2, 1, @hora);
INSERT INTO CobrosConsumos (id, cliente_id, fechaCobro, montoCobrado, nroRecibo, ventaEntrega_id, visita_id, hojaDeRuta_id, usuario_id, formaDePago_ids, cheque_id) VALUES
(1, 1, @hora, 2420, 'C-1', 1, 1, 1, 1, 1, NULL), (2, 2, @hora, 3000, 'C-2', 2, 2, 1, 1, 2, 1);
INSERT INTO MovimientosCuentasConsumos (cliente_id, eventoDescripcion, tipoMovimientosCuentasConsumos_ids, fechaMovimiento, debitoCuenta, creditoCuenta, saldoAnterior, saldoActual, ventaEntrega_id, cobroCuenta_id, ordenTransaccion) VALUES
(1, 'Venta R-1', 1, @hora, 2420, NULL, 0, 2420, 1, NULL, 1), (1, 'Cobro C-1', 2, @hora, NULL, 2420, 2420, 0, NULL, 1, 2),
(2, 'Venta R-2', 1, @hora, 6000, NULL, 0, 6000, 2, NULL, 1), (2, 'Cobro C-2', 2, @hora, NULL, 3000, 6000, 3000, NULL, 2, 2);
INSERT INTO GastosReparto (tipoGasto_ids, monto, hojaDeRuta_id, descripcionGasto) VALUES (1, 500, 1, 'Gasoil');
INSERT INTO DeclaracionesEfectivo (billete_id, cantidad, hojaDeRuta_id) VALUES (1, 1, 1), (3, 7, 1);
INSERT INTO PrestamosDevoluciones (tipoAccion_ids, articulo_id, cantidad, cliente_id, hojaDeRuta_id, fechaHora, usuario_id) VALUES (1, 1, 1, 1, 1, @hora, 1);
INSERT INTO ControlesDePlaya (id, fechaHora, hojaDeRuta_id, tipoEvento_ids, estadoControlDePlaya_ids) VALUES (1, @ruta, 1, 1, 1), (2, @ruta, 1, 2, 1);
INSERT INTO ArticulosXControlDePlaya (controlDePlaya_id, articulo_id, cantidadLlenos, cantidadVacios, cantidadFallados) VALUES (1, 1, 10, 0, 0), (1, 2, 20, 0, 0), (2, 1, 3, 5, 0), (2, 2, 10, 0, 0);
INSERT INTO Facturas (id, nroFactura, cliente_id, fechaFactura, tipoFactura_ids, centroFacturacion_id, montoFacturaTotal, montoFacturaIVA, montoTotalNeto, fechaVencimiento1, estadoFactura_ids) VALUES
(101, 'P-0001', 1, @fac1, 2, 1, 1000, 173.55, 826.45, @venc1, 1), (102, 'P-0002', 1, @fac2, 2, 1, 1210, 210, 1000, @venc2, 1);
INSERT INTO CobrosFacturas (factura_id, fechaCobro, fechaAlta, montoCobro, formaDeCobro_ids, hojaDeRuta_id) VALUES (101, @hora, @hora, 400, 1, 1);";

        /// <summary>
        /// Sends the request as the logged-in administrator, fails the test if the site reports an
        /// error, and turns the JsonResult's Data into a JToken so tests can index by property
        /// name.
        /// </summary>
        private JToken Pedir(string metodo, string controlador, string accion, params string[] campos)
        {
            var r = sitio.Pedir(metodo, controlador, accion, admin, campos);
            Assert.Null(r.Error);
            return JToken.FromObject(((JsonResult)r.Resultado).Data);
        }

        /// <summary>
        /// Report actions wrap their payload as { code, value }; this asserts code 0 and returns
        /// only value.
        /// </summary>
        private JToken Reporte(string accion, params string[] campos)
        {
            var r = Pedir("POST", "Reportes", accion, campos);
            Assert.Equal(0, (int)r["code"]);
            return r["value"];
        }

        /// <summary>
        /// File actions answer either with a path to a file written on disk or with the bytes in
        /// memory, and both cases come back as a byte array.
        /// </summary>
        private byte[] Archivo(string metodo, string accion, params string[] campos)
        {
            var r = sitio.Pedir(metodo, "Reportes", accion, admin, campos);
            Assert.Null(r.Error);
            return r.Resultado is FilePathResult ruta ? File.ReadAllBytes(ruta.FileName) : ((FileContentResult)r.Resultado).FileContents;
        }

        // The first sheet's rows, each as its cells' values joined by "|"
        private static List<string> Excel(byte[] archivo)
        {
            using (var paquete = new ExcelPackage(new MemoryStream(archivo)))
            {
                // Index 1 is the first sheet, because EPPlus numbers its sheets from 1 in this
                // API.
                var hoja = paquete.Workbook.Worksheets[1];
                // Goes through the used range row by row, so row [1] of the result is the sheet's
                // second row. Invariant culture writes decimals with a dot, which gives cells such
                // as "217.8" in the commission rows.
                return Enumerable.Range(1, hoja.Dimension.End.Row).Select(f => string.Join("|", Enumerable.Range(1, hoja.Dimension.End.Column)
                    .Select(c => Convert.ToString(hoja.Cells[f, c].Value, System.Globalization.CultureInfo.InvariantCulture)))).ToList();
            }
        }

        private static string TextoDePdf(byte[] pdf)
        {
            // Decodes the raw content stream of page 1 as Latin-1, so accented single-byte
            // characters keep their values in the text.
            var contenido = Encoding.GetEncoding("ISO-8859-1").GetString(new PdfReader(pdf).GetPageContent(1));
            // Keeps only the literal strings drawn by "(…)Tj" operators and joins them with
            // spaces; text drawn with other operators does not appear in the result.
            return string.Join(" ", Regex.Matches(contenido, @"\((.*?)\)Tj").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        private static List<string> Zip(string archivo)
        {
            // Entry names are sorted so that tests can compare them with ordered arrays, whatever
            // order the ZIP was written in.
            using (var zip = ZipFile.OpenRead(archivo))
                return zip.Entries.Select(e => e.Name).OrderBy(x => x).ToList();
        }

        [Fact]
        public void Menu_AgrupaPorAreaLosReportesDeLosRolesDelUsuario()
        {
            // The Index view's model groups the reports the user may see, keyed by the area's
            // lookup value.
            var menu = (Dictionary<ValoresTablasSateliteDTO, List<Reporte_DTO>>)((ViewResult)sitio.Pedir("GET", "Reportes", "Index", admin).Resultado).Model;
            // The administrator sees all 17 reports across the areas.
            Assert.Equal(17, menu.Sum(x => x.Value.Count));
            Assert.Contains(menu, x => x.Key.valorTexto == "Logística y reparto" && x.Value.Any(r => r.urlPath == "/Reportes/CajaDiaria"));

            // A salesman's role granted the reports and the commissions only
            Pedir("POST", "Usuarios", "Save", "usuario.nombreApellido=Carla", "usuario.userName=carla", "usuario.password=clave", "roles[0].rol_id=180");
            // Each permission is granted by the id of its menu option, looked up by code, so the
            // role receives exactly these two options.
            foreach (var codigo in new[] { "REPORTES", "REPORTES_COMISIONES" })
                Pedir("POST", "Security", "AsignarPermiso", "opcionId=" + BaseDeDatos.AbrirConexion().ExecuteScalar<int>("SELECT id FROM OpcionesMenu WHERE codigoOpcion = @codigo", new { codigo }), "rolId=180");
            var carla = sitio.IniciarSesion("carla", "clave");
            var suyos = ((Dictionary<ValoresTablasSateliteDTO, List<Reporte_DTO>>)((ViewResult)sitio.Pedir("GET", "Reportes", "Index", carla).Resultado).Model).SelectMany(x => x.Value).ToList();
            Assert.Contains(suyos, r => r.nombreReporte == "Comisiones");
            Assert.DoesNotContain(suyos, r => r.nombreReporte == "Caja diaria" || r.nombreReporte == "Antigüedad de deuda");
            // Calling a report the role cannot see comes back as an error, not a view, so hiding
            // it in the menu is not the only check.
            Assert.NotNull(sitio.Pedir("GET", "Reportes", "CajaDiaria", carla).Error);
        }

        [Fact]
        public void LibroIva_TotalesPorCodigoAfipYLibroDelPeriodoConLaNotaDeCreditoRestando()
        {
            var r = Pedir("POST", "Reportes", "ObtenerComprobantesAfip", "fechaDesde=" + desde, "fechaHasta=" + hasta);
            // Totals per document code: 001 is the 6000 invoice and 003 is the 1210 credit note,
            // both made in the constructor.
            Assert.Equal("001:6000 003:1210", string.Join(" ", r["total"]["totalPorComprobante"].Select(x => x["descripcion"] + ":" + x["cantidad"])));
            // The tax is taken from totals that include it: 6000 − 6000/1.21 = 6000 − 4958.68 =
            // 1041.32, and 1210 − 1000 = 210.
            Assert.Equal("001:1041.32 003:210", string.Join(" ", r["total"]["totalIvaPorComprobante"].Select(x => x["descripcion"] + ":" + x["cantidad"])));
            var periodo = "periodo=" + hoy.ToString("MM/yyyy");
            var libro = (JToken)JToken.FromObject(((JsonResult)sitio.Pedir("GET", "Reportes", "ObtenerLibroIva", admin, periodo, "centroDeFacturacionId=1").Resultado).Data)["value"];
            // In the book the credit note subtracts: 6000 − 1210 = 4790 total, 4958.68 − 1000 =
            // 3958.68 net, 1041.32 − 210 = 831.32 tax.
            Assert.Equal("4790 3958.68 831.32", libro["total"]["total"] + " " + libro["total"]["neto"] + " " + libro["total"]["iva"]);
            // The third row of the sheet holds the credit note, with its amount written as
            // negative.
            Assert.Contains("-1210", Excel(Archivo("GET", "ObtenerLibroIvaExcel", periodo, "centroDeFacturacionId=1"))[2]);
            // The PDF prints amounts in Argentine format, with a dot for thousands and a comma for
            // decimals; the libro and folio values only set the book and page numbering.
            Assert.Contains("4.790,00", TextoDePdf(Archivo("GET", "DescargarLibroIva", periodo, "libro=1", "folio=7", "centroDeFacturacionId=1")));
            Assert.Contains("Factura A", Encoding.UTF8.GetString(Archivo("POST", "GetLivroIVACSV", "comprobantes[0].comprobante=Factura A", "comprobantes[0].montoTotal=6000")));
            // A period that is not in MM/yyyy form comes back as a msg in the JSON, not as an
            // exception.
            Assert.Equal("El período debe escribirse mes/año (MM/yyyy)", (string)JToken.FromObject(((JsonResult)sitio.Pedir("GET", "Reportes", "ObtenerLibroIva", admin, "periodo=diciembre",
                "centroDeFacturacionId=1").Resultado).Data)["msg"]);
        }

        [Fact]
        public void DuplicadosYExportacionDeComprobantes_SonZipsDelPeriodo()
        {
            var periodo = "periodo=" + hoy.ToString("MM/yyyy");
            var ruta = (string)JToken.FromObject(((JsonResult)sitio.Pedir("GET", "Reportes", "ObtenerPathPdfsDuplicados", admin, periodo, "centroDeFacturacionId=1").Resultado).Data)["value"];
            // The path comes back with a leading slash relative to the site, so it is trimmed and
            // joined to the base directory. The first 18 characters hold the code and the point of
            // sale 0003, and the rest of each name varies.
            Assert.Equal("Duplicado_001_0003 Duplicado_003_0003", string.Join(" ", Zip(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ruta.TrimStart('/'))).Select(x => x.Substring(0, 18))));
            // The export comes back in memory and holds a single CSV named after the period as
            // yyyyMM.
            using (var zip = new ZipArchive(new MemoryStream(Archivo("GET", "ObtenerComprobantesParaExportar", periodo, "centroDeFacturacionId=1"))))
                Assert.Equal("comprobantes_" + hoy.ToString("yyyyMM") + ".csv", zip.Entries.Single().Name);
            // A month with no documents gives an error on the ZIP download, not an empty archive.
            Assert.NotNull(sitio.Pedir("GET", "Reportes", "ObtenerZipPdfsDuplicados", admin, "periodo=01/2000", "centroDeFacturacionId=1").Error);
        }

        [Fact]
        public void VentasPorRubroYArticuloYArticulosEntregados()
        {
            var rubros = Pedir("POST", "Reportes", "ObtenerVentasPorRubro", "fechaDesde=" + desde, "fechaHasta=" + hasta)["ventasPorRubro"];
            // Bottles 2 + 5 = 7 sold for 2420 + 5000 = 7420; cups 10 for 1000. Each sale is priced
            // from ArticulosXVentasEntregas as price × quantity.
            Assert.Equal("Aguas 7 7420 Descartables 10 1000", string.Join(" ", rubros.Select(x => x["rubroArticulo"] + " " + x["cantidad"] + " " + x["ventas"])));
            var entregados = Pedir("POST", "Reportes", "ObtenerArticulosEntregados", "fechaDesde=" + desde, "fechaHasta=" + hasta, "rubroId=2")["articulosEntregados"];
            // Rubro 2 keeps only the cups, and only the company client bought them.
            Assert.Equal("Panadería Trejo Vaso descartable 10", string.Join(" ", entregados.Select(x => x["nombreCliente"] + " " + x["nombreArticulo"] + " " + x["cantidad"])));
            // A range with no sales gives an empty list, and rubroId 0 adds no rubro filter to the
            // call.
            Assert.Empty(Pedir("POST", "Reportes", "ObtenerVentasPorArticulo", "fechaDesde=2000-01-01", "fechaHasta=2000-01-31", "rubroId=0")["ventasPorArticulo"]);
            Assert.Contains("Vaso", Encoding.UTF8.GetString(Archivo("POST", "GetArticulosEntregadosCSV", "articulosEntregados[0].nombreArticulo=Vaso")));
        }

        [Fact]
        public void Facturas_FiltraPorElectronicaYCliente()
        {
            var papel = Pedir("POST", "Reportes", "ObtenerFacturas", "esFacturaElectronica=false", "clienteId=1")["facturas"];
            // Paper invoices of client 1: 1000 − 400 collected = 600 pending on the older one, and
            // 1210 still owed on the newer one.
            Assert.Equal("600 1210", string.Join(" ", papel.Select(x => x["saldoPendiente"])));
            // The single electronic invoice is numbered with point of sale 0003 from the billing
            // centre.
            Assert.StartsWith("0003-", (string)Pedir("POST", "Reportes", "ObtenerFacturas", "esFacturaElectronica=true")["facturas"].Single()["nroFactura"]);
            Assert.Contains("P-0001", Encoding.UTF8.GetString(Archivo("POST", "GetFacturasCSV", "facturas[0].nroFactura=P-0001")));
        }

        [Fact]
        public void PaginasSinDatos_AbrenYSusAccionesContestanVacio()
        {
            // These pages open without filters and have no data of their own in DATOS.
            foreach (var pagina in new[] { "Clientes", "CobrosFacturacion", "CobrosCuentaCorriente", "HistorialMantenimiento" })
                Assert.IsType<ViewResult>(sitio.Pedir("GET", "Reportes", pagina, admin).Resultado);
            // With no rows, these actions return an empty string for the list, not an empty array.
            Assert.Equal("", (string)Pedir("POST", "Reportes", "ObtenerCobrosFacturacion")["cobros"]);
            Assert.Equal("", (string)Pedir("POST", "Reportes", "ObtenerClientes")["clientes"]);
        }

        [Fact]
        public void CajaDiaria_EfectivoChequesDeclaradoGastosYDiferencia()
        {
            var r = Pedir("POST", "Reportes", "ObtenerCajasDeRepartosPorDia", "fechaDesde=" + desde, "fechaHasta=" + hasta, "repartoId=1");
            var caja = r["cajasDiarias"].Single();
            // Cash 2420 + 400 = 2820, cheques 3000, total collected 5820. The difference is
            // declared minus (cash − expenses): 2400 − (2820 − 500) = 80.
            Assert.Equal("2820 3000 2400 500 5820 80", caja["montoEnEfectivo"] + " " + caja["montoEnCheques"] + " " + caja["montoEfectivoDeclarado"] + " " + caja["totalGastos"] + " " +
                caja["totalCobros"] + " " + caja["diferenciaEnEfectivo"]);
            // The totals row adds up the single route day, so it carries the same 80.
            Assert.Equal(80m, (decimal)r["totales"]["diferenciaEnEfectivo"]);
            var detalle = Pedir("GET", "Reportes", "ObtenerDetallesDeCaja", "hojaDeRutaId=1")["detalle"];
            // The detail breaks the day down into cheques, expenses and notes, and each part sums
            // back to the figures on the summary row.
            Assert.Equal("3000 500 2400", detalle["cheques"].Sum(x => (decimal)x["importe"]) + " " + detalle["gastos"].Sum(x => (decimal)x["monto"]) + " " + detalle["billetes"].Sum(x => (decimal)x["subtotal"]));
            Assert.Contains("|2820|3000|", Excel(Archivo("POST", "ObtenerCajasDeRepartosPorDiaExcel", "fechaDesde=" + desde, "fechaHasta=" + hasta))[1]);
            // A route sheet that does not exist gives code 1, not an exception.
            Assert.Equal(1, (int)Pedir("GET", "Reportes", "ObtenerDetallesDeCaja", "hojaDeRutaId=77")["code"]);
        }

        [Fact]
        public void ReportesDeHojasDeRuta_ArticulosEnvasesYGestiones()
        {
            var fechas = new[] { "fechaDesde=" + desde, "fechaHasta=" + hasta };
            var articulos = Reporte("ObtenerArticulosEntregadosPorHojaDeRuta", fechas);
            // Totals by article id over the route sheet: 7 bottles and 10 cups.
            Assert.Equal("1:7 2:10", string.Join(" ", articulos["totales"].Select(x => x["articulo_id"] + ":" + x["cantidad"])));
            // Only the bottle has a loan, so the packaging report has a single total row with one
            // lent.
            Assert.Equal(1, (int)Reporte("ObtenerEnvasesPorHojaDeRuta", fechas)["totales"].Single()["prestados"]);
            var gestiones = Reporte("ObtenerGestionesPorHojaDeRuta", fechas);
            // Both clients were visited and both received goods; only client 1 had a packaging
            // action, the loan. The 100 is the share of visited clients with some activity: 2 of
            // 2.
            Assert.Equal("2 2 1 100", gestiones["cantidadVisitados"] + " " + gestiones["cantidadConEntregas"] + " " + gestiones["cantidadConEnvases"] + " " + gestiones["porcConGestiones"]);
            Assert.Equal(2, (int)Pedir("GET", "Reportes", "ObtenerGestionesPorHojaDeRutaId", "hojaDeRutaId=1")["value"]["cantidadClientes"]);
            Assert.EndsWith("|Vaso descartable|10", Excel(Archivo("POST", "ObtenerArticulosEntregadosPorHojaDeRutaExcel", fechas))[2]);
            Assert.Equal(2, Excel(Archivo("POST", "ObtenerEnvasesPorHojaDeRutaExcel", fechas)).Count);
            Assert.Equal(2, Excel(Archivo("POST", "ObtenerGestionesPorHojaDeRutaExcel", fechas)).Count);
        }

        [Fact]
        public void EmailsConError_UnaFilaPorComprobanteConSusIntentos()
        {
            // Three emails about invoice 103, two failed and one sent, stored through the Mongo
            // repository, not SQL.
            foreach (var estado in new[] { EstadoDeEmail.EnviadoConError, EstadoDeEmail.EnviadoConError, EstadoDeEmail.EnviadoExitoso })
                new RepositoryEmails().Insertar(new EmailEnCola { Asunto = "Factura", Destinatarios = new List<string> { "compras@trejo.test" }, FechaCreado = Misc.DateNow(), ClienteId = 2,
                    Estado = estado, Entidades = new List<EntidadDeEmail> { new EntidadDeEmail { Entidad = EntidadesDeEmail.Factura, IdEntidad = 103 } } });
            // The emails are created today, so a today-to-today range finds them.
            var errores = Reporte("ObtenerErroresDeEmail", "fechaDesde=" + hasta, "fechaHasta=" + hasta);
            Assert.StartsWith("Factura A 0003-", (string)errores.Single()["comprobante"]);
            // Failed attempts for the same document are grouped into one row: the company, 2
            // emails, and the failed state; the successful email is not counted.
            Assert.Equal("Panadería Trejo 2 Enviado con error", errores[0]["cliente"] + " " + errores[0]["emails"].Count() + " " + errores[0]["estado"]);
            // Outside the range the list is empty, not missing.
            Assert.Empty(Reporte("ObtenerErroresDeEmail", "fechaDesde=2000-01-01", "fechaHasta=2000-01-02"));
        }

        [Fact]
        public void EstadosDeCuenta_SaldosYFiltroDeDiasSinEntregas()
        {
            var items = Pedir("GET", "Reportes", "ObtenerEstadosDeCuentasClientes", "diasUltimaEntrega=0")["value"]["items"];
            // Client 1: paper invoices 600 + 1210 = 1810, consumptions 0. Client 2: invoice 4790
            // (6000 − 1210 credit) plus −3000 on consumptions gives 1790.
            Assert.Equal("1:1810:0:1810 2:4790:-3000:1790", string.Join(" ", items.Select(x => x["clienteId"] + ":" + x["saldoFacturas"] + ":" + x["saldosConsumosPendientes"] + ":" + x["saldoTotal"])));
            // Both clients last received goods 3 days ago, so a 5-day threshold on the last
            // delivery filters both out.
            Assert.Empty(Pedir("GET", "Reportes", "ObtenerEstadosDeCuentasClientes", "diasUltimaEntrega=5")["value"]["items"]);
            Assert.Equal(3, Excel(Archivo("POST", "ObtenerEstadosDeCuentasClientesExcel", "idsRepartos[0]=1")).Count);
        }

        [Fact]
        public void Comisiones_PorTipoDeClienteSobreLoEntregadoMenosLaDeduccion()
        {
            var campos = new[] { "desde=" + desde, "hasta=" + hasta, "porcentajeDeduccion=10" };
            var total = Reporte("ObtenerComisiones", campos)["totalPorRepartidor"];
            // Gross 2420 + 6000 = 8420, net after 10% is 7578. Commission: family 2178 × 10% =
            // 217.8, company bottles 4500 × 5% = 225 and cups 900 × 2% = 18, total 460.8.
            Assert.Equal(new[] { 8420m, 7578m, 460.8m }, new[] { (decimal)total["totalBruto"], (decimal)total["totalNeto"], (decimal)total["totalComisiones"] });
            // A family row reads gross 2420, net 2178, rate 10, commission 217.8; decimals use a
            // dot because of the invariant formatting in Excel().
            Assert.Contains("Administrador|Bidón 20 l|Familia|2420|2178|10|217.8", Excel(Archivo("POST", "ObtenerComisionesExcel", campos)));
        }

        [Fact]
        public void Liquidaciones_FaltantesYSobrantesDeArticulosYEnvases()
        {
            var r = Reporte("ObtenerLiquidacionesDeArticulosEnvases", "desde=" + desde, "hasta=" + hasta);
            var bidon = r["itemsEnvases"].Single();
            // Full bottles balance out: 10 out − 7 sold − 3 back = 0. One empty bottle comes up
            // short and none are faulty.
            Assert.Equal("0 1 0", bidon["llenos"]["cantidadFaltante"] + " " + bidon["vacios"]["cantidadFaltante"] + " " + bidon["fallados"]["cantidadFaltante"]);
            // The settlements' Excel (it gave the commissions', Reportes:918-919)
            var excel = sitio.Pedir("POST", "Reportes", "ObtenerLiquidacionesDeArticulosEnvasesExcel", admin, "desde=" + desde, "hasta=" + hasta, "porcentajeDeduccion=0");
            Assert.Equal("LiquidacionesArticulosEnvases.xlsx", ((FileContentResult)excel.Resultado).FileDownloadName);
            // The row lists full, empty and faulty figures; the fourth value is the single empty
            // bottle that is short.
            Assert.EndsWith("|Bidón 20 l|0|0|1|0|0|0", Excel(((FileContentResult)excel.Resultado).FileContents)[2]);
        }

        [Fact]
        public void VentasYCobrosPorReparto_DeFamiliasYEmpresas()
        {
            var norte = Reporte("ObtenerVentasYCobrosPorRepartos", "desde=" + desde, "hasta=" + hasta)["items"].Single();
            // Family sold 2420 and paid 2420 + 400 = 2820; the company sold 6000 and paid 3000.
            // The difference is sold minus collected: 8420 − 5820 = 2600.
            Assert.Equal("2420 6000 2820 3000 2600", norte["totalVendidoFamilia"] + " " + norte["totalVendidoEmpresa"] + " " + norte["totalCobradoFamilia"] + " " +
                norte["totalCobradoEmpresa"] + " " + norte["diferencia"]);
            Assert.EndsWith("|Total|2420|6000|8420|2820|3000|5820|2600", Excel(Archivo("POST", "ObtenerVentasYCobrosPorRepartosExcel", "desde=" + desde, "hasta=" + hasta))[2]);
        }

        [Fact]
        public void AntiguedadDeDeuda_TramosPorDiasDeVencida()
        {
            var r = Reporte("ObtenerAntiguedadDeDeudaDashboard");
            // The open invoices total 600 + 1210 + 4790 = 6600. Invoice 103 is not yet due, the
            // 1210 one is 12 days overdue and falls in the 30 bracket, and the 600 one is 64 days
            // overdue and falls in the 90 bracket, so each bracket covers the days up to its
            // label.
            Assert.Equal("6600 4790 1210 0 600", r["saldoFacturas"] + " " + r["saldoNoVencido"] + " " + r["saldo30Dias"] + " " + r["saldo60Dias"] + " " + r["saldo90Dias"]);
            Assert.Equal("María Gómez", (string)Reporte("ObtenerAntiguedadDeDeudaDashboard", "idsTipos[0]=1")["items"].Single()["cliente"]);
            // Filtering to type 1 leaves client 1, with 1810 = 1210 in the 30 bracket + 600 in the
            // 90 bracket.
            Assert.EndsWith("|1810|0|1210|0|600|0|0", Excel(Archivo("POST", "ObtenerAntiguedadDeDeudaExcel", "idsTipos[0]=1"))[1]);
        }

        [Fact]
        public void Clientes_ListaYCantidadesConFiltros()
        {
            var r = Reporte("ObtenerClientesDashboard", "incluirLista=true", "idsCondicionesIva[0]=1");
            // IVA condition 1 keeps only the company client, whose final balance 1790 matches the
            // account-status report.
            Assert.Equal("Panadería Trejo 1790", r["items"].Single()["nombreCliente"] + " " + r["items"][0]["saldoFinal"]);
            Assert.Equal("Empresa:1", string.Join(" ", r["cantidadPorTiposDeClientes"].Select(x => x["descripcion"] + ":" + x["valor"])));
            Assert.Equal(3, Excel(Archivo("POST", "ObtenerClientesExcel")).Count);
        }

        [Fact]
        public void PdfsDeCuentaCorriente()
        {
            // The account PDF for the company client ends on the same 1790 balance, printed in
            // Argentine number format.
            Assert.Contains("Saldo total: 1.790,00", TextoDePdf(Archivo("GET", "Reporte", "fechaDesde=" + hoy.AddDays(-20).ToString("dd/MM/yyyy"), "fechaHasta=" + hoy.ToString("dd/MM/yyyy"), "clienteId=2")));
            Assert.Contains("Saldo final 2.420,00 2.420,00 0,00", TextoDePdf(Archivo("GET", "ReporteConsumosCobros", "clienteId=1", "desde=" + hoy.AddDays(-20).ToString("dd/MM/yyyy"),
                "hasta=" + hoy.ToString("dd/MM/yyyy"))));
            // A 90-day range takes in both paper invoices: 1000 + 1210 − 400 collected = 1810.
            Assert.Contains("Cobrado: 400,00 - Saldo: 1.810,00", TextoDePdf(Archivo("GET", "ReporteFacturasYCobros", "clienteId=1", "desde=" + hoy.AddDays(-90).ToString("dd/MM/yyyy"),
                "hasta=" + hoy.ToString("dd/MM/yyyy"))));
        }

        [Fact]
        public void ResumenesDeCuentaEnLote()
        {
            var activados = Pedir("POST", "Clientes", "ObtenerClientesConGeneracionDeResumenDeCuentaActivada", "clientesIds[0]=1", "clientesIds[1]=2")["data"];
            // Client 1 has the account summary turned on in its billing data and client 2 does
            // not.
            Assert.Equal("1:True 2:False", string.Join(" ", activados.Select(x => x["clienteId"] + ":" + x["generaResumenDeCuentas"])));
            var r = Pedir("POST", "Reportes", "GenerarResumenesDeCuenta", "fechaDesde=" + desde, "fechaHasta=" + hasta, "clientesIds[0]=1", "clientesIds[1]=2");
            Assert.StartsWith("Archivos/ResumenesDeCuenta/Resumenes_", (string)r["fileName"]);
            // The file name is relative to the base directory. The ZIP holds two entries for this
            // selection.
            Assert.Equal(2, Zip(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)r["fileName"])).Count);
            // With no clients selected the action answers code 1.
            Assert.Equal(1, (int)Pedir("POST", "Reportes", "GenerarResumenesDeCuenta", "fechaDesde=" + desde, "fechaHasta=" + hasta)["code"]);
        }

        [Fact]
        public void PdfsDeFacturasDeLaHojaDeRutaYAlertasDeSusClientes()
        {
            var r = Pedir("POST", "Reportes", "GenerarPDFDeFacturasDeHojaDeRuta", "hojaDeRutaId=1");
            // Every invoice of the route sheet's clients goes in, the paper ones and 103 alike,
            // sorted by name.
            Assert.Equal(new[] { "Factura_101.pdf", "Factura_102.pdf", "Factura_103.pdf" }, Zip(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)r["fileName"])));
            var periodo = Pedir("GET", "Reportes", "GenerarPDFDeComprobantes", "desde=" + hoy.ToString("dd/MM/yyyy"), "hasta=" + hoy.ToString("dd/MM/yyyy"));
            // By period, today's range keeps only invoice 103, which the constructor made today.
            Assert.Equal(new[] { "Factura_103.pdf" }, Zip(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)periodo["fileName"])));
            Assert.Equal("No hay facturas para generar", (string)Pedir("POST", "Reportes", "GenerarPDFDeFacturasDeHojaDeRuta", "hojaDeRutaId=99")["msg"]);
            // The alert PDF lists client 1 as owing the one lent bottle.
            Assert.Contains("María Gómez Adeuda 1 Bidón 20 l", TextoDePdf(Archivo("GET", "ObtenerPdfAlertasClientesHojaDeRutas", "hojaDeRutaId=1")));
        }
    }
}
