/*
 * Exercises email delivery and a few back-office processes end to end, through the web controllers
 * and the scheduled jobs in Startup. Settings are written straight into the Configuraciones table.
 * Outgoing email goes either to an SMTP port on loopback that the test expects to fail, or to a
 * local HttpListener standing in for Mailgun that records each request path and body. Tests then
 * read the email queue through RepositoryEmails and follow each email's state from pending to
 * sent, sent with error or delivered. Two Excel-driven migrations and the daily balance capture
 * are checked through the rows they leave in the database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web.Mvc;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Implementations;
using DalveDor.BackEnd.DataRepository.Jobs;
using DalveDor.BackEnd.DataRepository.MongoDb.Repositories;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.MongoEntities;
using DalveDor.FrontEnd.WebUI.App_Start;
using Dapper;
using OfficeOpenXml;
using Xunit;

namespace DalveDor.Tests
{
    public class EmailsYProcesosTests
    {
        /// <summary>
        /// Fresh for each test, since xUnit builds a new instance of the class for every test
        /// method.
        /// </summary>
        private readonly Sitio sitio = new Sitio();
        private readonly RepositoryEmails repEmails = new RepositoryEmails();

        /// <summary>
        /// Inserts one key/value row over its own connection, which is disposed right after; the
        /// jobs and controllers under test pick their settings up from this table.
        /// </summary>
        private static void Configurar(string clave, string valor)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
                conexion.Execute("INSERT INTO Configuraciones (\"key\", \"value\") VALUES (@clave, @valor)", new { clave, valor });
        }

        /// <summary>An HTTP server in Mailgun's place that keeps each request's path and body; the settings point at it.</summary>
        private static HttpListener Mailgun(List<string> recibidos)
        {
            // Binding a TcpListener to port 0 lets the OS choose a free loopback port; the
            // listener is stopped at once so the HttpListener can claim that same port.
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)libre.LocalEndpoint).Port + "/";
            libre.Stop();
            var servidor = new HttpListener();
            servidor.Prefixes.Add(url);
            servidor.Start();
            // A background thread, so a listener still blocked in GetContext does not keep the
            // test process alive.
            new Thread(() =>
            {
                while (servidor.IsListening)
                {
                    // Once servidor.Stop() runs, GetContext throws; the empty catch swallows that,
                    // and the loop then ends because IsListening is false.
                    try
                    {
                        var c = servidor.GetContext();
                        // Each entry is the request path, a space, then the raw body, so tests can
                        // match the endpoint by prefix and the form fields by substring.
                        using (var cuerpo = new StreamReader(c.Request.InputStream))
                            recibidos.Add(c.Request.Url.AbsolutePath + " " + cuerpo.ReadToEnd());
                        // A JSON reply shaped like Mailgun's queued answer, so the sender treats
                        // the call as a success.
                        var respuesta = Encoding.UTF8.GetBytes("{\"message\":\"Queued. Thank you.\"}");
                        c.Response.ContentType = "application/json";
                        c.Response.OutputStream.Write(respuesta, 0, respuesta.Length);
                        c.Response.Close();
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
            foreach (var clave in new[] { "MAILGUN_PUBLICAPIKEY", "MAILGUN_SECRETAPIKEY" })
                Configurar(clave, "clave");
            Configurar("MAILGUN_DOMINIO", "mg.prueba");
            // The trailing v3/ plus the domain produce the request path /v3/mg.prueba/messages
            // that the second test checks.
            Configurar("MAILGUN_URL", url + "v3/");
            Configurar("EMAIL_ORIGEN", "dalvedor@prueba");
            return servidor;
        }

        [Fact]
        public void LaGeneracionDeHojasNotificaInicioYFin_ElEnvioDePendientesLosEnvia_UnFalloQuedaConSuError()
        {
            // Notifications go to this address, while SMTP points at port 1 on loopback, where the
            // test expects every send to fail.
            Configurar("EMAIL_NOTIFICACIONES_SISTEMA", "sistemas@localhost");
            Configurar("EMAIL_PROVEEDOR", "SMTP");
            Configurar("SMTP_SERVIDOR", "127.0.0.1");
            Configurar("SMTP_PUERTO", "1");
            Startup.JobGenerarHojasDeRutaDelDia();

            var pendientes = repEmails.ObtenerPorEstado(EstadoDeEmail.EstadoPendiente);
            // Ordering by subject length makes the comparison independent of query order: the
            // INICIO subject is shorter than the FINALIZADO one, so it comes first.
            Assert.Equal(new[] { "[Informacion] JobGenerarHojasDeRutaDelDia INICIO", "[Informacion] JobGenerarHojasDeRutaDelDia FINALIZADO" },
                         pendientes.Select(e => e.Asunto).OrderBy(a => a.Length));

            // Both queued notifications hit the failing SMTP server, so each ends in
            // EnviadoConError with its message stored, and the log count below matches those two
            // emails.
            Startup.EnviarEmailsPendientes();
            var conError = repEmails.ObtenerPorEstado(EstadoDeEmail.EnviadoConError);
            Assert.Equal(2, conError.Count);
            Assert.False(string.IsNullOrEmpty(conError[0].MensajeError));
            using (var conexion = BaseDeDatos.AbrirConexion())
                Assert.Equal(2, conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Logs WHERE entidad = 'EmailEnCola' AND tipoLog_ids = 4"));
        }

        [Fact]
        public void EmailDePruebaPorMailgun_ElWebhookLoDaPorEntregado_YUnComprobanteSeReenviaConSuAdjunto()
        {
            var recibidos = new List<string>();
            var servidor = Mailgun(recibidos);
            var admin = sitio.IniciarSesion("admin", "admin");
            try
            {
                // TestEmail sends at once instead of through the queue, so exactly one request
                // reaches the fake server; the '@' of the address appears percent-encoded in the
                // form body.
                Assert.Equal("OK! Email enviado", ((JsonResult)sitio.Pedir("GET", "Misc", "TestEmail", admin, "email=ana@prueba").Resultado).Data);
                Assert.StartsWith("/v3/mg.prueba/messages ", recibidos.Single());
                Assert.Contains("ana%40prueba", recibidos[0]);
                var prueba = repEmails.ObtenerPorEstado(EstadoDeEmail.EnviadoExitoso).Single();
                Assert.Equal("Email de prueba", prueba.Asunto);

                // The webhook is called with no session and moves the email to EstadoEntregado.
                sitio.Pedir("POST", "Misc", "MailgunNotification", null, "event=delivered", "email_id=" + prueba._id);
                Assert.True(repEmails.ObtenerPorId(prueba._id).Estado.EsIgual(EstadoDeEmail.EstadoEntregado));

                var pdf = Path.Combine(Path.GetTempPath(), "factura-123.pdf");
                File.WriteAllText(pdf, "%PDF-1.4");
                // A failed email carrying a PDF attachment and linked to invoice entity 123,
                // created now so that today's resend range picks it up.
                repEmails.Insertar(new EmailEnCola
                {
                    Origen = "dalvedor@prueba", Destinatarios = { "beto@prueba" }, Asunto = "Factura 123", ContenidoHTML = "<p>Su factura</p>",
                    PathsAdjuntos = { pdf }, Entidades = { new EntidadDeEmail { Entidad = EntidadesDeEmail.Factura, IdEntidad = 123 } },
                    FechaCreado = Misc.DateNow(), Estado = EstadoDeEmail.EnviadoConError, MensajeError = "Se ha generado un error"
                });
                var hoy = Misc.DateNow().ToString("dd/MM/yyyy");
                // Both ends of the range are today in dd/MM/yyyy; the reply lists each requeued
                // email by subject and recipient.
                var reenvio = sitio.Pedir("GET", "Misc", "ReenviarEmails", admin, "desde=" + hoy, "hasta=" + hoy).Json;
                Assert.Equal(0, (int)reenvio["error"]);
                Assert.StartsWith("Factura 123 a beto@prueba: encolado de nuevo", (string)reenvio["entidades"].Single());

                // Running the queue job sends the requeued email, and its attachment shows up in
                // the second recorded request as a part named after the file.
                EmailStaticJob.IniciarEnviosDeMails();
                Assert.Contains("filename=\"factura-123.pdf\"", recibidos[1]);
                Assert.Equal("Factura 123", repEmails.ObtenerPorEstado(EstadoDeEmail.EnviadoExitoso).Single().Asunto);
                // Without the email parameter the action answers with an error message instead of
                // sending.
                Assert.Equal("ERROR: El parámetro email no ha sido informado", ((JsonResult)sitio.Pedir("GET", "Misc", "TestEmail", admin).Resultado).Data);
            }
            finally
            {
                // Stopping in finally releases the port and ends the listener thread even when an
                // assertion fails.
                servidor.Stop();
            }
        }

        /// <summary>
        /// Writes the rows into sheet "Hoja1" of a new workbook at the temp path and returns that
        /// path. Cells are 1-based, so filas[0][0] lands in A1, and shorter rows simply leave their
        /// trailing cells empty.
        /// </summary>
        private static string Planilla(string nombre, params object[][] filas)
        {
            var ruta = Path.Combine(Path.GetTempPath(), nombre);
            using (var paquete = new ExcelPackage())
            {
                var hoja = paquete.Workbook.Worksheets.Add("Hoja1");
                for (var f = 0; f < filas.Length; f++)
                    for (var c = 0; c < filas[f].Length; c++)
                        hoja.Cells[f + 1, c + 1].Value = filas[f][c];
                File.WriteAllBytes(ruta, paquete.GetAsByteArray());
            }
            return ruta;
        }

        [Fact]
        public void MigraDosClientesDeTresYAsignaSaldosInicialesDesdeExcel()
        {
            var admin = sitio.IniciarSesion("admin", "admin");
            // A header row followed by three clients; the third has no name, so its migration
            // should fail.
            var clientes = Planilla("clientes.xlsx",
                new object[] { "NumeroExterno", "NombreCliente", "TipoCliente", "DniCuit", "CondicionIva", "Domicilio", "NumeroPuerta", "Reparto", "DiasDeVisita", "Telefono", "Email" },
                new object[] { 1001, "Panadería La Espiga", 2, "30712345678", 1, "San Martín", "450", null, "1,4", "3514445566", null },
                new object[] { 1002, "Juan Pérez", 1, "25123456", 5, null, null, null, null, null, "juan@prueba" },
                new object[] { 1003, null, 1, "27111222", 5 });
            var migracion = (List<ResultadoDeMigracionDeCliente>)((ViewResult)sitio.Pedir("GET", "Clientes", "MigrarClientesDesdeExcel", admin, "file=" + clientes).Resultado).Model;
            // Only the first row fills the address, visit days, billing and phone columns, so only
            // it reports all four sub-tables; the second, with no address, leaves TablaDomicilios
            // null.
            Assert.Equal(new[] { true, true, false }, migracion.Select(r => r.Migrado));
            Assert.Equal(new bool?[] { true, true, true, true }, new[] { migracion[0].TablaDomicilios, migracion[0].TablaVisitas, migracion[0].TablaFacturacion, migracion[0].TablaContactos });
            Assert.Null(migracion[1].TablaDomicilios);
            Assert.Equal("El nombre del cliente es obligatorio", migracion[2].MensajeError);

            // Row 1002 has no invoice number, and 9999 matches no migrated client, so that row
            // fails with the message checked below.
            var saldos = Planilla("saldos.xlsx", new object[] { "IdExterno", "SaldoInicial", "NroDeFactura" },
                new object[] { 1001, 1500.5, "A-0001-00000123" }, new object[] { 1002, -320 }, new object[] { 9999, 100 });
            var resultado = (List<SaldoInicialCliente_DTO>)((ViewResult)sitio.Pedir("GET", "Clientes", "EjecutarProcesoSaldoInicial", admin, "pathArchivo=" + saldos).Resultado).Model;
            Assert.Equal(new[] { true, true, false }, resultado.Select(s => s.Exitoso));
            Assert.Equal("No existe el cliente con número externo 9999", resultado[2].Errores);
            var repClientes = new Repository_Clientes();
            // IdGenerado links each migrated row to the client whose consumption balance now holds
            // its initial amount, 1500.5 and -320.
            Assert.Equal(1500.5m, repClientes.ObtenerSaldosDeCliente(migracion[0].IdGenerado).saldoCuentaConsumo);
            Assert.Equal(-320m, repClientes.ObtenerSaldosDeCliente(migracion[1].IdGenerado).saldoCuentaConsumo);

            // Importing the same sheet again is rejected row by row, because external number 1001
            // already exists.
            var repetida = (List<ResultadoDeMigracionDeCliente>)((ViewResult)sitio.Pedir("GET", "Clientes", "MigrarClientesDesdeExcel", admin, "file=" + clientes).Resultado).Model;
            Assert.Equal("Ya existe un cliente con el número externo 1001", repetida[0].MensajeError);
        }

        [Fact]
        public void GuardaElSaldoDeHoyDeCadaCliente_UnaVezPorDia()
        {
            var admin = sitio.IniciarSesion("admin", "admin");
            var repClientes = new Repository_Clientes();
            var ana = repClientes.Create_Cliente(new ClienteDTO { nombreCliente = "Ana" }, 0, false).id;
            var beto = repClientes.Create_Cliente(new ClienteDTO { nombreCliente = "Beto" }, 0, false).id;
            // A positive amount succeeds with result 0, while zero is rejected with a message.
            Assert.Equal(0, (int)sitio.Pedir("POST", "Clientes", "AsignarSaldoInicialAClienteConFacturaNoAfip", admin, "clienteId=" + ana, "saldoInicial=250").Json["result"]);
            Assert.Equal("El saldo inicial debe ser mayor que 0.",
                (string)sitio.Pedir("POST", "Clientes", "AsignarSaldoInicialAClienteConFacturaNoAfip", admin, "clienteId=" + beto, "saldoInicial=0").Json["message"]);

            // Running the capture twice must still leave one row per client for today, which the
            // query below confirms; Beto is captured with balance 0.
            Startup.JobCapturaDeSaldosDeClientes();
            Startup.JobCapturaDeSaldosDeClientes();
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var capturados = conexion.Query<SaldoCapturadoDeCliente>("SELECT * FROM SaldoCapturadoDeCliente ORDER BY clienteId").ToList();
                Assert.Equal(new[] { ana + " 250", beto + " 0" }, capturados.Select(s => s.clienteId + " " + s.saldoActual.ToString("0.##")));
                // The capture day is stored as today's yyyyMMdd digits read as an integer.
                Assert.Equal(Convert.ToInt32(Misc.DateNow().ToString("yyyyMMdd")), capturados[0].fechaNumericaDeSaldo);
            }
        }

        [Fact]
        public void FixRelevamientosConOtroCodigoEsIncorrecto()
        {
            var admin = sitio.IniciarSesion("admin", "admin");
            // Any code other than the accepted one yields "incorrecto", and the accepted one
            // yields an empty string.
            Assert.Equal("incorrecto", ((JsonResult)sitio.Pedir("GET", "Misc", "FixRelevamientos", admin, "codigo=1234").Resultado).Data);
            Assert.Equal("", ((JsonResult)sitio.Pedir("GET", "Misc", "FixRelevamientos", admin, "codigo=1984").Resultado).Data);
        }
    }
}
