/*
 * Drives the billing workflow through the MVC controllers and the scheduled jobs: subscription
 * imputation, daily billing processes, invoices, AFIP authorisation, PDFs, credit notes,
 * collections, account statements and paper invoices. Each test starts from the constructor's
 * fixture of two clients on one electronic billing centre. Most tests call Facturar, which chains
 * Procesos (impute, sell, generate processes) with ProcesarFacturacion for one client. Controller
 * replies are turned into JTokens or view models and checked alongside direct SQL through Valor
 * and Insertar. With one subscription of 6050 and two bottles of 1210, a full invoice totals 8470,
 * and many assertions build on that figure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Mvc;
using Dapper;
using DalveDor.Backend.AgenciasDeCobros;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository;
using DalveDor.Common.Entities.Afip;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebUI.App_Start;
using DalveDor.FrontEnd.WebUI.Models.Pages;
using iTextSharp.text.pdf;
using Newtonsoft.Json.Linq;
using Xunit;
using static DalveDor.Tests.Sitio;

namespace DalveDor.Tests
{
    public class FacturacionTests
    {
        /// <summary>
        /// Read once when the class is first used; HOY is the dd/MM/yyyy form that every date field
        /// in the requests uses.
        /// </summary>
        private static readonly DateTime hoy = Misc.DateNow().Date;
        private static readonly string HOY = hoy.ToString("dd/MM/yyyy");
        private readonly Sitio sitio = new Sitio();
        private readonly string admin;
        /// <summary>
        /// Ids of the two clients, the bottle article and the billing centre, filled in by the
        /// constructor for each test instance.
        /// </summary>
        private readonly int inscripto, consumidor, agua, centro;

        /// <summary>
        /// An electronic billing centre (point of sale 3, company code 123); a Responsable Inscripto and a Consumidor Final, each
        /// with a subscription of 6050 (VAT 21 %) and a billing cycle that ends today. Bottles of water cost 1210 with VAT.
        /// </summary>
        public FacturacionTests()
        {
            admin = sitio.IniciarSesion("admin", "admin");
            // Insertar returns the new row's id, which is kept so the clients' billing data can
            // point at this centre.
            centro = Insertar("INSERT INTO CentrosDeFacturacion (razonSocial, cuit, tipoFacturacion_ids, puntoDeVenta, nombreArchivoCertificado, codigoEmpresaRapipago) " +
                "VALUES ('Aguas SA', '30-71234567-1', 1, '3', 'cert.pem', 123)");
            agua = Insertar("INSERT INTO Articulos (nombreArticulo, codigoInterno, precioMaximo, stockActual, tipoDeIva_consumidorFinal) VALUES ('Bidón 20 l', 'B20', 1210, 100, 5)");
            inscripto = Cliente("Panadería Trejo", 1, "30-70000001-5", null, centro);
            consumidor = Cliente("María Gómez", 2, null, "30555666", centro);
        }

        /// <summary>
        /// Creates billing data, a billing cycle, the client and one monthly subscription, and
        /// returns the client id. condicionIva is also written as tipoFactura_ids, so condition 1
        /// bills with invoice type 1 and condition 2 with type 2.
        /// </summary>
        private int Cliente(string nombre, int condicionIva, string cuit, string dni, int centroDeFacturacion)
        {
            var datos = Insertar("INSERT INTO DatosFacturacion (condicionIva_ids, tipoFactura_ids, razonSocial, cuit, dniPersona, centroFacturacion_id) VALUES (@condicionIva, " +
                "@condicionIva, @nombre, @cuit, @dni, @centroDeFacturacion)", new { condicionIva, nombre, cuit, dni, centroDeFacturacion });
            // Starting the cycle tomorrow and ending it today makes today the cycle's last day: on
            // the 15th this gives diaInicio 16 and diaFin 15, and on a month's last day diaInicio
            // becomes 1.
            Insertar("INSERT INTO CiclosDeFacturacion (datosFacturacion_id, diaInicio, diaFin, imputarAbonos, facturarAbonoEnFin) VALUES (@datos, @inicio, @fin, 1, 1)",
                new { datos, inicio = hoy.AddDays(1).Day, fin = hoy.Day });
            var id = Insertar("INSERT INTO Clientes (nombreCliente, fechaIngreso, tipoCliente_ids, datosFacturacion_id) VALUES (@nombre, '2020-01-01', 1, @datos)", new { nombre, datos });
            // 6050 is the subscription price with 21 % VAT included, that is 5000 net plus 1050
            // VAT.
            Insertar("INSERT INTO AbonosClientes (cliente_id, leyendaFactura, fechaVigencia, precio, cantidadAbonos, ivaNoExcentos) VALUES (@id, 'Abono mensual', '2020-01-01', 6050, 1, 5)",
                new { id });
            return id;
        }

        /// <summary>
        /// Fails the test on any controller error, then turns the JsonResult data into a JToken so
        /// reply fields can be indexed by name.
        /// </summary>
        private JToken Pedir(string metodo, string controlador, string accion, params string[] campos)
        {
            var r = sitio.Pedir(metodo, controlador, accion, admin, campos);
            Assert.Null(r.Error);
            return JToken.FromObject(((JsonResult)r.Resultado).Data);
        }

        /// <summary>
        /// Returns the model of a ViewResult cast to T; any other result type makes the cast throw.
        /// </summary>
        private T Vista<T>(string metodo, string controlador, string accion, params string[] campos)
        {
            return (T)((ViewResult)sitio.Pedir(metodo, controlador, accion, admin, campos).Resultado).Model;
        }

        /// <summary>
        /// Confirms a sale of the bottle article dated today with nothing collected on account;
        /// Codigo "0" is the success reply.
        /// </summary>
        private void Vender(int cliente, int cantidad)
        {
            Assert.Equal("0", (string)Pedir("POST", "VentasEntregas", "ConfirmarVentaEntrega", "Cliente_id=" + cliente, "FechaVentaEntrega=" + HOY, "MontoCobradoCuenta=0",
                "ArticulosVendidos[0].Articulo_id=" + agua, "ArticulosVendidos[0].Cantidad=" + cantidad)["Codigo"]);
        }

        // Imputes the month's subscriptions, sells 2 bottles to each client and makes today's processes
        private List<JToken> Procesos()
        {
            Assert.Equal("0", (string)Pedir("GET", "Facturacion", "ImputarAbonosDeClienteHoy")["error"]);
            Vender(inscripto, 2);
            Vender(consumidor, 2);
            Pedir("GET", "Facturacion", "GenerarProcesosFacturacionHoy");
            return Pedir("POST", "Facturacion", "ObtenerProcesos", "fecha=" + HOY, "estadoProceso=0", "tipoClienteId=0").ToList();
        }

        /// <summary>
        /// Picks this client's process from today's list, runs it for today and returns the id of
        /// the invoice it created.
        /// </summary>
        private long Facturar(int cliente)
        {
            var proceso = (long)Procesos().First(p => (int)p["cliente_id"] == cliente)["id"];
            var r = Pedir("POST", "Facturacion", "ProcesarFacturacion", "procesoId=" + proceso, "fecha=" + HOY);
            Assert.Equal("0", (string)r["error"]);
            return (long)r["facturas"];
        }

        [Fact]
        public void ProcesosDelDia_UnoPorClienteYFacturaSegunCondicionDeIva()
        {
            var procesos = Procesos();
            // Generating again must not add processes: the query still finds exactly two, one per
            // client.
            Pedir("GET", "Facturacion", "GenerarProcesosFacturacionHoy");
            Assert.Equal(2, Pedir("POST", "Facturacion", "ObtenerProcesos", "fecha=" + HOY, "estadoProceso=1", "tipoClienteId=0").Count());
            var proceso = (long)procesos.First(p => (int)p["cliente_id"] == consumidor)["id"];
            // The consumer's process has two items to invoice, the subscription and the bottles.
            Assert.Equal(2, Pedir("POST", "Facturacion", "ObtenerItemsAFacturar", "procesoId=" + proceso)["items"].Count());
            Assert.Equal("0", (string)Pedir("POST", "Facturacion", "ProcesarFacturacion", "procesoId=" + proceso, "fecha=" + HOY)["error"]);
            // Processing the same process a second time returns error "1", so no second invoice is
            // made.
            Assert.Equal("1", (string)Pedir("POST", "Facturacion", "ProcesarFacturacion", "procesoId=" + proceso, "fecha=" + HOY)["error"]);
            var factura = Valor<string>("SELECT tipoFactura_ids || ' ' || montoFacturaTotal || ' ' || montoFacturaIVA FROM Facturas WHERE cliente_id = @consumidor", new { consumidor });
            // 6050 + 2 × 1210 = 8470 in total; with 21 % VAT included, that is 7000 net and 1470
            // VAT. Type 2 follows the consumer's condition.
            Assert.Equal("2 8470 1470", factura);
            // Invoice 1 is the consumer's, the only invoice in this test, so its adjustment data
            // reports condition 2 and no type A invoice.
            Assert.Equal(2, (int)Pedir("GET", "Facturacion", "GetDataForCrearNuevoAjuste", "facturaId=1")["cliente"]["condicionIva_ids"]);
            Assert.False((bool)Pedir("GET", "Facturacion", "GetDataForCrearNuevoAjuste", "facturaId=1")["facturaA"]);
        }

        [Fact]
        public void FacturacionCompleta_AvanzaHastaElFinYNoFacturaDosVeces()
        {
            Procesos();
            Assert.Equal(0, (int)Pedir("GET", "Facturacion", "VerificarFechaDeFacturacion", "fecha=" + HOY)["errorCode"]);
            // A valid date gives errorCode 0 and the run then proceeds in the background, hence
            // the polling below.
            Assert.Equal(0, (int)Pedir("POST", "Facturacion", "InicarProcesoDeFacturacion", "fecha=" + HOY, "fechaFacturacion=" + HOY)["error"]);
            JToken avance = null;
            // Polls up to 100 times, 100 ms apart (about ten seconds), until the progress reports
            // state 4.
            for (var i = 0; i < 100 && (avance == null || (int)avance["estado"] != 4); i++, Thread.Sleep(100))
                avance = Pedir("GET", "Facturacion", "ObtenerAvanceDeProcesoDeFacturacion")["avance"];
            Assert.Equal("2 2 0", avance["totalProcesados"] + " " + avance["exitosos"] + " " + avance["errores"]);
            foreach (var cliente in new[] { inscripto, consumidor })
                Assert.Equal(cliente == inscripto ? "Factura A" : "Factura B", Valor<string>("SELECT tipoFactura FROM VIEW_Facturas WHERE cae IS NOT NULL AND cliente_id = @cliente", new { cliente }));
            // Yesterday's date is refused with errorCode 1.
            Assert.Equal(1, (int)Pedir("GET", "Facturacion", "VerificarFechaDeFacturacion", "fecha=" + hoy.AddDays(-1).ToString("dd/MM/yyyy"))["errorCode"]);
            // Every priced sold item must be linked to an invoice item, so nothing sold today is
            // left unbilled.
            Assert.Equal(0, Valor<int>("SELECT COUNT(*) FROM VIEW_ArticulosXVentasEntregas i WHERE precioUnitario > 0 AND NOT EXISTS (SELECT 1 FROM ItemsFacturas x WHERE x.articuloVendido_id = i.id)"));
        }

        [Fact]
        public void FacturaElectronica_AfipLaAutorizaUnaVezYSeConsulta()
        {
            var factura = Facturar(inscripto);
            Assert.Equal(factura, (long)Pedir("GET", "Facturacion", "SolicitarFacturaElectronica", "facturaId=" + factura));
            // A second request returns the same id, and the single-row query below shows that only
            // one authorisation was stored.
            Assert.Equal(factura, (long)Pedir("GET", "Facturacion", "SolicitarFacturaElectronica", "facturaId=" + factura));
            var cae = Valor<string>("SELECT caeAfip FROM ComprobantesFiscales");
            // The CAE is a 14-character code.
            Assert.Equal(14, cae.Length);
            var consulta = Pedir("GET", "Facturacion", "ObtenerComprobanteAfipEmitidoEnAfip", "facturaId=" + factura);
            // Querying AFIP for the issued voucher returns the stored CAE and voucher type 1.
            Assert.Equal(cae + " 1", consulta["CodAutorizacion"] + " " + consulta["CbteTipo"]);
            // The centre's last type A number advances to the authorised voucher number.
            Assert.Equal(Valor<long>("SELECT numeroDeComprobanteAfip FROM ComprobantesFiscales"), Valor<long>("SELECT ultimoFacturaA FROM CentrosDeFacturacion"));
            Assert.Equal("3", Vista<TokenAcceso_DTO>("GET", "Facturacion", "ConfiruguracionFacturaElectronica", "centroDeFacturacionId=" + centro).PuntoDeVenta);
        }

        [Fact]
        public void FacturaElectronica_SinPuntoDeVentaNoSeAutoriza()
        {
            var factura = Facturar(inscripto);
            using (var conexion = BaseDeDatos.AbrirConexion())
                conexion.Execute("UPDATE CentrosDeFacturacion SET puntoDeVenta = NULL");
            Assert.False((bool)Pedir("GET", "Facturacion", "SolicitarFacturaElectronica", "facturaId=" + factura));
            Assert.Single(Pedir("POST", "Facturacion", "BuscarFacturas", "soloConErrores=true", "fechaDesde=" + HOY, "fechaHasta=" + HOY)["facturas"]);
        }

        [Fact]
        public void PdfDeFactura_MuestraElCaeYElCodigoDeBarrasDe007()
        {
            var factura = Facturar(inscripto);
            Pedir("GET", "Facturacion", "SolicitarFacturaElectronica", "facturaId=" + factura);
            var ruta = Valor<string>("SELECT pathFactura FROM Facturas");
            var texto = TextoDePdf(File.ReadAllBytes(ruta));
            // The expected payment code is rebuilt from the centre's company code "123", the
            // client, the invoice, its 8470 total and a due date ten days out.
            var codigo = new GeneradorDeCodigoDeBarras().ObtenerCodigoDeBarras("123", inscripto, factura, 8470m, hoy.AddDays(10)).codigoDeBarras;
            Assert.Contains("CAE: " + Valor<string>("SELECT caeAfip FROM ComprobantesFiscales"), texto);
            Assert.Contains("Código de pago: " + codigo, texto);
            // Deleting the PDF removes the file, and generating it again writes it back at the
            // same stored path.
            Assert.Equal(0, (int)Pedir("POST", "Facturacion", "EliminarPdfDeFactura", "facturaId=" + factura)["errorCode"]);
            Assert.False(File.Exists(ruta));
            Assert.Equal(factura, (long)Pedir("GET", "Facturacion", "GenerarFacturaPdf", "facturaId=" + factura));
            Assert.True(File.Exists(ruta));
        }

        /// <summary>
        /// Reads the first page's content stream and joins, with spaces, the literal strings drawn
        /// by each Tj operator. ISO-8859-1 maps each byte to one character, so accented text
        /// written as single bytes, such as "Código", can still be matched.
        /// </summary>
        private static string TextoDePdf(byte[] pdf)
        {
            var lector = new PdfReader(pdf);
            var contenido = Encoding.GetEncoding("ISO-8859-1").GetString(lector.GetPageContent(1));
            return string.Join(" ", Regex.Matches(contenido, @"\((.*?)\)Tj").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void AjusteDeFacturacion_NotaDeCreditoAutorizadaConSuPdf()
        {
            var factura = Facturar(inscripto);
            // Without items, the adjustment is rejected with errorCode 1.
            Assert.Equal(1, (int)Pedir("POST", "Facturacion", "CrearNuevoAjusteFacturacion", "factura_id=" + factura, "tipoAjuste_ids=1")["errorCode"]);
            // One returned bottle at 1210 with factor 0.21; the reply's fila.id is the new
            // adjustment's id.
            var ajuste = (long)Pedir("POST", "Facturacion", "CrearNuevoAjusteFacturacion", "factura_id=" + factura, "tipoAjuste_ids=1", "textoEnMovimiento=Bidón devuelto",
                "ItemsFacturacion[0].articulo_id=" + agua, "ItemsFacturacion[0].cantidad=1", "ItemsFacturacion[0].precioUnitario=1210", "ItemsFacturacion[0].factorIVA=0.21")["fila"]["id"];
            Assert.Equal(0, (int)Pedir("POST", "Facturacion", "SolicitarFacturaElectronicaAjuste", "ajusteId=" + ajuste)["errorCode"]);
            Assert.Equal(ajuste, (long)Pedir("POST", "Facturacion", "BuscarFacturas", "soloConErrores=false", "fechaDesde=" + HOY, "fechaHasta=" + HOY)["ajustesFacturacion"].Single()["id"]);
            var ajustes = Pedir("POST", "Facturacion", "ObtenerHistorialDeFacturas", "cliente_id=" + inscripto, "fechaDesde=" + HOY, "fechaHasta=" + HOY)["ajustesFacturacion"];
            // The adjustment is voucher type 3 for 1210, and its item takes the article's name.
            Assert.Equal("3 1210 Bidón 20 l", ajustes[0]["tipoComprobanteAfipAjuste"] + " " + ajustes[0]["totalAjuste"] + " " +
                Valor<string>("SELECT descriptionItem FROM ItemsAjusteFacturacion"));
            Assert.True(File.Exists((string)ajustes[0]["pathArchivo"]));
            // The credit note lowers what the invoice owes, as it lowers the billing account
            Assert.Equal(8470m - 1210m, Valor<decimal>("SELECT saldoPendiente FROM VIEW_Facturas WHERE id = @factura", new { factura }));
            // Regenerating must not add a fiscal record: there is still exactly one linked to an
            // adjustment.
            Assert.Equal(0, (int)Pedir("POST", "Facturacion", "RegenerarComprobanteDeAjusteDeFacturacion", "ajusteId=" + ajuste)["errorCode"]);
            Assert.Equal(1, Valor<int>("SELECT COUNT(*) FROM ComprobantesFiscales WHERE ajusteFacturacion_id IS NOT NULL"));
        }

        [Fact]
        public void CobroDeFacturaEnLaVenta_SeRegistraComoCobroDeLaFactura()
        {
            var factura = Facturar(consumidor);
            // Collects 500 against the invoice as part of a sale to the same client.
            Assert.Equal("0", (string)Pedir("POST", "VentasEntregas", "ConfirmarVentaEntrega", "Cliente_id=" + consumidor, "FechaVentaEntrega=" + HOY,
                "CobrosFactuas[0].Factura_id=" + factura, "CobrosFactuas[0].MontoCobrado=500", "CobrosFactuas[0].formaDeCobro=1")["Codigo"]);
            var cobro = Pedir("GET", "Facturacion", "ObtenerCobrosDeFacturas", "facturaId=" + factura)["cobros"].Single();
            Assert.Equal(500m, (decimal)cobro["montoCobro"]);
            var recibo = (FileContentResult)sitio.Pedir("GET", "VentasEntregas", "ObtenerReciboDeCobroDeFactura", admin, "idCobroConsumo=" + cobro["id"]).Resultado;
            Assert.Contains("Cliente: María Gómez", TextoDePdf(recibo.FileContents));
            // The receipt names the amount and the invoice by type and number, or by id when the
            // invoice has no number.
            Assert.Contains("$ 500,00 a cuenta de la " + Valor<string>("SELECT tipoFactura || ' ' || IFNULL(nroFactura, id) FROM VIEW_Facturas"), TextoDePdf(recibo.FileContents));
            // An unknown collection id makes the action fail with this message.
            Assert.Equal("No existe el cobro de factura 99", sitio.Pedir("GET", "VentasEntregas", "ObtenerReciboDeCobroDeFactura", admin, "idCobroConsumo=99").Error.Message);
            // The billing balance is the 8470 invoice less the 500 collected, which leaves 7970.
            Assert.Equal(7970m, Vista<Movimientos_Buscar>("GET", "Movimientos", "BuscarMovimientos", "cliente_id=" + consumidor).SaldoFacturacion);
        }

        [Fact]
        public void NotaDeCredito_SeImputaALaFacturaYElSaldoLaSigue()
        {
            var factura = Facturar(consumidor);
            // With no credit note to impute, the reply is errorCode 1.
            Assert.Equal(1, (int)Pedir("POST", "Facturacion", "ImputarNotasDeCreditos", "cliente_id=" + consumidor)["errorCode"]);
            Pedir("POST", "NotasDeCredito", "CrearNotaDeCredito", "descipcion=Bonificación", "cliente_id=" + consumidor, "monto=1000");
            Assert.Equal(0, (int)Pedir("POST", "Facturacion", "ImputarNotasDeCreditos", "cliente_id=" + consumidor)["errorCode"]);
            // The 1000 credit note is recorded as a single collection on the invoice.
            Assert.Equal(1000m, (decimal)Pedir("GET", "Facturacion", "ObtenerCobrosDeFacturas", "facturaId=" + factura)["cobros"].Single()["montoCobro"]);
            var saldos = Vista<Movimientos_Buscar>("GET", "Movimientos", "BuscarMovimientos", "cliente_id=" + consumidor);
            // Consumption is 0 because the invoice offsets the subscription and the sale, while
            // billing falls from 8470 to 7470.
            Assert.Equal("0 7470", saldos.SaldoConsumos + " " + saldos.SaldoFacturacion);
            // The note is fully used, so nothing remains available.
            Assert.Equal(0m, Vista<List<VIEW_NotasDeCredito_DTO>>("POST", "Facturacion", "BuscarNotasDeCreditoCliente", "cliente_id=" + consumidor, "fechaDesde=" + HOY,
                "fechaHasta=" + HOY).Single().disponible);
        }

        [Fact]
        public void FacturarVentasYArticulos_CadaCargoUnaVez()
        {
            // Two sales of 1 and 2 bottles, worth 1210 and 2420, each to be billed separately.
            Vender(consumidor, 1);
            Vender(consumidor, 2);
            var ventas = Valor<string>("SELECT group_concat(id) FROM VentasEntregas").Split(',');
            Assert.Equal(0, (int)Pedir("POST", "Facturacion", "FacturarVentas", "ventasIds[0]=" + ventas[0], "clienteId=" + consumidor)["errorCode"]);
            // Billing the same sale again is rejected with errorCode 1, and the same holds for the
            // article below.
            Assert.Equal(1, (int)Pedir("POST", "Facturacion", "FacturarVentas", "ventasIds[0]=" + ventas[0], "clienteId=" + consumidor)["errorCode"]);
            var item = Valor<long>("SELECT id FROM ArticulosXVentasEntregas WHERE ventaEntrega_id = @venta", new { venta = ventas[1] });
            Assert.Equal(0, (int)Pedir("POST", "Facturacion", "FacturarArticulosVendidos", "articulosVendidosIds[0]=" + item, "clienteId=" + consumidor, "fecha=" + HOY)["errorCode"]);
            Assert.Equal(1, (int)Pedir("POST", "Facturacion", "FacturarArticulosVendidos", "articulosVendidosIds[0]=" + item, "clienteId=" + consumidor, "fecha=" + HOY)["errorCode"]);
            // Two invoices, one for each sale.
            Assert.Equal(new[] { 1210m, 2420m }, Pedir("POST", "Facturacion", "ObtenerHistorialDeFacturas", "cliente_id=" + consumidor, "fechaDesde=" + HOY, "fechaHasta=" + HOY)["facturas"]
                .Select(f => (decimal)f["montoFacturaTotal"]).OrderBy(m => m));
            Assert.Equal(2, Pedir("POST", "Facturacion", "BuscarFacturas", "soloConErrores=false", "fechaDesde=" + HOY, "fechaHasta=" + HOY)["facturas"].Count());
            // With no contact flagged for fiscal vouchers there is no recipient, so the reply is
            // errorCode 1; once one is inserted, the mail is queued with the PDF attached.
            Assert.Equal(1, (int)Pedir("POST", "Facturacion", "EnviarFacturaPorMail", "facturaId=1")["errorCode"]);
            Insertar("INSERT INTO DatosDeContactosDeCliente (nombrePersona, email, cliente_id, porComprobantesFiscales) VALUES ('María', 'maria@example.com', @consumidor, 1)", new { consumidor });
            Assert.Equal(0, (int)Pedir("POST", "Facturacion", "EnviarFacturaPorMail", "facturaId=1")["errorCode"]);
            Assert.Contains("Factura_1.pdf", Valor<string>("SELECT PathsAdjuntos FROM EmailEnCola WHERE Destinatarios LIKE '%maria@example.com%'"));
        }

        [Fact]
        public void EstadoDeCuenta_LosDosLibrosYSusDetalles()
        {
            var factura = Facturar(inscripto);
            var resultado = Vista<Movimientos_Result>("POST", "Movimientos", "BuscarMovimientos", "ClienteModelo.id=" + inscripto,
                "fechaDesde=" + hoy.ToString("yyyy-MM-dd"), "fechaHasta=" + hoy.ToString("yyyy-MM-dd"));
            // In the consumption ledger, the subscription (6050) and the sale (2420) are debits
            // and the 8470 invoice is a credit, netting to zero.
            Assert.Equal(new[] { 6050m, 2420m, -8470m }, resultado.MovimientosConsumos.Select(m => (m.debitoCuenta ?? 0) - (m.creditoCuenta ?? 0)));
            var movimiento = resultado.MovimientosFacturacion.Single();
            Assert.Equal(8470m, movimiento.saldoActual);
            // The invoice has two items, the subscription and the bottles.
            Assert.Equal(2, Vista<List<VIEW_ItemsFacturas_DTO>>("POST", "Movimientos", "ObtenerDetallesDeMovimientoFactura", "movimiento_id=" + movimiento.id).Count);
            // The second consumption movement is the sale, whose detail is a single line of 2
            // bottles.
            var venta = resultado.MovimientosConsumos[1].id;
            Assert.Equal(2, Vista<List<VIEW_ArticulosXVentasEntregas_DTO>>("POST", "Movimientos", "ObtenerDetallesDeMovimiento", "movimiento_id=" + venta).Single().cantidad);
            Assert.Single(Vista<CuentaCorriente_Facturas>("POST", "Movimientos", "ObtenerHistorialDeFacturas", "cliente_id=" + inscripto, "fechaDesde=" + HOY, "fechaHasta=" + HOY).Facturas);
            Assert.Equal(0, (int)Pedir("GET", "Movimientos", "RecalcularMovimientos", "clienteId=" + inscripto)["error"]);
            Assert.Equal("0", (string)Pedir("POST", "Movimientos", "ObtenerDisponibles", "cliente_id=" + inscripto, "fechaDesde=" + HOY, "fechaHasta=" + HOY)["error"]);
        }

        [Fact]
        public void AjusteDeCuenta_SeCreaYSeEncuentra()
        {
            // A zero amount is rejected with ErrorCode 1.
            Assert.Equal(1, (int)Pedir("POST", "AjustesCuenta", "CrearAjuste", "cliente_id=" + inscripto, "tipoAjuste_ids=2", "montoAjuste=0")["ErrorCode"]);
            Assert.Equal(0, (int)Pedir("POST", "AjustesCuenta", "CrearAjuste", "cliente_id=" + inscripto, "tipoAjuste_ids=2", "montoAjuste=300", "textoEnMovimiento=Flete",
                "fechaAjuste=" + HOY)["ErrorCode"]);
            var ajuste = Pedir("POST", "AjustesCuenta", "BuscarAjustes", "desde=" + HOY, "hasta=" + HOY, "clienteId=" + inscripto)["ajustes"].Single();
            // Adjustment type 2 reads back as a debit note of 300, and the consumption balance
            // rises by the same amount.
            Assert.Equal("Nota de débito 300", ajuste["tipoAjuste"] + " " + ajuste["montoAjuste"]);
            Assert.Equal(300m, Vista<Movimientos_Buscar>("GET", "Movimientos", "BuscarMovimientos", "cliente_id=" + inscripto).SaldoConsumos);
        }

        [Fact]
        public void FacturasEnPapel_SeNumeranYSeDescarganSusPdfs()
        {
            // A second centre billing on paper, with point of sale 7, and a client that has
            // neither CUIT nor DNI.
            var papel = Insertar("INSERT INTO CentrosDeFacturacion (razonSocial, cuit, tipoFacturacion_ids, puntoDeVenta, codigoEmpresaRapipago) VALUES ('Papel SRL', '30-2', 2, '7', 124)");
            var kiosco = Cliente("Kiosco", 2, null, null, papel);
            Vender(kiosco, 1);
            Vender(kiosco, 1);
            foreach (var venta in Valor<string>("SELECT group_concat(id) FROM VentasEntregas").Split(','))
                Pedir("POST", "Facturacion", "FacturarVentas", "ventasIds[0]=" + venta, "clienteId=" + kiosco);
            // Both invoices are pending numbering for voucher type 6 at this centre.
            var pendientes = Pedir("POST", "ComprobantesFisicos", "BuscarComprobantesPapel", "fechaDesde=" + HOY, "fechaHasta=" + HOY, "centroId=" + papel, "tipoComprobanteId=6",
                "soloPendientes=true")["comprobantes"].Select(c => (long)c["id"]).ToList();
            Assert.Equal(2, pendientes.Count);
            Assert.Equal(0, (int)Pedir("POST", "ComprobantesFisicos", "AsignarNumeracionAComprobantes", "comprobantes[0].comprobanteId=" + pendientes[0], "comprobantes[0].nroAsignado=1",
                "comprobantes[0].fecha=" + HOY, "comprobantes[1].comprobanteId=" + pendientes[1], "comprobantes[1].nroAsignado=2", "comprobantes[1].fecha=" + HOY)["resultCode"]);
            // Number 1 is already taken, so assigning it to the other invoice fails with
            // resultCode 1.
            Assert.Equal(1, (int)Pedir("POST", "ComprobantesFisicos", "AsignarNumeracionAComprobantes", "comprobantes[0].comprobanteId=" + pendientes[1], "comprobantes[0].nroAsignado=1",
                "comprobantes[0].fecha=" + HOY)["resultCode"]);
            // A number is the point of sale padded to 4 digits and the sequence padded to 8, so 7
            // and 1 give 0007-00000001; the centre's last B number becomes 2.
            Assert.Equal("0007-00000001,0007-00000002 2", Valor<string>("SELECT group_concat(nroFactura) FROM Facturas") + " " + Valor<int>("SELECT ultimoFacturaB FROM CentrosDeFacturacion WHERE id = @papel", new { papel }));
            var pdf = (FileContentResult)sitio.Pedir("GET", "ComprobantesFisicos", "DescargarIntervalo", admin, "desde=1", "hasta=2", "centroDeFacturacionId=" + papel, "tipoComprobanteId=6").Resultado;
            // The interval 1 to 2 downloads one PDF with a page for each invoice.
            Assert.Equal(2, new PdfReader(pdf.FileContents).NumberOfPages);
        }

        [Fact]
        public void ProcesosProgramados_J2ImputaYGeneraProcesos_J3Factura()
        {
            // Cycle 1, the inscripto's because it was inserted first, now starts today and ended
            // yesterday, while the consumer's cycle still ends today.
            using (var conexion = BaseDeDatos.AbrirConexion())
                conexion.Execute("UPDATE CiclosDeFacturacion SET diaInicio = @dia, diaFin = @fin WHERE id = 1", new { dia = hoy.Day, fin = hoy.AddDays(-1).Day });
            Vender(consumidor, 1);
            Startup.JobImputacionDeAbonosProcesosDeFacturacion();
            // After the job, only the inscripto has a sale of the 6050 subscription amount.
            Assert.Equal(new[] { inscripto }, Valor<string>("SELECT group_concat(cliente_id) FROM VentasEntregas WHERE montoVentaEntrega = 6050").Split(',').Select(int.Parse));
            // Only the consumer gets a process for today.
            Assert.Equal(new[] { consumidor }, Pedir("POST", "Facturacion", "ObtenerProcesos", "fecha=" + HOY, "estadoProceso=1", "tipoClienteId=0").Select(p => (int)p["cliente_id"]));
            Startup.JobFacturacion();
            // The billing job invoices the consumer's pending process electronically for 1210, the
            // single bottle sold.
            Assert.Equal("2 1210", Valor<string>("SELECT tipoFactura_ids || ' ' || montoFacturaTotal FROM Facturas WHERE cliente_id = @consumidor AND facturaElectronica_id IS NOT NULL", new { consumidor }));
        }
    }
}
