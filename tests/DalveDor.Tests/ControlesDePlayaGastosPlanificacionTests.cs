/*
 * Covers yard checks, route expenses and load planning through Sitio requests, all from the same
 * seed: users, routes, articles, clients with Monday visits, and route sheets that the constructor
 * creates through the screens themselves. GuardarControl, Buscar and Articulos build the
 * yard-check forms for 14/12/2026, Vender records deliveries on a sheet, and the planning tests
 * read those deliveries back. The report test runs an ASPX page's load step directly, giving the
 * page its HttpContext and viewer through reflection, and resets HttpContext.Current afterwards.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository;
using DalveDor.FrontEnd.WebUI.Reports.Remitos;
using Microsoft.Reporting.WebForms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DalveDor.Tests
{
    public class ControlesDePlayaGastosPlanificacionTests
    {
        private readonly Sitio sitio = new Sitio();
        private readonly string admin;

        /// <summary>
        /// Driver Juan (user 2, role 70) and yard controller Pablo (user 3, role 100, granted the yard checks); routes 1 Norte
        /// and 2 Sur with clients Ana and Beto on Monday; articles 1 Bidón 20 l, 2 Bidón 12 l, 3 Sifón, checked in the yard;
        /// the Monday sheets of 30/11 (1 Norte, 2 Sur), 07/12 (3, 4) and 14/12/2026 (5, 6).
        /// </summary>
        public ControlesDePlayaGastosPlanificacionTests()
        {
            admin = sitio.IniciarSesion("admin", "admin");
            // Each pair is a user name and a role; the name doubles as the password, which is how
            // pablo logs in later.
            foreach (var u in new[] { "juan=70", "pablo=100" })
                sitio.Pedir("POST", "Usuarios", "Save", admin, "usuario.nombreApellido=" + u.Split('=')[0], "usuario.userName=" + u.Split('=')[0],
                    "usuario.password=" + u.Split('=')[0], "usuario.activo=true", "roles[0].rol_id=" + u.Split('=')[1]);
            // Grants role 100 the two yard-check menu options by direct SQL.
            Ejecutar("INSERT INTO OpcionesMenuXRol (opcion_id, rol_id) SELECT id, 100 FROM OpcionesMenu WHERE codigoOpcion IN ('CTRLDEPLAYA', 'CTRLDEPLAYA_CONF')");
            foreach (var reparto in new[] { "Norte", "Sur" })
                sitio.Pedir("POST", "Repartos", "SaveReparto", admin, "nombreReparto=" + reparto, "codigoReparto=" + reparto, "repartidor_id=2");
            foreach (var articulo in new[] { "Bidón 20 l", "Bidón 12 l", "Sifón" })
                sitio.Pedir("POST", "Articulos", "GuardarArticulo", admin, "ArticuloModelo.nombreArticulo=" + articulo, "ArticuloModelo.tipoArticulo_ids=1",
                    "ArticuloModelo.tipoDeIva_facturaA=5", "ArticuloModelo.tipoDeIva_consumidorFinal=5", "ArticuloModelo.controlableEnPlaya=true", "ArticuloModelo.precioMaximo=100");
            foreach (var cliente in new[] { "Ana=1", "Beto=2" })
            {
                sitio.Pedir("POST", "Clientes", "CrearNuevoCliente", admin, "nombre=" + cliente.Split('=')[0], "tipoDeClienteId=1");
                // Ana becomes client 1 on route 1 and Beto client 2 on route 2, each visited on
                // day 1.
                sitio.Pedir("POST", "Repartos", "CambioMasivoRepartosDias", admin, "clientes_id[0]=" + cliente.Split('=')[1], "dias_id[0]=1",
                    "reparto_id=" + cliente.Split('=')[1], "mantenerOrden=false");
            }
            // Sheets are generated date by date and route by route, which numbers them 1 to 6 in
            // that order; codigo 0 is success.
            foreach (var fecha in new[] { "30/11/2026", "07/12/2026", "14/12/2026" })
                foreach (var reparto in new[] { 1, 2 })
                    Assert.Equal(0, (int)sitio.Pedir("POST", "HojasDeRuta", "GenerarHojaDeRuta", admin, "fechaGeneracion=" + fecha, "repartoId=" + reparto).Json["codigo"]);
        }

        private static void Ejecutar(string sql)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var comando = conexion.CreateCommand())
            {
                comando.CommandText = sql;
                comando.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Saves a yard check for 14/12/2026 controlled by user 2; id 0 creates a new check, and
        /// any other id edits that check.
        /// </summary>
        private JObject GuardarControl(long id, int hoja, string hora, int evento, int km, params string[] articulos)
        {
            var campos = new[] { "controlDePlayaId=" + id, "hojaDeRutaId=" + hoja, "usuarioControlaId=2", "fecha=14/12/2026", "hora=" + hora,
                "tipoEventoId=" + evento, "kilometros=" + km };
            return sitio.Pedir("POST", "ControlesDePlaya", "GuardarNuevoControl", admin, campos.Concat(articulos).ToArray()).Json;
        }

        private JArray Buscar(string token, int reparto, params int[] eventos)
        {
            // Event ids become indexed tiposDeEventosIds fields; the token lets the same search
            // run as another user.
            var campos = new[] { "fecha=14/12/2026", "repartoId=" + reparto, "cargarArticulos=true" }.Concat(eventos.Select((e, i) => "tiposDeEventosIds[" + i + "]=" + e));
            return (JArray)sitio.Pedir("POST", "ControlesDePlaya", "BuscarControlesDePlaya", token, campos.ToArray()).Json["model"];
        }

        private static string[] Articulos(params int[] llenos)
        {
            // Positions give the article ids: Articulos(40, 20, 10) sends article 1 with 40 full,
            // article 2 with 20 and article 3 with 10.
            return llenos.SelectMany((n, i) => new[] { "articulos[" + i + "].articulo_id=" + (i + 1), "articulos[" + i + "].cantidadLlenos=" + n }).ToArray();
        }

        [Fact]
        public void ControlDePlaya_DeSalidaConTresArticulos_SeEditaSeConfirmaYSeElimina()
        {
            // An exit (event 1) on sheet 5, Norte of 14/12.
            Assert.Equal(0, (int)GuardarControl(0, 5, "07:30", 1, 12000, Articulos(40, 20, 10))["errorCode"]);
            // Id 1 edits the check just created: a later time, 12050 km and 38 of article 1.
            Assert.Equal(0, (int)GuardarControl(1, 5, "07:45", 1, 12050, Articulos(38, 20, 10))["errorCode"]);
            var control = (JObject)Buscar(admin, 1, 1, 2).Single();
            // Checks start as Pendiente, and the kilometres shown are those of the edit.
            Assert.Equal(new[] { "Salida", "juan", "Pendiente", "12050" }, new[] { "evento", "usuarioControlla", "estadoControlDePlaya", "kilometrosRodado" }.Select(k => (string)control[k]));
            // Articles are sorted by id before comparing, so the order of the reply does not
            // matter.
            Assert.Equal(new[] { 38, 20, 10 }, control["articulos"].OrderBy(a => (int)a["articulo_id"]).Select(a => (int)a["cantidadLlenos"]));

            // esAprobado=false rejects the check.
            Assert.Equal(0, (int)sitio.Pedir("POST", "ControlesDePlaya", "ConfirmarControlDePlaya", admin, "controlDePlayaId=1", "esAprobado=false").Json["errorCode"]);
            // Route 0 is searched here and still finds the route 1 check.
            Assert.Equal("Rechazado", (string)Buscar(admin, 0).Single()["estadoControlDePlaya"]);
            Assert.Equal(0, (int)sitio.Pedir("POST", "ControlesDePlaya", "EliminarControlDeplaya", admin, "controlcontrolDePlaya_id=1").Json["errorCode"]);
            Assert.Empty(Buscar(admin, 0));
        }

        [Fact]
        public void ControlMobile_DelControladorDePlaya_EsUnaEntradaAprobadaDeLaSalidaDeLaHoja()
        {
            sitio.Pedir("POST", "Dispensers", "Guardar", admin, "DispenserModelo.numeroInterno=D-7", "DispenserModelo.estadoDispenserActual_ids=1");
            // The exit check also carries dispenser 1, the one saved just above.
            GuardarControl(0, 5, "07:30", 1, 12000, Articulos(40).Concat(new[] { "idsDispensers[0]=1" }).ToArray());
            // pablo logs in through the yard controller's own session action with no admin token,
            // and the Token in the reply is used as his.
            var pablo = (string)sitio.Pedir("POST", "Session", "IniciarSesionControladorPlaya", null, "username=pablo", "password=pablo").Json["Token"];
            Assert.Equal("D-7", (string)sitio.Pedir("GET", "ControlesDePlaya", "ObtenerDispensersPrecargadosDeHojaDeRuta", admin, "hojaDeRutaId=5").Json["dispensers"].Single()["numeroInterno"]);

            // An entry (event 2) through the mobile endpoint, with 30 empties of article 1.
            var r = sitio.Pedir("POST", "ControlesDePlaya", "GuardarNuevoControlMobile", pablo, "hojaDeRutaId=5", "usuarioControlaId=2", "tipoEventoId=2", "kilometros=12180",
                "articulos[0].articulo_id=1", "articulos[0].cantidadVacios=30").Json;
            Assert.Equal(0, (int)r["errorCode"]);
            var entrada = Buscar(admin, 1, 2).Single();
            // The entry is linked to exit check 1 and is saved already approved by pablo.
            Assert.Equal(new[] { "1", "Salida", "Aprobado", "pablo" }, new[] { "controlDePlayaSalida_id", "eventoSalida", "estadoControlDePlaya", "usuarioAprueba" }.Select(k => (string)entrada[k]));
            Assert.Equal(0, (int)sitio.Pedir("POST", "ControlesDePlaya", "ConfirmarControlDePlaya", pablo, "controlDePlayaId=1", "esAprobado=true").Json["errorCode"]);
            // After pablo approves the exit, both checks of route 1 are approved.
            Assert.Equal(new[] { "Aprobado", "Aprobado" }, Buscar(admin, 1).Select(c => (string)c["estadoControlDePlaya"]));
        }

        [Fact]
        public void ControlDePlaya_ErroresQueElCodigoControla()
        {
            // A time without a colon comes back as the runtime's index-out-of-range message.
            Assert.Equal("Index was outside the bounds of the array.", (string)GuardarControl(0, 5, "0730", 1, 0)["errorMessage"]);
            Assert.Equal("No existe la hoja de ruta 99", (string)GuardarControl(0, 99, "07:30", 1, 0)["errorMessage"]);
            // Event 3 is neither an exit nor an entry.
            Assert.Equal("El evento del control de playa debe ser 1 (Salida) o 2 (Entrada)", (string)GuardarControl(0, 5, "07:30", 3, 0)["errorMessage"]);
            Assert.Equal("No existe el control de playa 9",
                (string)sitio.Pedir("POST", "ControlesDePlaya", "ConfirmarControlDePlaya", admin, "controlDePlayaId=9", "esAprobado=true").Json["errorMessage"]);
            // Deletion wraps the lookup's message in its own.
            Assert.Equal("No es posible eliminar el control de playa: No existe el control de playa 9",
                (string)sitio.Pedir("POST", "ControlesDePlaya", "EliminarControlDeplaya", admin, "controlcontrolDePlaya_id=9").Json["errorMessage"]);
        }

        [Fact]
        public void RemitoDeControlDePlaya_MuestraRepartoChoferKilometrosYArticulos()
        {
            GuardarControl(0, 5, "07:30", 1, 12050, Articulos(40, 20, 10));
            // The page is created directly, so ReportViewer1 is set by reflection to a viewer the
            // test can render afterwards.
            var pagina = new rep_remitoControlPlaya();
            var visor = new ReportViewer();
            typeof(rep_remitoControlPlaya).GetField("ReportViewer1", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pagina, visor);
            // The request carries controlRutaId=1, the check just saved, and the response writes
            // to memory.
            HttpContext.Current = new HttpContext(new HttpRequest("rep_remitoControlPlaya.aspx", "http://127.0.0.1/Reports/Remitos/rep_remitoControlPlaya.aspx", "controlRutaId=1"),
                new HttpResponse(new StringWriter()));
            // As ProcessRequest does: the page keeps the request's context and request
            foreach (var campo in typeof(System.Web.UI.Page).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
                if (campo.FieldType == typeof(HttpContext) || campo.FieldType == typeof(HttpRequest))
                    campo.SetValue(pagina, campo.FieldType == typeof(HttpContext) ? (object)HttpContext.Current : HttpContext.Current.Request);
            // Page_Load is private, so it is called through reflection with a null sender and null
            // arguments.
            try
            {
                typeof(rep_remitoControlPlaya).GetMethod("Page_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pagina, new object[] { null, null });
            }
            finally
            {
                // Cleared even when the call fails, so no other test sees this request.
                HttpContext.Current = null;
            }
            var html = new StringWriter();
            // Rendering the viewer to a string gives the HTML checked below.
            visor.RenderControl(new System.Web.UI.HtmlTextWriter(html));
            // Checks the route, the kilometres, the driver, and an article name whose ó is
            // HTML-encoded.
            foreach (var texto in new[] { "<td>reparto</td><td>Norte</td>", "<td>kilometros</td><td>12050</td>", "<td>controladoPor</td><td>juan</td>", "Sif&#243;n" })
                Assert.True(html.ToString().Contains(texto), html.ToString());
        }

        // GastosReparto parses dates in the site's culture (es-AR); tests run in another, so the dates are ISO
        private const string LUNES = "2026-12-14";

        [Fact]
        public void GastosDeReparto_DosTiposSeEditanYSeElimina()
        {
            // Expense types 1 Combustible and 2 Peaje go into satellite table 390.
            foreach (var tipo in new[] { "Combustible", "Peaje" })
                sitio.Pedir("POST", "TablasSatelites", "Guardar", admin, "ValoresModelo.tablaSatelites_id=390", "ValoresModelo.valorTexto=" + tipo);
            // Two expenses on route 1 for Monday 14/12: 1500.5 of fuel and 300 of toll.
            foreach (var gasto in new[] { "1=1500.5", "2=300" })
                Assert.Equal(0, (int)sitio.Pedir("POST", "GastosReparto", "Save", admin, "id=0", "tipoGasto_ids=" + gasto.Split('=')[0], "monto=" + gasto.Split('=')[1],
                    "reparto=1", "fechaReparto=" + LUNES).Json["Resultado"]);
            // Edits expense 2 to 350 and adds a description.
            sitio.Pedir("POST", "GastosReparto", "Save", admin, "id=2", "tipoGasto_ids=2", "monto=350", "descripcionGasto=Peaje ida y vuelta", "reparto=1", "fechaReparto=" + LUNES);
            Assert.Equal(0, (int)sitio.Pedir("POST", "GastosReparto", "Delete", admin, "id=1").Json["Resultado"]);

            var gastos = sitio.Pedir("POST", "GastosReparto", "ObtenerGastos", admin, "repartoId=1", "fecha=" + LUNES).Json["Datos"].Single();
            // Only the edited toll remains, attached to sheet 5, route 1's sheet for that Monday.
            Assert.Equal(new[] { "Peaje", "350", "Peaje ida y vuelta", "5" }, new[] { "tipoGasto", "monto", "descripcionGasto", "hojaDeRuta_id" }.Select(k => (string)gastos[k]));
            // Tuesday 15/12 has no sheet for route 1, and the message shows the date day first.
            Assert.Equal("El reparto 1 no tiene hoja de ruta el 15/12/2026", (string)sitio.Pedir("POST", "GastosReparto", "Save", admin, "id=0", "tipoGasto_ids=1", "monto=1",
                "reparto=1", "fechaReparto=2026-12-15").Json["Mensaje"]);
            Assert.Equal("No existe el gasto 1", (string)sitio.Pedir("POST", "GastosReparto", "Delete", admin, "id=1").Json["Mensaje"]);
        }

        private void Vender(int cliente, int hoja, string fecha, int articulo, int cantidad)
        {
            // The client id doubles as the route id, because client 1 is on route 1 and client 2
            // on route 2.
            Assert.Equal("0", (string)sitio.Pedir("POST", "VentasEntregas", "ConfirmarVentaEntrega", admin, "Cliente_id=" + cliente, "Reparto_id=" + cliente,
                "FechaVentaEntrega=" + fecha, "esHojaDeRuta=true", "hojaDeRutaId=" + hoja, "ArticulosVendidos[0].Articulo_id=" + articulo,
                "ArticulosVendidos[0].Cantidad=" + cantidad).Json["Codigo"]);
        }

        [Fact]
        public void PlanificacionDeCarga_EsLoEntregadoEnLasFechasDeReferenciaPorElFactor()
        {
            // Norte sells 10 and 6 of article 1 on the two reference Mondays. Sur sells 5 of
            // article 2 on 07/12 and 9 on 14/12; 14/12 is not a reference date, so those 9 are not
            // counted.
            Vender(1, 1, "30/11/2026", 1, 10);
            Vender(1, 3, "07/12/2026", 1, 6);
            Vender(2, 4, "07/12/2026", 2, 5);
            Vender(2, 6, "14/12/2026", 2, 9);
            var plan = sitio.Pedir("POST", "PlanificacionDeCarga", "GenerarPlanificacion", admin, "fecha=14/12/2026", "fechasReferenia[0]=30/11/2026",
                "fechasReferenia[1]=07/12/2026", "factor=1.5").Json["planificacion"];
            // 16 and 5 delivered: 24 and 7.5, rounded up
            Assert.Equal(new[] { "Norte 1 24", "Sur 2 8" }, plan["Articulos"].Select(a => a["nombreReparto"] + " " + a["articulo_id"] + " " + a["cantidadCalculada"]));

            // The id of the Norte line, used to set its final quantity.
            var norte = (long)plan["Articulos"][0]["id"];
            Assert.Equal(0, (int)sitio.Pedir("POST", "PlanificacionDeCarga", "GuardarModificacionesDeCantidades", admin, "planificacionId=" + plan["id"],
                "articulos[0].id=" + norte, "articulos[0].cantidadFinal=30").Json["estado"]);
            // Read by sheet 5 without a token; only Norte's line belongs to that sheet, and it
            // keeps 24 calculated and 30 final.
            var hoja = sitio.Pedir("GET", "PlanificacionDeCarga", "ObtenerPlanificacionDeCargaPorHojaDeRuta", null, "hojaDeRutaId=5").Json["planificacion"];
            Assert.Equal("Norte 1 24 30", hoja["Articulos"].Select(a => a["nombreReparto"] + " " + a["articulo_id"] + " " + a["cantidadCalculada"] + " " + a["cantidadFinal"]).Single());
        }

        [Fact]
        public void PlanificacionDeCarga_GenerarDeNuevoLaReemplazaYSinPlanLaHojaLoDice()
        {
            Vender(1, 1, "30/11/2026", 1, 10);
            // Two generations for the same date: the second, with factor 2, replaces the first.
            sitio.Pedir("POST", "PlanificacionDeCarga", "GenerarPlanificacion", admin, "fecha=14/12/2026", "fechasReferenia[0]=30/11/2026", "factor=1");
            sitio.Pedir("POST", "PlanificacionDeCarga", "GenerarPlanificacion", admin, "fecha=14/12/2026", "fechasReferenia[0]=30/11/2026", "factor=2");
            var plan = sitio.Pedir("GET", "PlanificacionDeCarga", "ObtenerPlanificacionPorFecha", admin, "fecha=14/12/2026").Json["planificacion"];
            // 10 delivered times 2 is 20, and there is just one line.
            Assert.Equal(20, (int)plan["Articulos"].Single()["cantidadFinal"]);

            // Sheet 3 belongs to 07/12, a date with no plan.
            Assert.Equal("No hay planificación de carga para el 07/12/2026",
                (string)sitio.Pedir("GET", "PlanificacionDeCarga", "ObtenerPlanificacionDeCargaPorHojaDeRuta", null, "hojaDeRutaId=3").Json["mensaje"]);
            // A factor of 0 is refused.
            Assert.Equal("El factor debe ser mayor que cero", (string)sitio.Pedir("POST", "PlanificacionDeCarga", "GenerarPlanificacion", admin, "fecha=14/12/2026",
                "fechasReferenia[0]=30/11/2026", "factor=0").Json["mensaje"]);
            // A GET's error is served as JSON too
            var fechas = sitio.Pedir("GET", "PlanificacionDeCarga", "ObtenerFechasDeReferencia", admin, "fecha=14-12-2026");
            // The date with dashes cannot be parsed, and the exception message comes back as
            // mensaje.
            Assert.Equal("Input string was not in a correct format.", (string)fechas.Json["mensaje"]);
            Assert.Equal(JsonRequestBehavior.AllowGet, ((JsonResult)fechas.Resultado).JsonRequestBehavior);
        }
    }
}
