/*
 * Runs the web application's MVC controllers in-process, without a web server, so tests can drive
 * them like requests. The constructor rebuilds the database in a per-process temp folder each time
 * and sets up the dependency container once per process. Pedir builds a fake request context from
 * the HTTP method, path, form fields, an optional session-token cookie, files and a raw body. It
 * resolves the controller from the container and invokes the action through Invocador, which keeps
 * the ActionResult without executing it. Respuesta bundles that result with the context, the
 * controller and any exception; Insertar and Valor reach the database directly through Dapper.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using DalveDor.BackEnd.DataRepository;
using DalveDor.FrontEnd.WebUI;
using Newtonsoft.Json.Linq;
using Unity;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalveDor.Tests
{
    /// <summary>
    /// The program as Global.asax joins it (Bootstrapper's container, a fresh database from the shipped
    /// schema and seed), with requests run through MVC's own action invoker: filters, model binding from
    /// the given fields, the action; the result is kept instead of rendered.
    /// </summary>
    public class Sitio
    {
        /// <summary>
        /// Shared by every instance so that deleting and recreating the database, and the one-time
        /// container setup, never interleave between two constructions.
        /// </summary>
        private static readonly object bloqueo = new object();

        public Sitio()
        {
            lock (bloqueo)
            {
                // The folder name carries the process id, so separate test processes get separate
                // databases while all instances in one process share a single one.
                var carpeta = Path.Combine(Path.GetTempPath(), "DalveDorTests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
                Directory.CreateDirectory(carpeta);
                // Servidor.MapPath reads this same AppDomain value, so ~/ paths resolve into this
                // folder.
                AppDomain.CurrentDomain.SetData("DataDirectory", carpeta);
                // xUnit builds a new test-class instance, and therefore a new Sitio, for each
                // test, so every test starts from a freshly created database; File.Delete does not
                // throw when the file is absent.
                File.Delete(BaseDeDatos.RutaDelArchivo);
                BaseDeDatos.CrearSiNoExiste();
                // The container is static: it is built on the first construction and reused
                // afterwards, so later tests only reset the database.
                if (Bootstrapper._UnityConteiner == null)
                {
                    // Under Mono, System.Web (a cookie is enough) swaps the configuration for the web one,
                    // which outside a web host has no connection strings: EF reads them before that.
                    new DalveDor.BackEnd.Security.DalveDor_db_security().Database.Connection.Dispose();
                    new DalveDor.FrontEnd.WebCore.DalveDor_db_frontend_web().Database.Connection.Dispose();
                    // Runs after both contexts above have opened and disposed a connection.
                    Bootstrapper.Initialise();
                }
            }
        }

        /// <summary>The raw body of the next requests (a device's upload).</summary>
        public byte[] Cuerpo;

        /// <summary>Runs Controller/accion with the session of token (or none) and form fields "name=value".</summary>
        public Respuesta Pedir(string metodo, string controlador, string accion, string token, params string[] campos)
        {
            // An empty dictionary rather than null keeps Files backed by a real collection.
            return Pedir(metodo, controlador, accion, token, new Dictionary<string, Archivo>(), campos);
        }

        /// <summary>As Pedir, with files sent as multipart fields (field name → file).</summary>
        public Respuesta Pedir(string metodo, string controlador, string accion, string token, Dictionary<string, Archivo> archivos, params string[] campos)
        {
            // Each field is split at its first '=', so "a=b=c" gives name "a" and value "b=c"; a
            // field without '=' makes Substring(0, -1) throw, and repeated names accumulate under
            // one key.
            var form = new NameValueCollection();
            foreach (var campo in campos)
                form.Add(campo.Substring(0, campo.IndexOf('=')), campo.Substring(campo.IndexOf('=') + 1));

            // The path is "/" + controller + "/" + action, e.g. "/Calles/GuardarCalle".
            var contexto = new Contexto(metodo, "/" + controlador + "/" + accion, form, token);
            ((Solicitud)contexto.Request).Archivos = archivos;
            ((Solicitud)contexto.Request).Cuerpo = Cuerpo;
            // No route table is consulted: the controller and action values are filled in by hand
            // for MVC's action selection and filters.
            var rutas = new RouteData();
            rutas.Values["controller"] = controlador;
            rutas.Values["action"] = accion;

            // The controller type comes from a naming convention: "Calles" becomes
            // DalveDor.FrontEnd.WebUI.Controllers.CallesController in the DalveDor.FrontEnd.WebUI
            // assembly.
            var controller = (Controller)Bootstrapper._UnityConteiner.Resolve(
                Type.GetType("DalveDor.FrontEnd.WebUI.Controllers." + controlador + "Controller, DalveDor.FrontEnd.WebUI"));
            // Model binding then reads only the given fields, with the invariant culture, so
            // numbers parse the same on any machine.
            controller.ValueProvider = new NameValueCollectionValueProvider(form, CultureInfo.InvariantCulture);
            var invocador = new Invocador();
            controller.ActionInvoker = invocador;
            controller.ControllerContext = new ControllerContext(new RequestContext(contexto, rutas), controller);

            var respuesta = new Respuesta { Contexto = contexto, Controller = controller };
            try
            {
                // InvokeAction returns false when no action matches the name and method; the
                // assert turns that into an exception, which is caught below like any other.
                Assert.True(invocador.InvokeAction(controller.ControllerContext, accion), "no existe la acción " + accion);
            }
            catch (Exception ex)
            {
                // Failures from filters or the action are stored rather than rethrown, so a test
                // can inspect them; Json rethrows them wrapped when there is no result.
                respuesta.Error = ex;
            }
            // Stays null when the action threw before producing a result.
            respuesta.Resultado = invocador.Resultado;
            return respuesta;
        }

        /// <summary>Runs an INSERT (as another screen would have left its data) and returns the new row's id.</summary>
        public static int Insertar(string sql, object parametros = null)
        {
            // SQLite's last_insert_rowid() runs in the same command on the same connection, so the
            // id returned is the id of this insert.
            return Valor<int>(sql + "; SELECT last_insert_rowid();", parametros);
        }

        /// <summary>The first value the query answers.</summary>
        public static T Valor<T>(string sql, object parametros = null)
        {
            // Each call opens its own connection and disposes it afterwards.
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Returns the first column of the first row, converted to T.
                return Dapper.SqlMapper.ExecuteScalar<T>(conexion, sql, parametros);
            }
        }

        /// <summary>Signs in through Session/IniciarSesion and returns the token it sets.</summary>
        public string IniciarSesion(string usuario, string password)
        {
            // The login is posted without a token; success shows as "0" in the JSON "message".
            var r = Pedir("POST", "Session", "IniciarSesion", null, "nombreUsuario=" + usuario, "password=" + password);
            Assert.Equal("0", (string)r.Json["message"]);
            // The token is read from the cookie the action set on the response; Pedir puts it back
            // under the same cookie name and key for later requests.
            return r.Contexto.Response.Cookies["DALVEDORCOOKIE"].Values["CURRENTTOKENVALUE"];
        }

        public class Respuesta
        {
            public Contexto Contexto;
            public Controller Controller;
            public ActionResult Resultado;
            public Exception Error;

            public JObject Json
            {
                get
                {
                    if (Resultado == null)
                        throw new Exception("La acción no dio resultado", Error);
                    // Casting to JsonResult throws for a view or redirect result; FromObject turns
                    // the action's data object into JSON so a test can index it by key.
                    return JObject.FromObject(((JsonResult)Resultado).Data);
                }
            }

            public string Redireccion
            {
                // Results are never executed, so this holds a value only when code calls
                // Response.Redirect itself; a redirect result returned by an action stays in
                // Resultado.
                get { return Contexto.Response.RedirectLocation; }
            }
        }

        private class Invocador : ControllerActionInvoker
        {
            public ActionResult Resultado;

            /// <summary>
            /// Replaces result execution, so no view is rendered and no JSON is written; the result
            /// is only kept for the test.
            /// </summary>
            protected override void InvokeActionResult(ControllerContext controllerContext, ActionResult actionResult)
            {
                Resultado = actionResult;
            }
        }

        /// <summary>
        /// Members not overridden here keep HttpContextBase's default, which throws
        /// NotImplementedException.
        /// </summary>
        public class Contexto : HttpContextBase
        {
            private readonly Solicitud request;
            private readonly Salida response = new Salida();
            private readonly HttpApplication aplicacion = new HttpApplication();
            /// <summary>
            /// A new Items dictionary per Pedir call, so per-request state never carries over
            /// between requests.
            /// </summary>
            private readonly System.Collections.Hashtable items = new System.Collections.Hashtable();

            public Contexto(string metodo, string url, NameValueCollection form, string token)
            {
                request = new Solicitud(metodo, url, form);
                // The token goes in cookie DALVEDORCOOKIE under key CURRENTTOKENVALUE, the same
                // place IniciarSesion reads it from.
                if (token != null)
                {
                    var cookie = new HttpCookie("DALVEDORCOOKIE");
                    cookie.Values["CURRENTTOKENVALUE"] = token;
                    request.Cookies.Add(cookie);
                }
            }

            public override HttpRequestBase Request { get { return request; } }
            public override HttpResponseBase Response { get { return response; } }
            public override HttpApplication ApplicationInstance { get { return aplicacion; } }
            public override System.Collections.IDictionary Items { get { return items; } }
            /// <summary>
            /// Starts null and is settable, so filters can attach a principal.
            /// </summary>
            public override System.Security.Principal.IPrincipal User { get; set; }
            public override HttpServerUtilityBase Server { get { return new Servidor(); } }
        }

        /// <summary>~/ is this test process's own folder, the database's.</summary>
        public class Servidor : HttpServerUtilityBase
        {
            public override string MapPath(string path)
            {
                // Leading '~' and '/' are stripped so Path.Combine does not treat the path as
                // rooted: "~/imagenes/a.jpg" becomes "<folder>/imagenes/a.jpg".
                return Path.Combine((string)AppDomain.CurrentDomain.GetData("DataDirectory"), path.TrimStart('~', '/'));
            }
        }

        public class Archivo : HttpPostedFileBase
        {
            private readonly string nombre;
            private readonly byte[] contenido;

            public Archivo(string nombre, byte[] contenido)
            {
                this.nombre = nombre;
                this.contenido = contenido;
            }

            public override string FileName { get { return nombre; } }
            public override int ContentLength { get { return contenido.Length; } }
            /// <summary>
            /// A new stream on each read, so every reader starts at position 0.
            /// </summary>
            public override Stream InputStream { get { return new MemoryStream(contenido); } }
            public override void SaveAs(string filename) { File.WriteAllBytes(filename, contenido); }
        }

        private class ArchivosSubidos : HttpFileCollectionBase
        {
            private readonly Dictionary<string, Archivo> archivos;

            public ArchivosSubidos(Dictionary<string, Archivo> archivos) { this.archivos = archivos; }

            /// <summary>
            /// An unknown field name yields null instead of throwing.
            /// </summary>
            public override HttpPostedFileBase this[string name] { get { return archivos.TryGetValue(name, out var a) ? a : null; } }
            /// <summary>
            /// Indexes the values in the dictionary's enumeration order, copying them into a new
            /// list on each call.
            /// </summary>
            public override HttpPostedFileBase this[int index] { get { return new List<Archivo>(archivos.Values)[index]; } }
            /// <summary>
            /// Enumerates field names, not files.
            /// </summary>
            public override System.Collections.IEnumerator GetEnumerator() { return archivos.Keys.GetEnumerator(); }
        }

        public class Solicitud : HttpRequestBase
        {
            public byte[] Cuerpo;
            /// <summary>
            /// A request with no body gives an empty stream.
            /// </summary>
            public override Stream InputStream { get { return new MemoryStream(Cuerpo ?? new byte[0]); } }
            private readonly string metodo;
            private readonly string url;
            private readonly NameValueCollection form;
            private readonly HttpCookieCollection cookies = new HttpCookieCollection();
            private readonly NameValueCollection headers = new NameValueCollection();

            public Solicitud(string metodo, string url, NameValueCollection form)
            {
                this.metodo = metodo;
                this.url = url;
                this.form = form;
            }

            public override string HttpMethod { get { return metodo; } }
            public override string RawUrl { get { return url; } }
            /// <summary>
            /// Only the path varies; the host and port are fixed.
            /// </summary>
            public override Uri Url { get { return new Uri("http://127.0.0.1:8080" + url); } }
            public override string AppRelativeCurrentExecutionFilePath { get { return "~" + url; } }
            public override string ApplicationPath { get { return "/"; } }
            public override string PathInfo { get { return ""; } }
            public override NameValueCollection Form { get { return form; } }
            /// <summary>
            /// Params is just the form: no cookies, query or server variables are merged in.
            /// </summary>
            public override NameValueCollection Params { get { return form; } }
            /// <summary>
            /// GET requests also expose the fields as the query string; other methods get an empty
            /// one.
            /// </summary>
            public override NameValueCollection QueryString { get { return metodo == "GET" ? form : new NameValueCollection(); } }
            public override NameValueCollection Headers { get { return headers; } }
            public override HttpCookieCollection Cookies { get { return cookies; } }
            /// <summary>
            /// A new wrapper on each access, over the same Archivos dictionary.
            /// </summary>
            public override HttpFileCollectionBase Files { get { return new ArchivosSubidos(Archivos); } }
            public Dictionary<string, Archivo> Archivos = new Dictionary<string, Archivo>();
            /// <summary>
            /// ASP.NET's request validation (requestValidationMode 2.0) of a raw body, which curl posts as a form: markup
            /// ("&lt;" and a letter, !, / or ?) or "&amp;#" is refused before the action runs, unless the action turns it off.
            /// </summary>
            public override void ValidateInput()
            {
                // ISO-8859-1 maps every byte to one character, so any body decodes; "a<b" matches
                // the pattern while "a < b" does not.
                if (Cuerpo != null && System.Text.RegularExpressions.Regex.IsMatch(System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(Cuerpo), "<[a-zA-Z!/?]|&#"))
                    throw new HttpRequestValidationException("A potentially dangerous Request.Form value was detected from the client");
            }
        }

        public class Salida : HttpResponseBase
        {
            private readonly HttpCookieCollection cookies = new HttpCookieCollection();

            public override HttpCookieCollection Cookies { get { return cookies; } }
            public override string RedirectLocation { get; set; }
            /// <summary>
            /// Only records the target; endResponse is ignored and nothing stops processing.
            /// </summary>
            public override void Redirect(string url, bool endResponse) { RedirectLocation = url; }
            public override void Redirect(string url) { RedirectLocation = url; }
        }
    }
}
