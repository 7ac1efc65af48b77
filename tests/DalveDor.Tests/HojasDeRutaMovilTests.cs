/*
 * Integration tests that drive the HojasDeRuta actions of a Sitio through sitio.Pedir and check
 * the rows that result through direct SQL. The constructor logs in, seeds one route, one device,
 * three clients, one article and their balances, and adds the three clients to sheet 1. Repartir
 * runs one device round trip: it loads the sheet, downloads the device's SQLite file to a temp
 * path, writes the driver's work into that file, and uploads it as the request body. The tests
 * then call the unload, settlement, declaration, report and closing actions in that order and
 * compare totals. Some actions refuse to run until the earlier steps have happened.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using Dapper;
using DalveDor.BackEnd.DataRepository;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebUI;
using Unity;
using Xunit;

namespace DalveDor.Tests
{
    /// <summary>
    /// Route sheets on the handhelds: loading the sheet, the device's download and upload, the unload,
    /// the settlement, the cash declared, the closing and the capture of the settlements.
    /// </summary>
    public class HojasDeRutaMovilTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own Sitio and runs the
        /// seeding constructor again.
        /// </summary>
        private readonly Sitio sitio = new Sitio();
        /// <summary>
        /// Session value from the admin login, passed to every administrative action; the device's
        /// download and upload calls pass null instead.
        /// </summary>
        private readonly string admin;

        /// <summary>
        /// Route NORTE worked by device MOV1 on 13/12/2026: Ana (4 bottles a month free), Beto (owes 1000 and an invoice of 1500), Carla (owes 2 bottles lent).
        /// </summary>
        public HojasDeRutaMovilTests()
        {
            // The login must come first, because the AgregarClienteAHojaDeRuta requests at the end
            // of the constructor need this session.
            admin = sitio.IniciarSesion("admin", "admin");
            // The tests rely on these rows having id 1 (route, device, article, sheet) and on
            // clients Ana, Beto and Carla being ids 1, 2 and 3. The voucher range 100 to 104 is
            // inclusive, giving the 5 numbers counted later. The sheet starts in state 10 on
            // 13/12/2026, the same date the device download asks for.
            Ejecutar("INSERT INTO Repartos (nombreReparto, codigoReparto, repartidor_id) VALUES ('Norte', 'NORTE', 1); " +
                "INSERT INTO Moviles (descripcion, codigoIdentificacionDeMovil) VALUES ('Handheld', 'MOV1'); " +
                "INSERT INTO Clientes (nombreCliente, fechaIngreso, tipoCliente_ids, reparto_id) VALUES ('Ana', '2026-01-01', 1, 1), ('Beto', '2026-01-01', 1, 1), ('Carla', '2026-01-01', 1, 1); " +
                "INSERT INTO Articulos (nombreArticulo, codigoInterno, precioMaximo, stockActual) VALUES ('Bidón 20 l', 'B20', 1000, 100); " +
                "INSERT INTO ArticulosXAbonos_Disponibles (cliente_id, articulo_id, vigenciaDesde, vigenciaHasta, cantidad, precioExcendente) VALUES (1, 1, '2026-12-01', '2026-12-31', 4, 800); " +
                "INSERT INTO MovimientosCuentasConsumos (cliente_id, eventoDescripcion, tipoMovimientosCuentasConsumos_ids, fechaMovimiento, debitoCuenta, saldoAnterior, saldoActual) " +
                "VALUES (2, 'Venta', 1, '2026-12-01', 1000, 0, 1000); " +
                "INSERT INTO PrestamosDevoluciones (tipoAccion_ids, articulo_id, cantidad, cliente_id, fechaHora, usuario_id, clienteFactura_id) VALUES (1, 1, 2, 3, '2026-12-01', 1, 3); " +
                "INSERT INTO Facturas (nroFactura, cliente_id, fechaFactura, tipoFactura_ids, montoFacturaTotal) VALUES ('0001-00000001', 2, '2026-12-01', 1, 1500); " +
                "INSERT INTO RangosDeComprobantesFisicos (tipoDeComprobanteFisico_ids, prefijo, desde, hasta, fechaDeAlta, reparto_id) VALUES (1, 1, 100, 104, '2026-12-01', 1); " +
                "INSERT INTO HojasDeRuta (reparto_id, dia_ids, fechaRuta, estadoHojaDeRuta_ids, repartidor_id, movil_id) VALUES (1, 7, '2026-12-13', 10, 1, 1);");
            // Clients are added in the order 1, 2, 3; the first test expects the device file to
            // list them by orden in this same order.
            foreach (var cliente in new[] { 1, 2, 3 })
                sitio.Pedir("POST", "HojasDeRuta", "AgregarClienteAHojaDeRuta", admin, "cliente_id=" + cliente, "hojaDeRuta_id=1");
        }

        /// <summary>
        /// Without archivo the SQL runs on the main database; with a path it runs on that SQLite
        /// file, which is the device's downloaded copy. The whole string, which may hold several
        /// statements separated by semicolons, goes through one Execute call, and the connection is
        /// disposed afterwards.
        /// </summary>
        private static void Ejecutar(string sql, string archivo = null)
        {
            using (var conexion = archivo == null ? BaseDeDatos.AbrirConexion() : new SQLiteConnection("Data Source=" + archivo + ";Version=3;"))
            {
                conexion.Execute(sql);
            }
        }

        /// <summary>
        /// Returns the first column of the first row from the main database, converted by Dapper to
        /// T.
        /// </summary>
        private static T Valor<T>(string sql)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.ExecuteScalar<T>(sql);
            }
        }

        /// <summary>
        /// Sends the request to the HojasDeRuta controller with the admin session and returns the
        /// "codigo" field of its JSON; the tests treat 0 as accepted and 1 as refused.
        /// </summary>
        private int Codigo(string metodo, string accion, params string[] campos)
        {
            return (int)sitio.Pedir(metodo, "HojasDeRuta", accion, admin, campos).Json["codigo"];
        }

        /// <summary>
        /// Loads the sheet, plays the device (downloads its file, records Ana's sale of 6 with 1500 in cash and a loan, Beto's
        /// cheque of 1000, Carla absent, an expense of 200 noted "ida=&lt;vuelta", 1500 declared), uploads it and unloads the sheet.
        /// </summary>
        private string Repartir(string otros = "")
        {
            // The sheet must be loaded for the device before the download can serve it.
            Assert.Equal(0, Codigo("POST", "CargarHojaDeRutaMobile", "hojaDeRuta_id=1"));
            // GetTempFileName creates an empty file, which the downloaded bytes then overwrite.
            var archivo = Path.GetTempFileName();
            // The device identifies itself by its code MOV1 and by the date 20261213, which
            // matches the sheet's fechaRuta.
            File.WriteAllBytes(archivo, ((FileContentResult)sitio.Pedir("GET", "HojasDeRuta", "DescargarBaseDeDatos", null, "fecha=20261213", "codigoIdentificacionMovil=MOV1").Resultado).FileContents);
            // These writes go to the device file, not the server database. Every client is marked
            // visited with coordinates and Carla is marked absent. The caller's otros SQL is
            // appended after the last statement, so it runs in the same batch against the same
            // file.
            Ejecutar("UPDATE Clientes SET visitado = 1, visita_altitud = '-34.6', visita_longitud = '-58.4'; UPDATE Clientes SET ausente = 1 WHERE cliente_id = 3; " +
                "INSERT INTO VentasEntregas (cliente_id, articulo_id, cantidad) VALUES (1, 1, 6); INSERT INTO CobrosConsumos (cliente_id, montoCobrado, formaDePago_id) VALUES (1, 1500, 1); " +
                "INSERT INTO OperacionesDeEnvases (cliente_id, articulo_id, cantidad, tipoOperacion_id) VALUES (1, 1, 1, 1); " +
                "INSERT INTO ComprobantesFisicosUtilizados (cliente_id, tipoDeComprobanteFisico_ids, nroPrefijo, nroComprobante) VALUES (1, 1, 1, 100); " +
                "INSERT INTO Cheques (cheque_id, cliente_id, librador, nroCheque, nroSucursalBanco, banco_id, importe, fechaVencimiento) VALUES (7, 2, 'Beto SA', '123', '045', 1, 1000, '2026-12-30'); " +
                "INSERT INTO CobrosConsumos (cliente_id, montoCobrado, formaDePago_id, cheque_id) VALUES (2, 1000, 2, 7); " +
                "INSERT INTO GastosDeReparto (tipoGasto_id, montoGasto, descripcion) VALUES (1, 200, 'Nafta ida=<vuelta'); UPDATE HojasDeRuta SET montoDeclarado = 1500;" + otros, archivo);
            sitio.Cuerpo = File.ReadAllBytes(archivo);
            Assert.Equal(0, (int)sitio.Pedir("POST", "HojasDeRuta", "SubirBaseDeDatos", null, "hojaDeRutaId=1").Json["codigo"]);
            sitio.Cuerpo = null;
            // The path is returned so the caller can reopen the device file and inspect what it
            // held.
            return archivo;
        }

        [Fact]
        public void LaCargaYLaDescargaDelMovilRegistranLoQueHizoElRepartidor()
        {
            // Unloading a sheet never loaded is refused
            Assert.Equal(1, Codigo("POST", "DescargarHojaDeRutaMobile", "hojaDeRuta_id=1"));
            // Besides the shared round trip, Beto pays 600 in cash against his invoice 1.
            var archivo = Repartir("INSERT INTO CobrosFacturas (cliente_id, factura_id, montoCobrado, formaDePago_id) VALUES (2, 1, 600, 1);");
            // Reads the device file as downloaded, with the test's writes added, to check what the
            // server put in it.
            using (var movil = new SQLiteConnection("Data Source=" + archivo + ";Version=3;"))
            {
                Assert.Equal(new[] { "Ana", "Beto", "Carla" }, movil.Query<string>("SELECT nombreCliente FROM Clientes ORDER BY orden"));
                Assert.Equal(1000m, movil.ExecuteScalar<decimal>("SELECT saldoConsumos FROM Clientes WHERE cliente_id = 2"));
                Assert.Equal(4, movil.ExecuteScalar<int>("SELECT cantidad FROM ArticulosDeAbonos WHERE cliente_id = 1"));
                Assert.Equal(2, movil.ExecuteScalar<int>("SELECT cantidadAdeudada FROM PrestamosPendientes WHERE cliente_id = 3"));
                Assert.Equal("Administrador", movil.ExecuteScalar<string>("SELECT nombreApellido FROM UsuariosApp"));
                // The range 100 to 104 counted inclusively gives 5 available numbers.
                Assert.Equal(5, movil.ExecuteScalar<int>("SELECT COUNT(*) FROM NumerosDeComprobantesDisponibles"));
                // The device's copy of the invoice still shows 1500, because the 600 was recorded
                // only in its CobrosFacturas table.
                Assert.Equal(1500m, movil.ExecuteScalar<decimal>("SELECT saldoActual FROM Facturas WHERE cliente_id = 2"));
            }
            // After the upload the same unload that was refused at the start is accepted.
            Assert.Equal(0, Codigo("POST", "DescargarHojaDeRutaMobile", "hojaDeRuta_id=1"));

            // 6 bottles: 4 free, 2 at 1000, 1500 paid; Beto's cheque paid his 1000; Carla absent; the loan and the expense
            Assert.Equal("1-100 2000", Valor<string>("SELECT nroRemito || ' ' || montoVentaEntrega FROM VentasEntregas WHERE hojaRuta_id = 1"));
            // The sequence stores 100 as the last physical number used.
            Assert.Equal(100, Valor<int>("SELECT numero FROM SecuenciaDeComprobantesFisicos"));
            // Ana: the 2000 sale less the 1500 collected leaves 500.
            Assert.Equal(500m, Valor<decimal>("SELECT saldoActual FROM MovimientosCuentasConsumos WHERE cliente_id = 1 ORDER BY id DESC LIMIT 1"));
            // Beto: his 1000 debt less the 1000 cheque leaves 0.
            Assert.Equal(0m, Valor<decimal>("SELECT saldoActual FROM MovimientosCuentasConsumos WHERE cliente_id = 2 ORDER BY id DESC LIMIT 1"));
            // The device column montoCobrado arrives on the server as montoCobro, tied to sheet 1.
            Assert.Equal("600 1", Valor<string>("SELECT montoCobro || ' ' || hojaDeRuta_id FROM CobrosFacturas WHERE factura_id = 1"));
            // The cheque is fetched through the service resolved from the Unity container, for
            // client 2 in December, and there must be exactly one.
            var cheque = Bootstrapper._UnityConteiner.Resolve<IService_ChequesDepositos>().GetAllCheques(2, new DateTime(2026, 12, 1), new DateTime(2026, 12, 31)).Single();
            // totalUtilizado equals the importe because the whole cheque went to Beto's
            // consumption debt.
            Assert.Equal(new object[] { "123", "045", 1000m, 1000m }, new object[] { cheque.nroCheque, cheque.nroSucursalBanco, cheque.importe, cheque.totalUtilizado });
            Assert.Equal("Ausente", (string)sitio.Pedir("POST", "Movimientos", "ObtenerVisitasJson", admin, "cliente_id=3", "fechaDesde=01/12/2026", "fechaHasta=31/12/2026").Json["data"][0]["resultadoVisita"]);
            // The server's longitud comes from the device's visita_longitud.
            Assert.Equal("-58.4", Valor<string>("SELECT longitud FROM VisitasAClientes WHERE cliente_id = 1"));
            Assert.Equal(1, Valor<int>("SELECT cantidad FROM PrestamosDevoluciones WHERE cliente_id = 1 AND hojaDeRuta_id = 1"));
            Assert.Equal(200m, Valor<decimal>("SELECT monto FROM GastosReparto WHERE hojaDeRuta_id = 1"));
            // The sheet, seeded in state 10, is in state 30 after the unload.
            Assert.Equal(30, Valor<int>("SELECT estadoHojaDeRuta_ids FROM HojasDeRuta WHERE id = 1"));
        }

        [Fact]
        public void LaLiquidacionComparaLoCobradoConElEfectivoDeclarado()
        {
            // 1500 in cash less 200 of expenses is 1300 to hand in; Beto's invoice paid by cheque is collected too
            Repartir("INSERT INTO CobrosFacturas (cliente_id, factura_id, montoCobrado, formaDePago_id, cheque_id) VALUES (2, 1, 600, 2, 7);");
            // The unload's code is not checked here; it only has to bring the device data onto the
            // server.
            Codigo("POST", "DescargarHojaDeRutaMobile", "hojaDeRuta_id=1");
            // This declaration of 1250 replaces the 1500 the device declared.
            Assert.Equal(0, Codigo("POST", "RegistrarMontoDeclarado", "montoDeclarado=1250", "repartidor_id=1", "hojaDeRuta_id=1"));
            var liquidacion = sitio.Pedir("GET", "HojasDeRuta", "ObtenerLiquidacionDeHojaDeRuta", admin, "hojaDeRuta_id=1").Json["liquidacion"];
            // totalCobrado 3100 is 1500 from Ana plus the two cheque payments of 1000 and 600. The
            // difference is 1250 declared minus 1300 due, which gives -50.
            Assert.Equal(new[] { 3100m, 1000m, 600m, -50m }, new[] { (decimal)liquidacion["HojaDeRuta"]["totalCobrado"], (decimal)liquidacion["TotalesCobrosXMediosConsumos"]["montoCheques"],
                (decimal)liquidacion["TotalesCobrosXMediosFacturas"]["montoCheques"], (decimal)liquidacion["HojaDeRuta"]["diferencia"] });
            // Only Carla, who was marked absent, appears among the absent or unvisited clients.
            Assert.Equal("Carla", (string)liquidacion["ClientesAusentesNoVisitados"].Single()["nombreCliente"]);

            // A bill id that does not exist makes the whole declaration be refused.
            Assert.Equal(1, Codigo("POST", "RegistrarDeclaracionBilletes", "billetes[0].billete_id=99", "billetes[0].cantidad=1", "hojaDeRuta_id=1"));
            Assert.Equal(0, Codigo("POST", "RegistrarDeclaracionBilletes", "billetes[0].billete_id=1", "billetes[0].cantidad=1", "billetes[1].billete_id=4",
                "billetes[1].cantidad=3", "hojaDeRuta_id=1"));
            // After the accepted bill declaration the stored current difference of the sheet is 0.
            Assert.Equal(0m, Valor<decimal>("SELECT diferenciaActual FROM HojasDeRuta WHERE id = 1"));
            // The container management view for the sheet answers with code 0.
            Assert.Equal(0, Codigo("GET", "ObtenerGestionDeEnvases", "hojaDeRuta_id=1"));
        }

        [Fact]
        public void LaHojaCargadaLlevaLasUltimasFechasElSaldoDeNotasDeCreditoYElRemitoDelCliente()
        {
            // Beto gets billing data with conRemito 1. Row id 2 is the sale dated the 12th; it is
            // marked deleted, so the latest delivery expected is the 11th. The other last dates
            // are 10 (consumption payment), 9 (invoice payment), 8 (loan) and 7 (return). Of the
            // two credit notes, the 90 note is fully used and the 250.75 one unused, so the
            // balance is 250.75.
            Ejecutar("INSERT INTO DatosFacturacion (condicionIva_ids, tipoFactura_ids, conRemito) VALUES (5, 2, 1); UPDATE Clientes SET datosFacturacion_id = 1 WHERE id = 2; " +
                "INSERT INTO VentasEntregas (cliente_id, fechaVenta, fechaAlta) VALUES (2, '2026-12-11 10:00:00', '2026-12-11'), (2, '2026-12-12', '2026-12-12'); " +
                "UPDATE VentasEntregas SET eliminada = 1 WHERE id = 2; " +
                "INSERT INTO CobrosConsumos (cliente_id, fechaCobro, montoCobrado) VALUES (2, '2026-12-10', 100); " +
                "INSERT INTO CobrosFacturas (factura_id, fechaCobro, fechaAlta, montoCobro) VALUES (1, '2026-12-09', '2026-12-09', 100); " +
                "INSERT INTO PrestamosDevoluciones (tipoAccion_ids, articulo_id, cantidad, cliente_id, fechaHora, usuario_id) VALUES (1, 1, 1, 2, '2026-12-08', 1); " +
                "INSERT INTO Devoluciones (articulo_id, cantidadDevuelta, cliente_id, clienteFacturar_id, fechaDevolucion) VALUES (1, 1, 2, 2, '2026-12-07'); " +
                "INSERT INTO NotasDeCredito (cliente_id, fechaNotaDeCredito, montoCredito, utilizado) VALUES (2, '2026-12-07', 250.75, 0), (2, '2026-12-07', 90, 90);");
            // Same load and download as Repartir, without any device writes or upload.
            Assert.Equal(0, Codigo("POST", "CargarHojaDeRutaMobile", "hojaDeRuta_id=1"));
            var archivo = Path.GetTempFileName();
            File.WriteAllBytes(archivo, ((FileContentResult)sitio.Pedir("GET", "HojasDeRuta", "DescargarBaseDeDatos", null, "fecha=20261213", "codigoIdentificacionMovil=MOV1").Resultado).FileContents);
            using (var movil = new SQLiteConnection("Data Source=" + archivo + ";Version=3;"))
            {
                var beto = movil.QuerySingle("SELECT fechaUtlimaEntrega, fechaUltimoCobroConsumos, fechaUltimoCobroFactura, fechaUltimaEnvases, fechaUltimaDevoluciones, " +
                    "saldoNotasDeCredito, requiereRemito FROM Clientes WHERE cliente_id = 2");
                // Only the day of each date is compared, so the 10:00 time does not matter. The
                // es-AR culture prints the decimal with a comma, which gives 250,75.
                Assert.Equal("11 10 9 8 7 250,75 True", ((DateTime)beto.fechaUtlimaEntrega).Day + " " + ((DateTime)beto.fechaUltimoCobroConsumos).Day + " " +
                    ((DateTime)beto.fechaUltimoCobroFactura).Day + " " + ((DateTime)beto.fechaUltimaEnvases).Day + " " + ((DateTime)beto.fechaUltimaDevoluciones).Day + " " +
                    Convert.ToDecimal(beto.saldoNotasDeCredito).ToString(new System.Globalization.CultureInfo("es-AR")) + " " + Convert.ToBoolean(beto.requiereRemito));
                // Ana has no sales, so her last delivery date comes down as null.
                Assert.Null(movil.ExecuteScalar("SELECT fechaUtlimaEntrega FROM Clientes WHERE cliente_id = 1"));
            }
        }

        [Fact]
        public void UnCobroDeFacturaGuardaSusRetencionesYElChequeQueLoPago()
        {
            // Beto pays his invoice with 1000 in cash keeping 105 of IVA and 30 of IIBB, and a second one of 600 with a cheque of 600
            Ejecutar("INSERT INTO Facturas (nroFactura, cliente_id, fechaFactura, tipoFactura_ids, montoFacturaTotal) VALUES ('0001-00000002', 2, '2026-12-01', 1, 600);");
            // Invoice 1 of 1500 gets 1000 in cash with retentions of 105 and 30. Invoice 2 of 600
            // is paid in full with cheque 8.
            Repartir("INSERT INTO CobrosFacturas (cliente_id, factura_id, montoCobrado, formaDePago_id, retencionIVA, retencionIngresosBrutos) VALUES (2, 1, 1000, 1, 105, 30); " +
                "INSERT INTO Cheques (cheque_id, cliente_id, librador, nroCheque, nroSucursalBanco, banco_id, importe, fechaVencimiento) VALUES (8, 2, 'Beto SA', '124', '045', 1, 600, '2026-12-30'); " +
                "INSERT INTO CobrosFacturas (cliente_id, factura_id, montoCobrado, formaDePago_id, cheque_id) VALUES (2, 2, 600, 2, 8);");
            Assert.Equal(0, Codigo("POST", "DescargarHojaDeRutaMobile", "hojaDeRuta_id=1"));
            // 1500 - 1000 - 105 - 30 = 365 still pending.
            Assert.Equal(365m, Valor<decimal>("SELECT saldoPendiente FROM VIEW_Facturas WHERE id = 1"));
            Assert.Equal(0m, Valor<decimal>("SELECT saldoPendiente FROM VIEW_Facturas WHERE id = 2"));

            // Cash to hand in: Ana's 1500 and the invoice's 1000, less 200 of expenses
            Assert.Equal(0, Codigo("POST", "RegistrarMontoDeclarado", "montoDeclarado=2300", "repartidor_id=1", "hojaDeRuta_id=1"));
            var liquidacion = sitio.Pedir("GET", "HojasDeRuta", "ObtenerLiquidacionDeHojaDeRuta", admin, "hojaDeRuta_id=1").Json["liquidacion"];
            var facturas = liquidacion["TotalesCobrosXMediosFacturas"];
            var retenciones = liquidacion["Retenciones"];
            // The difference is 0 because 2300 matches the cash due. cobroReal 4100 is 1500 + 1000
            // (consumption cheque) + 1000 + 600, and the 135 of retentions is not part of it.
            Assert.Equal("1000 600 0 105 30 4100", facturas["montoEfectivo"] + " " + facturas["montoCheques"] + " " + liquidacion["HojaDeRuta"]["diferencia"] + " " +
                retenciones["retencionIVA"] + " " + retenciones["retencionIngresosBrutos"] + " " + retenciones["cobroReal"]);
            // Cheque 124 is fully used by the 600 paid on invoice 2.
            Assert.Equal(600m, (decimal)liquidacion["ChequesRegistrados"].Single(c => (string)c["nroCheque"] == "124")["totalUtilizado"]);
            Assert.Equal(0m, Valor<decimal>("SELECT diferenciaActual FROM HojasDeRuta WHERE id = 1"));

            // The daily report for 13/12 holds a single route cash box. Cash 2500 is 1500 + 1000,
            // cheques 1600 is 1000 + 600, and retentions 135 is 105 + 30.
            var caja = sitio.Pedir("POST", "Reportes", "ObtenerCajasDeRepartosPorDia", admin, "fechaDesde=2026-12-13", "fechaHasta=2026-12-13").Json["cajasDiarias"].Single();
            Assert.Equal("2500 1600 135", caja["montoEnEfectivo"] + " " + caja["montoEnCheques"] + " " + caja["montoEnRetenciones"]);
            // The cash box detail repeats the same retention figures as the settlement.
            retenciones = sitio.Pedir("GET", "Reportes", "ObtenerDetallesDeCaja", admin, "hojaDeRutaId=1").Json["detalle"]["retenciones"];
            Assert.Equal("105 30 4100", retenciones["retencionIVA"] + " " + retenciones["retencionIngresosBrutos"] + " " + retenciones["cobroReal"]);
        }

        [Fact]
        public void ElCierreSeConfirmaDespuesDeLaDescargaYLasHojasDelPeriodoSeCierran()
        {
            // The closing and the capture of the settlements, and the states changed in bulk
            Assert.Equal(1, Codigo("POST", "ConfirmarCierreDeHojaDeRuta", "hojaDeRuta_id=1"));
            // Beto pays 1000 in cash on invoice 1; no unload call follows in this test.
            Repartir("INSERT INTO CobrosFacturas (cliente_id, factura_id, montoCobrado, formaDePago_id) VALUES (2, 1, 1000, 1);");
            // The bulk change returns one result per id in request order: sheet 1 is accepted, and
            // the id 99, which matches no sheet, is refused. Sheet 1 reaches state 30 here.
            var estados = sitio.Pedir("POST", "HojasDeRuta", "CambiarDeEstadoHojaDeRuta", admin, "hojasDeRutas_ids[0]=1", "hojasDeRutas_ids[1]=99", "nuevoEstado=30");
            Assert.Equal(new[] { 0, 1 }, Newtonsoft.Json.Linq.JArray.FromObject(((JsonResult)estados.Resultado).Data).Select(x => (int)x["codigo"]));
            // Once the sheet is in state 30, the closing that was refused at the start is
            // accepted.
            Assert.Equal(0, Codigo("POST", "ConfirmarCierreDeHojaDeRuta", "hojaDeRuta_id=1"));
            // A range whose start falls after its end is refused.
            Assert.Equal(1, Codigo("GET", "CerrarHojasDeRutas", "desde=31/12/2026", "hasta=01/12/2026"));
            Assert.Equal(0, Codigo("GET", "CerrarHojasDeRutas", "desde=01/12/2026", "hasta=31/12/2026"));
            // Closing the period sets the sheet's cerrada flag.
            Assert.True(Valor<bool>("SELECT cerrada FROM HojasDeRuta WHERE id = 1"));
            Assert.Equal(0, Codigo("GET", "CapturarLiquidaciones", "desde=01/12/2026", "hasta=31/12/2026"));
            // The cash is Ana's 1500 and the invoice's 1000
            Assert.Equal("3500 2500", Valor<decimal>("SELECT totalCobrado FROM LiquidacionesHojasDeRuta WHERE hojaDeRuta_id = 1") + " " +
                Valor<decimal>("SELECT totalEfectivo FROM LiquidacionesHojasDeRuta WHERE hojaDeRuta_id = 1"));
        }
    }
}
