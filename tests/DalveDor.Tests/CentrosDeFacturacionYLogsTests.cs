/*
 * Exercises the billing-centre screens and the log endpoints through Sitio. The billing-centre
 * test takes one centre through creation with an uploaded certificate and logo, then an edit
 * without files, then a removal that only deactivates it. Along the way it checks the stored file
 * names, the composed display name and the active filter. The log test saves two entries for
 * different entity ids and checks that one entity's history returns only its own entry, with the
 * log type text and the user name filled in.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebUI.Models;
using Xunit;

namespace DalveDor.Tests
{
    public class CentrosDeFacturacionYLogsTests
    {
        private readonly Sitio sitio = new Sitio();

        [Fact]
        public void CentrosDeFacturacion_AltaConArchivos_EdicionYBaja()
        {
            var admin = sitio.IniciarSesion("admin", "admin");
            var index = sitio.Pedir("GET", "CentrosDeFacturacion", "Index", admin);
            // The Index page marks CENTROS_FACT as the selected main-menu option.
            Assert.Equal("CENTROS_FACT", ((MainMenu_Model)index.Controller.ViewBag.OpcionesMenu).CodigoOpcionSeleccionado);
            Assert.Equal(3, sitio.Pedir("GET", "CentrosDeFacturacion", "GetDataForEdit", admin).Json["tiposDeFacturacion"].Count());

            // The folder where the saved files are checked must exist before Save writes the
            // uploads into it.
            var carpeta = new Sitio.Servidor().MapPath("~/Archivos/CentrosDeFacturacion");
            Directory.CreateDirectory(carpeta);
            var archivos = new Dictionary<string, Sitio.Archivo>
            {
                { "fileCertificado", new Sitio.Archivo("cert.pfx", Encoding.UTF8.GetBytes("certificado")) },
                { "fileLogo", new Sitio.Archivo("logo.png", Encoding.UTF8.GetBytes("logo")) }
            };
            var alta = sitio.Pedir("POST", "CentrosDeFacturacion", "Save", admin, archivos,
                "razonSocial=Aguas SA", "nombreDeFantasia=Dalve", "cuit=30-1", "tipoFacturacion_ids=1", "puntoDeVenta=3", "activo=true");
            Assert.Equal(0, (int)alta.Json["ErrorCode"]);
            var id = (int)alta.Json["CentroId"]["id"];
            var certificado = (string)alta.Json["CentroId"]["nombreArchivoCertificado"];
            // The stored certificate name keeps the uploaded name after a prefix and an
            // underscore, and the file under that name holds the uploaded bytes.
            Assert.EndsWith("_cert.pfx", certificado);
            Assert.Equal("certificado", File.ReadAllText(Path.Combine(carpeta, certificado)));

            // The edit sends no files, no cuit and no puntoDeVenta. The certificate name read back
            // must still be the one set at creation.
            Assert.Equal(0, (int)sitio.Pedir("POST", "CentrosDeFacturacion", "Save", admin,
                "id=" + id, "razonSocial=Aguas SRL", "nombreDeFantasia=Dalve", "tipoFacturacion_ids=1", "activo=true").Json["ErrorCode"]);
            var centro = sitio.Pedir("GET", "CentrosDeFacturacion", "GetDataForIndex", admin, "pSoloActivos=true").Json["centros"].Single();
            // The display name joins razonSocial and nombreDeFantasia with a dash and adds the
            // billing type text in parentheses.
            Assert.Equal("Aguas SRL - Dalve (AFIP electrónico)", (string)centro["nombreCentroDeFacturacion"]);
            Assert.Equal(certificado, (string)centro["nombreArchivoCertificado"]);
            Assert.EndsWith("_logo.png", (string)centro["archivoLogo"]);

            // Delete keeps the centre but marks it inactive. It drops out of the active-only list
            // and still shows, with activo false, when pSoloActivos is false.
            Assert.Equal(0, (int)sitio.Pedir("POST", "CentrosDeFacturacion", "Delete", admin, "id=" + id).Json["ErrorCode"]);
            Assert.Empty(sitio.Pedir("GET", "CentrosDeFacturacion", "GetDataForIndex", admin, "pSoloActivos=true").Json["centros"]);
            Assert.False((bool)sitio.Pedir("GET", "CentrosDeFacturacion", "GetDataForIndex", admin, "pSoloActivos=false").Json["centros"].Single()["activo"]);
        }

        [Fact]
        public void CentrosDeFacturacion_BajaDeUnCentroInexistente_DaElMensajeDelError()
        {
            // Id 999 is never created, so removal returns ErrorCode 1 and a message naming that
            // id.
            var baja = sitio.Pedir("POST", "CentrosDeFacturacion", "Delete", sitio.IniciarSesion("admin", "admin"), "id=999").Json;
            Assert.Equal(1, (int)baja["ErrorCode"]);
            Assert.Equal("No existe el centro de facturación 999", (string)baja["Message"]);
        }

        [Fact]
        public void Logs_LoGuardadoParaUnaEntidadSeVeEnSuHistorial()
        {
            var admin = sitio.IniciarSesion("admin", "admin");
            Assert.Equal(0, (int)sitio.Pedir("POST", "Misc", "SaveLog", admin,
                "mensaje=Cambio de domicilio", "tipoDeLog=2", "funcionalidad=Clientes", "entidad=CLIENTES", "entidadId=7").Json["error"]);
            // A second log for entity id 8 must not appear in the history of entity 7.
            sitio.Pedir("POST", "Misc", "SaveLog", admin, "mensaje=Otro cliente", "tipoDeLog=1", "entidad=CLIENTES", "entidadId=8");

            var log = sitio.Pedir("POST", "Misc", "GetLogs", admin, "entidad=CLIENTES", "entidadId=7").Json["entidades"].Single();
            Assert.Equal("Cambio de domicilio", (string)log["mensaje"]);
            // The test expects tipoDeLog 2 to be shown as Modificación and the saving user as
            // Administrador.
            Assert.Equal("Modificación", (string)log["tipoLog"]);
            Assert.Equal("Administrador", (string)log["nombreApellido"]);

            var pagina = (ViewResult)sitio.Pedir("GET", "Misc", "ObtenerLogs", admin, "entidad=CLIENTES", "entidadId=7").Resultado;
            // ObtenerLogs renders the same history as a view whose model is a List of
            // VIEW_Logs_DTO, carrying the login name.
            Assert.Equal("admin", ((List<VIEW_Logs_DTO>)pagina.Model).Single().username);
        }
    }
}
