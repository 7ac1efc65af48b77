/*
 * Checks the client web portal, publications for clients and file attachments through Sitio. The
 * constructor writes fixture rows straight into the database with Insertar. It creates two
 * clients, each with a web user, a sale, a visit, a consumption debit, a collection, a technical
 * service and an invoice whose PDF is a small temporary file. It then has the administrator grant
 * the portal role its menu options and logs in Trejo's web user. Portal sends requests as that
 * user, so the portal tests check that Trejo sees his own data and is refused Gómez's.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using Dapper;
using DalveDor.BackEnd.DataRepository;
using DalveDor.FrontEnd.WebUI.Models.Pages;
using Newtonsoft.Json.Linq;
using Xunit;
using static DalveDor.Tests.Sitio;

namespace DalveDor.Tests
{
    /// <summary>
    /// The client portal, the publications for clients and the attachments.
    /// </summary>
    public class PortalClientesTests
    {
        /// <summary>
        /// Every portal query covers December 2026, which holds every fixture date.
        /// </summary>
        private const string PERIODO_DESDE = "desde=01/12/2026", PERIODO_HASTA = "hasta=31/12/2026";
        private readonly Sitio sitio = new Sitio();
        private readonly string admin, trejoWeb;
        private readonly int trejo, gomez;
        /// <summary>
        /// Each client's invoice and sale ids are kept so tests can ask for their own documents and
        /// for the other client's.
        /// </summary>
        private readonly long facturaTrejo, facturaGomez, ventaTrejo, ventaGomez;

        /// <summary>
        /// Trejo and Gómez, each with a web user of the Cliente role (300), a sale with its remito on route 1's sheet, a
        /// collection, an invoice and a technical service; the administrator grants the role the portal's options.
        /// </summary>
        public PortalClientesTests()
        {
            admin = sitio.IniciarSesion("admin", "admin");
            trejo = Insertar("INSERT INTO Clientes (nombreCliente, fechaIngreso) VALUES ('Panadería Trejo', '2026-01-01')");
            gomez = Insertar("INSERT INTO Clientes (nombreCliente, fechaIngreso) VALUES ('Oficina Gómez', '2026-01-01')");
            var articulo = Insertar("INSERT INTO Articulos (nombreArticulo, codigoInterno, precioMaximo) VALUES ('Bidón 20 l', 'B20', 1000)");
            var reparto = Insertar("INSERT INTO Repartos (nombreReparto, codigoReparto, repartidor_id) VALUES ('Norte', 'N', 1)");
            // The sheet is dated 13 December 2026, the same date as every visit, sale, collection
            // and invoice below.
            var hoja = Insertar("INSERT INTO HojasDeRuta (reparto_id, dia_ids, fechaRuta, estadoHojaDeRuta_ids) VALUES (@reparto, 7, '2026-12-13', 10)", new { reparto });
            foreach (var cliente in new[] { trejo, gomez })
            {
                // Each web user is tied to its client through cliente_id and uses the password
                // pan. Role 300 is the role the portal options are granted to.
                var usuario = Insertar("INSERT INTO Usuarios (nombreApellido, userName, password, cliente_id) VALUES ('web', @nombre, 'pan', @cliente)",
                    new { nombre = "web" + cliente, cliente });
                Insertar("INSERT INTO RolesXUsuarios (usuario_id, rol_id) VALUES (@usuario, 300)", new { usuario });
                var visita = Insertar("INSERT INTO VisitasAClientes (cliente_id, hojaDeRuta_id, fechaHora) VALUES (@cliente, @hoja, '2026-12-13 10:00:00')", new { cliente, hoja });
                // Amounts scale with the client id at 1000 per unit, and the item quantity is the
                // id itself. The tests' 1000 and 1 for Trejo rely on Trejo being client 1.
                var venta = Insertar("INSERT INTO VentasEntregas (cliente_id, fechaVenta, fechaAlta, montoVentaEntrega, hojaRuta_id, visita_id, nroRemito) " +
                    "VALUES (@cliente, '2026-12-13', '2026-12-13', @monto, @hoja, @visita, @remito)", new { cliente, monto = 1000 * cliente, hoja, visita, remito = "R-" + cliente });
                Insertar("INSERT INTO ArticulosXVentasEntregas (ventaEntrega_id, tipoItem_id, articulo_id, precioUnitario, cantidad) VALUES (@venta, 1, @articulo, 1000, @cliente)",
                    new { venta, articulo, cliente });
                // The debit links the sale into the consumption account, which the dashboard and
                // the account statement read.
                Insertar("INSERT INTO MovimientosCuentasConsumos (cliente_id, tipoMovimientosCuentasConsumos_ids, fechaMovimiento, debitoCuenta, ventaEntrega_id) " +
                    "VALUES (@cliente, 1, '2026-12-13', @monto, @venta)", new { cliente, monto = 1000 * cliente, venta });
                Insertar("INSERT INTO CobrosConsumos (cliente_id, fechaCobro, montoCobrado, visita_id) VALUES (@cliente, '2026-12-13', 100, @visita)", new { cliente, visita });
                Insertar("INSERT INTO ServiciosTecnicos (cliente_id, fechaCreacion, estadoServicioTecnico_ids) VALUES (@cliente, '2026-12-13', 1)", new { cliente });
                var pdf = Path.Combine(Path.GetTempPath(), "factura_portal_" + cliente + ".pdf");
                // The file's last byte is the client id, so a download can be matched to its
                // owner.
                File.WriteAllBytes(pdf, new byte[] { 37, 80, 68, 70, (byte)cliente });
                var factura = Insertar("INSERT INTO Facturas (nroFactura, cliente_id, fechaFactura, tipoFactura_ids, montoFacturaTotal, pathFactura) " +
                    "VALUES (@nro, @cliente, '2026-12-13', 1, @monto, @pdf)", new { nro = "0001-0000000" + cliente, cliente, monto = 1000 * cliente, pdf });
                if (cliente == trejo) { ventaTrejo = venta; facturaTrejo = factura; } else { ventaGomez = venta; facturaGomez = factura; }
            }
            // Each option's id is looked up by its code and granted to role 300, and a result
            // other than 0 fails the setup.
            foreach (var opcion in new[] { "CLI_HOME", "CLI_RESUCTA", "CLI_CUENTA", "CLI_FACTURAS", "CLI_REMITOS" })
                Assert.Equal(0, (int)sitio.Pedir("POST", "Security", "AsignarPermiso", admin, "rolId=300",
                    "opcionId=" + Valor<long>("SELECT id FROM OpcionesMenu WHERE codigoOpcion = @opcion", new { opcion })).Json["result"]);
            trejoWeb = sitio.IniciarSesion("web" + trejo, "pan");
        }

        private Sitio.Respuesta Portal(string metodo, string accion, params string[] campos)
        {
            return sitio.Pedir(metodo, "UsuariosClientes", accion, trejoWeb, campos);
        }

        [Fact]
        public void Dashboard_MuestraSoloLoDelCliente_YElPersonalVaAlInicio()
        {
            // A staff user asking for the portal home is redirected to the Home controller, while
            // Trejo gets the view with his own client id.
            Assert.Equal("Home", ((RedirectToRouteResult)sitio.Pedir("GET", "UsuariosClientes", "Home", admin).Resultado).RouteValues["controller"]);
            Assert.Equal(trejo, (int)((ViewResult)Portal("GET", "Home").Resultado).ViewBag.clienteId);

            var dashboard = Portal("GET", "ObtenerDashboard").Json["data"];
            // The balance equals Trejo's single 1000 debit, and he has one unpaid document.
            Assert.Equal(1000m, (decimal)dashboard["saldoConsumoActual"]);
            Assert.Equal(1, (int)dashboard["cantidadComprobantesAdeudados"]);
            Assert.Equal(new[] { 1000m }, Portal("GET", "ObtenerConsumos", PERIODO_DESDE, PERIODO_HASTA).Json["data"].Select(v => (decimal)v["montoTotalVenta"]));
            Assert.Single(Portal("GET", "ObtenerCobros", PERIODO_DESDE, PERIODO_HASTA).Json["data"]["Cobros"]);
            // Technical services come back filtered to Trejo's id.
            Assert.Equal(trejo, (int)Portal("GET", "ObtenerServiciosTecnicos", PERIODO_DESDE, PERIODO_HASTA).Json["data"]["items"].Single()["clienteIdUbicacion"]);
            // A date that cannot be parsed is answered with Resultado 1 instead of data.
            Assert.Equal(1, (int)Portal("GET", "ObtenerConsumos", "desde=32/13/2026", PERIODO_HASTA).Json["Resultado"]);
        }

        [Fact]
        public void ResumenDeCuenta_SaldosYMovimientosDelCliente()
        {
            // The account screen data and the statement both show the 1000 debit, and the billed
            // article's quantity is Trejo's 1.
            Assert.Equal(1000m, (decimal)Portal("GET", "GetDataFor_Cuenta").Json["saldoConsumo"]);
            var cuenta = Portal("POST", "ObtenerDatosCuentaCorriente", PERIODO_DESDE, PERIODO_HASTA).Json;
            Assert.Equal(1000m, (decimal)cuenta["movimientosConsumos"].Single()["debitoCuenta"]);
            Assert.Equal(1, (int)cuenta["articulosFacturadosAlCliente"].Single()["cantidad"]);
        }

        [Fact]
        public void FacturasYRemitos_DescargaLaPropia_RechazaLaDeOtroCliente()
        {
            // The invoice and remito lists hold only Trejo's own.
            Assert.Equal(new[] { facturaTrejo }, Portal("POST", "ObtenerFacturas", PERIODO_DESDE, PERIODO_HASTA).Json["data"].Select(f => (long)f["id"]));
            Assert.Equal(new[] { "R-" + trejo }, Portal("POST", "ObtenerRemitos", PERIODO_DESDE, PERIODO_HASTA).Json["data"].Select(r => (string)r["nroRemito"]));
            // The downloaded bytes end with Trejo's id, which shows the file read is his invoice's
            // PDF.
            Assert.Equal((byte)trejo, ((FileContentResult)Portal("GET", "DescargarFactura", "id=" + facturaTrejo).Resultado).FileContents.Last());

            // Asking for Gómez's invoice gives no result, and the refusal arrives as the error's
            // message.
            var ajena = Portal("GET", "DescargarFactura", "id=" + facturaGomez);
            Assert.Null(ajena.Resultado);
            Assert.Equal("La factura no pertenece al usuario", ajena.Error.GetBaseException().Message);
        }

        [Fact]
        public void VisitasYComprobantes_PdfDelRemitoPropio_NoElAjeno()
        {
            var visita = Portal("POST", "ObtenerVisitas", PERIODO_DESDE, PERIODO_HASTA).Json["data"].Single();
            // The single visit brings together the sale, the collection and the visit itself, on
            // route Norte.
            Assert.True((bool)visita["esVentaEntrega"] && (bool)visita["esCobroConsumos"] && (bool)visita["esVisitado"]);
            Assert.Equal("Norte", (string)visita["nombreReparto"]);
            var comprobantes = Portal("GET", "ObtenerComprobantes", PERIODO_DESDE, PERIODO_HASTA).Json["data"]["comprobantes"];
            // The types are sorted so the check does not depend on the order returned.
            Assert.Equal(new[] { "Factura", "Recibo", "Remito" }, comprobantes.Select(c => (string)c["tipo"]).OrderBy(t => t));

            // Type 2 fetches a remito by sale id, returned as a PDF named after the sale.
            var remito = (FileContentResult)Portal("GET", "ObtenerComprobante", "idComprobante=" + ventaTrejo, "tipoComprobante=2").Resultado;
            Assert.Equal("Remito_" + ventaTrejo + ".pdf", remito.FileDownloadName);
            Assert.Equal("El comprobante no pertenece al usuario",
                Portal("GET", "ObtenerComprobante", "idComprobante=" + ventaGomez, "tipoComprobante=2").Error.GetBaseException().Message);
        }

        [Fact]
        public void CuentaWeb_CambiaLaContraseñaSoloConLaActual_YVeLasPublicacionesPorTipo()
        {
            // A wrong current password and a mismatched repetition are each refused. After the
            // change, Trejo logs in with the new password.
            Assert.Equal("La contraseña actual es incorrecta",
                (string)Portal("POST", "CambiarPassword", "currentPassword=otra", "newPassword=nueva", "newPasswordRep=nueva").Json["Mensaje"]);
            Assert.Equal("La nueva contraseña y su repetición no coinciden",
                (string)Portal("POST", "CambiarPassword", "currentPassword=pan", "newPassword=nueva", "newPasswordRep=nuevo").Json["Mensaje"]);
            Assert.Equal(0, (int)Portal("POST", "CambiarPassword", "currentPassword=pan", "newPassword=nueva", "newPasswordRep=nueva").Json["Resultado"]);
            sitio.IniciarSesion("web" + trejo, "nueva");

            // Table 930 supplies the publication types, which are listed by name.
            Insertar("INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES (930, 1, 'Instructivos'), (930, 2, 'Listas de precios')");
            // Trejo sees the publication addressed to him and the one with no client, but not
            // Gómez's.
            Insertar("INSERT INTO PublicacionesAClientes (titulo, usuario_id, fechaAlta, tipoPublicacion_ids, cliente_id) VALUES ('Para todos', 1, '2026-12-01', 2, NULL), " +
                "('Para Trejo', 1, '2026-12-02', 1, @trejo), ('Para Gómez', 1, '2026-12-03', 1, @gomez)", new { trejo, gomez });
            var publicaciones = Portal("GET", "ObtenerPublicaciones").Json;
            Assert.Equal(new[] { "Instructivos", "Listas de precios" }, publicaciones["tipos"].Select(t => (string)t));
            Assert.Equal(new[] { "Para Trejo", "Para todos" }, publicaciones["data"].Select(p => (string)p["titulo"]));
        }

        [Fact]
        public void Publicaciones_SeCreanConSusArchivos_YAlEliminarseSeBorranLosArchivos()
        {
            // The folder is created where the site maps publication files, so the test can check
            // the files on disk.
            var carpeta = Directory.CreateDirectory(new Sitio.Servidor().MapPath("~/Archivos/Publicaciones")).FullName;
            Insertar("INSERT INTO ValoresTablasSatelites (tablaSatelites_id, valor_ids, valorTexto) VALUES (930, 1, 'Instructivos')");
            var archivos = new Dictionary<string, Sitio.Archivo> { { "a", new Sitio.Archivo("uso.txt", new byte[] { 1 }) }, { "b", new Sitio.Archivo("limpieza.txt", new byte[] { 2 }) } };
            // Two uploaded files go with the publication, and a publication with type 0 is
            // refused.
            Assert.Equal(0, (int)sitio.Pedir("POST", "Publicaciones", "CrearPublicacion", admin, archivos, "titulo=Dispenser", "tipoPublicacion_ids=1").Json["estado"]);
            Assert.Equal("Debe seleccionar el tipo de publicación",
                (string)sitio.Pedir("POST", "Publicaciones", "CrearPublicacion", admin, "titulo=Sin tipo", "tipoPublicacion_ids=0").Json["mensaje"]);

            var publicacion = sitio.Pedir("GET", "Publicaciones", "ObtenerPublicaciones", admin).Json["publicaciones"].Single();
            var guardados = publicacion["archivos"].Select(a => (string)a["nombreArchivo"]).ToList();
            Assert.All(guardados, n => Assert.True(File.Exists(Path.Combine(carpeta, n))));
            // A file name that steps out of the folder is refused, and the stored files are still
            // checked as present before the real delete.
            Assert.Equal("Nombre de archivo no válido.", (string)sitio.Pedir("POST", "Publicaciones", "Eliminar", admin, "id=" + publicacion["id"],
                "archivos[0].id=1", "archivos[0].nombreArchivo=../x.txt").Json["mensaje"]);
            // The delete request lists every stored file by id and name. Afterwards both the files
            // and the publication are gone.
            var campos = new List<string> { "id=" + publicacion["id"] };
            campos.AddRange(publicacion["archivos"].SelectMany((a, i) => new[] { "archivos[" + i + "].id=" + a["id"], "archivos[" + i + "].nombreArchivo=" + a["nombreArchivo"] }));
            Assert.Equal(0, (int)sitio.Pedir("POST", "Publicaciones", "Eliminar", admin, campos.ToArray()).Json["estado"]);
            Assert.All(guardados, n => Assert.False(File.Exists(Path.Combine(carpeta, n))));
            Assert.Empty(sitio.Pedir("GET", "Publicaciones", "ObtenerPublicaciones", admin).Json["publicaciones"]);
        }

        [Fact]
        public void ArchivosAdjuntos_SeSubenPorEntidad_YAlEliminarseSeBorraElArchivo()
        {
            Directory.CreateDirectory(new Sitio.Servidor().MapPath("~/ArchivosAdjuntos"));
            // Two files are attached to Trejo's client record.
            foreach (var nombre in new[] { "contrato.txt", "dni.txt" })
                sitio.Pedir("POST", "ArchivosAdjuntos", "Upload", admin, new Dictionary<string, Sitio.Archivo> { { "archivo", new Sitio.Archivo(nombre, new byte[] { 1 }) } },
                    "ArchivoAdjunto.entidad=Clientes", "ArchivoAdjunto.idEntidad=" + trejo);
            // A GET of Upload returns the view whose model lists the attachments of the named
            // entity, and Gómez has none.
            var adjuntos = ((ArchivosAdjuntosModel)((ViewResult)sitio.Pedir("GET", "ArchivosAdjuntos", "Upload", admin, "entityName=Clientes", "idEntity=" + trejo).Resultado).Model).ArchivosAdjuntos;
            Assert.Equal(new[] { "contrato.txt", "dni.txt" }, adjuntos.Select(a => a.nombreArchivo));
            Assert.Empty(((ArchivosAdjuntosModel)((ViewResult)sitio.Pedir("GET", "ArchivosAdjuntos", "Upload", admin, "entityName=Clientes", "idEntity=" + gomez).Resultado).Model).ArchivosAdjuntos);

            // Deleting by POST returns status 0 and removes the second file from disk.
            Assert.Equal("0", (string)sitio.Pedir("POST", "ArchivosAdjuntos", "DeleteArchivoAdjunto", admin, "archivo_id=" + adjuntos[1].id).Json["status"]);
            Assert.False(File.Exists(adjuntos[1].pathArchivoServer));
            // A GET, as a link or an image from another page sends, deletes nothing
            Assert.Null(sitio.Pedir("GET", "ArchivosAdjuntos", "DeleteArchivoAdjunto", admin, "archivo_id=" + adjuntos[0].id).Resultado);
            Assert.True(File.Exists(adjuntos[0].pathArchivoServer));
            // Deleting the same attachment again reports it missing by id.
            Assert.Equal("No existe el archivo adjunto " + adjuntos[1].id,
                (string)sitio.Pedir("POST", "ArchivosAdjuntos", "DeleteArchivoAdjunto", admin, "archivo_id=" + adjuntos[1].id).Json["statusDescription"]);
        }
    }
}
