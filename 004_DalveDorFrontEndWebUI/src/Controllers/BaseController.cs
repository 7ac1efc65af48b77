/*
 * Base MVC controller that gives derived controllers shared access to the current session, the
 * user's menu options and a security-token cookie, and that fills ViewBag with the logged-in page
 * layout after each action. The session and menu options are read from route data under
 * "CURRENT_SESSION" and "CURRENT_OPTIONS" and cached per controller instance. After an action
 * runs, the layout is built only when a session exists and the query string does not ask for
 * "onlyplugins" or "none". During authorization the user repository is put into route data under
 * REPO_USUARIOS. The class also holds numeric codes for lookup tables and roles, plus a check on
 * uploaded file extensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.FrontEnd.WebUI.Models;
using DalveDor.Common.Entities;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class BaseController : Controller
    {
        /// <summary>
        /// Route-data key under which OnAuthorization stores _repUsuarios.
        /// </summary>
        public const string REPO_USUARIOS = "REPO_USUARIOS";

        /// <summary>
        /// These public fields are not assigned here. GenerarLayoutLogueado calls _repUsuarios
        /// whenever breadcrumb codes are given, so that field must be set before then or the call
        /// throws a NullReferenceException.
        /// </summary>
        public IService_General _srvGeneral;
        public IRepository_Usuarios _repUsuarios;
        public IService_Logs _srvLogs;
        public IService_Security _srvSecurity;
        public IService_Menu _srvMenu;

        /// <summary>
        /// Name of the cookie and the key inside it that holds the token; the read and write paths
        /// both depend on these two names matching.
        /// </summary>
        private const string SECURITYCOOKIENAME = "DALVEDORCOOKIE";
        private const string TOKENCOOKIEKEY = "CURRENTTOKENVALUE";


        /// <summary>
        /// Per-instance caches for CurrentSession and OptionsCurrentUser.
        /// </summary>
        private CurrentSession_DTO _currentSession;
        private List<OpcionDeMenuDto> _optionsCurrentUser;

        /// <summary>
        /// Codes identifying each lookup table. They are multiples of ten but not contiguous and
        /// partly out of order (350 comes before 320), so refer to them by name rather than by
        /// position or sequence.
        /// </summary>
        public const int TABLA_Actividades_Clientes = 10;
        public const int TABLA_Tipos_Clientes = 20;
        public const int TABLA_Estados_Clientes = 30;
        public const int TABLA_Provincias = 40;
        public const int TABLA_Tipos_ContactosClientes = 50;
        public const int TABLA_Condiciones_IVA = 60;
        public const int TABLA_Tipos_Facturas = 70;
        public const int TABLA_Tipos_Abonos = 80;
        public const int TABLA_Dias = 90;
        public const int TABLA_Rubros = 100;
        public const int TABLA_Unidad = 110;
        public const int TABLA_Tipos_Envases = 120;
        public const int TABLA_Calificacion_Crediticia = 130;
        public const int TABLA_Codigos_Marcas_Dispensers = 140;
        public const int TABLA_Tipos_Dispensers = 150;
        public const int TABLA_Tipos_Contratos_Dispensers = 160;
        public const int TABLA_Estados_Dispensers = 170;
        public const int TABLA_Estados_Orden_Compra = 190;
        public const int TABLA_Estados_Factura = 220;
        public const int TABLA_Tipos_Items_OrdenDeCompra = 270;
        public const int TABLA_SectoresContactos = 350;
        public const int TABLA_Tipos_Pedidos = 320;
        public const int TABLA_EstadosPedidos = 330;
        public const int TABLA_Bancos = 370;
        public const int TABLA_FORMASDEPAGO = 380;
        public const int TABLA_Tipos_Gastos = 390;
        public const int TABLA_Tipos_Incidentes = 500;
        public const int TABLA_Severidades = 520;
        public const int TABLA_Estados_Incidentes = 510;
        public const int TABLA_SubTipos_Incidentes = 530;
        public const int TABLA_Soluciones_Serv_Tec = 540;
        public const int TABLA_Sintomas_Serv_Tec = 550;
        public const int TABLA_UbicacionesDispensers = 560;
        public const int TABLA_CondicionesDispensers = 570;
        public const int TABLA_Motivos_Cierre_Serv_Tec = 580;
        public const int TABLA_TiposAjustes = 590;
        public const int TABLA_MotivosAjustes = 600;
        public const int TABLA_TiposComprobantesAfip = 610;
        public const int TABLA_AreasEmpresa = 640;
        public const int TABLA_EstadosDeMoviles = 650;
        public const int TABLA_PrioridadesDeServiciosTecnico = 660;
        public const int TABLA_MotivosDeAsignacion = 670;
        public const int TABLA_ultimaUbicacionEstados = 680;
        public const int TABLA_ZonasDeClientes = 690;
        public const int TABLA_Estados_Serv_Tec = 710;
        public const int TABLA_CondicionesDeVenta = 730;
        public const int TABLA_Colores = 740;
        public const int TABLA_FranjasHorarias = 750;
        public const int TABLA_TiposDeSolicitudesDeStock = 760;
        public const int TABLA_EstadosDeSolicitudesDeStock = 770;
        public const int TABLA_TiposDeAlarmasDeCliente = 780;
        public const int TABLA_MotivosDeSolicitudDeStock = 790;
        public const int TABLA_RubrosFiscales = 800;
        public const int TABLA_PrioridadesProveedor = 810;
        public const int TABLA_MarcasArticulos = 830;
        public const int TABLA_TiposArticulos = 840;
        public const int TABLA_TiposDeComprobantesFisicos = 850;
        public const int TABLA_AccionesSobreDispensers = 860;
        public const int TABLA_ParametrosMedicionesDispenser = 870;
        public const int TABLA_MotivosMovimientoDeStock = 880;
        public const int TABLA_EntidadesMovimientoDeStock = 890;
        public const int TABLA_GruposDeReponsablesIncidentes = 900;
        public const int TABLA_MarcasVehiculos = 910;
        public const int TABLA_EstadosVehiculos = 920;
        public const int TABLA_TiposDePublicaciones = 930;
        public const int TABLA_TiposDeFacturacion = 940;
        public const int TABLA_TiposDeListasDePrecios = 950;



        //Constantes para los roles
        public const int ROL_Repartidor = 70;
        /// <summary>
        /// Role codes, also listed out of numeric order.
        /// </summary>
        public const int ROL_Vendedor = 180;
        public const int ROL_Cobrador = 90;
        public const int ROL_ControladorPlaya = 100;
        public const int ROL_Tecnico = 110;
        public const int ROL_SuperAdmin = 10;
        public const int ROL_Director = 20;
        public const int ROL_ResponsableDeIncidente = 120;
        public const int ROL_AtencionAlCliente = 140;
        public const int ROL_Telefonistas = 220;

        //Resultados de las respuestas JSON
        public const bool result_ok = true;
        /// <summary>
        /// Paired flags and integer codes for reporting success or failure in JSON replies.
        /// </summary>
        public const bool result_error = false;
        public const int SUCCESS = 0;
        public const int FAILURE = 1;

        //Extensiones que el servidor web ejecuta al pedir el archivo
        private static readonly string[] ExtensionesNoPermitidas = new string[]
        {
            ".aspx", ".asp", ".ascx", ".ashx", ".asmx", ".axd", ".asa", ".asax", ".cer", ".cdx",
            ".cshtml", ".vbhtml", ".config", ".svc", ".soap", ".rem", ".xamlx", ".master",
            ".shtml", ".shtm", ".stm", ".php", ".cgi", ".pl", ".exe", ".dll", ".bat", ".cmd", ".com"
        };

        /// <summary>
        /// Whether a file uploaded under this name would be run by the web server when requested from
        /// the web-served folder it is stored in.
        /// </summary>
        protected static bool EsArchivoNoPermitido(string nombreArchivo)
        {
            // Trailing dots and spaces are stripped because Windows drops them when saving a file,
            // so "shell.aspx. " would land on disk as shell.aspx. For example, "Shell.ASPX. "
            // becomes "Shell.ASPX", which gives ".aspx" after lowering. A name with no extension
            // yields "" and passes. A null name throws.
            string extension = System.IO.Path.GetExtension(nombreArchivo.TrimEnd('.', ' ')).ToLowerInvariant();
            // Only the last extension is compared, and it must match exactly. For example,
            // "a.aspx.txt" gives ".txt" and is allowed.
            return Array.IndexOf(ExtensionesNoPermitidas, extension) >= 0;
        }

        public CurrentSession_DTO CurrentSession
        {
            get
            {
                // A missing or wrongly typed route value makes `as` return null, and null is not
                // cached, so route data is read again on each access until a value appears.
                if (_currentSession == null)
                {
                    _currentSession = this.ControllerContext.RouteData.Values["CURRENT_SESSION"] as CurrentSession_DTO;
                }

                return _currentSession;
            }
        }
        public List<OpcionDeMenuDto> OptionsCurrentUser
        {
            get
            {
                if (_optionsCurrentUser == null)
                {
                    // Same lazy read as CurrentSession; a null result is re-read on each access.
                    _optionsCurrentUser = this.ControllerContext.RouteData.Values["CURRENT_OPTIONS"] as List<OpcionDeMenuDto>;
                }

                return _optionsCurrentUser;
            }
        }

        /// <summary>
        /// Set by derived actions and read in OnActionExecuted to mark the selected menu entry and
        /// to build breadcrumbs.
        /// </summary>
        public string CodigoOpcionSeleccionada { get; set; }
        public string[] CodigosOpcionNavegacion { get; set; }
        /// <summary>
        /// Defaults to true; an action can set it to false to skip layout generation for its
        /// response.
        /// </summary>
        public bool GenerarLayout = true;

        public string CurrentToken
        {
            get
            {
                return GetTokenCookieValue();
            }
        }

        private string GetTokenCookieValue()
        {
            // Reads the cookie sent with the incoming request, not one just added to the response.
            HttpCookie _SecurityCookie = Request.Cookies[SECURITYCOOKIENAME];

            if (_SecurityCookie != null)
            {
                // When the cookie lacks the key, the value is null and Convert.ToString returns
                // null, so callers get null both with and without the cookie.
                return Convert.ToString(_SecurityCookie.Values[TOKENCOOKIEKEY]);
            }
            else
            {
                return null;
            }
        }

        public void SetTokenCookie(string _TokenValue)
        {
            // A null or empty token writes the cookie with an expiry one day in the past, so the
            // browser discards it. Any other value is stored with a one-day expiry based on server
            // local time.
            if (String.IsNullOrEmpty(_TokenValue))
            {
                HttpCookie c = new HttpCookie(SECURITYCOOKIENAME);
                c.Values[TOKENCOOKIEKEY] = null;
                c.Expires = System.DateTime.Now.AddDays(-1);
                Response.Cookies.Add(c);
            }
            else
            {
                HttpCookie c = new HttpCookie(SECURITYCOOKIENAME);
                c.Values[TOKENCOOKIEKEY] = _TokenValue;
                c.Expires = System.DateTime.Now.AddDays(1);
                Response.Cookies.Add(c);
            }
        }

        /// <summary>
        /// Removes the token by reusing the expiring branch of SetTokenCookie.
        /// </summary>
        public void DeleteTokenCookie()
        {
            SetTokenCookie(null);
        }

        /// <summary>
        /// Puts the menu model, optional breadcrumbs and session into ViewBag for the shared
        /// layout. Breadcrumbs are fetched only for a non-empty code array, so
        /// ViewBag.NavigationOptions stays unset otherwise.
        /// </summary>
        public void GenerarLayoutLogueado(string opcionSeleccionada, string[] opcionesNavegacion)
        {
            MainMenu_Model mnuModel = new MainMenu_Model();
            mnuModel.OpcionesMenu = OptionsCurrentUser;
            mnuModel.CodigoOpcionSeleccionado = opcionSeleccionada;

            ViewBag.OpcionesMenu = mnuModel;

            if (opcionesNavegacion != null && opcionesNavegacion.Length > 0)
            {
                ViewBag.NavigationOptions = _repUsuarios.ObtenerOpcionesParaBreadcrums(opcionesNavegacion.ToList());
            }

            ViewBag.CurrentSession = this.CurrentSession;
        }

        protected override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            //Si estoy pasando el layout=onlyplugins no corresponde armar el layout completo de la página
            if (Request.QueryString["layout"] == "onlyplugins" || Request.QueryString["layout"] == "none")
            {
                // The query comparison is case-sensitive. For example, "layout=none" turns layout
                // off, but "layout=None" does not.
                GenerarLayout = false;
            }

            // Without a session (an anonymous request), no menu or breadcrumbs are built even if
            // GenerarLayout is true.
            if (GenerarLayout && this.CurrentSession != null)
            {
                GenerarLayoutLogueado(CodigoOpcionSeleccionada, CodigosOpcionNavegacion);
            }

            // The base call comes after ViewBag is filled, so the values are present before any
            // result executes.
            base.OnActionExecuted(filterContext);
        }

        protected override void OnAuthorization(AuthorizationContext filterContext)
        {
            // The base authorization runs first. RouteValueDictionary.Add then throws if
            // REPO_USUARIOS is already present in this request's route data.
            base.OnAuthorization(filterContext);

            this.ControllerContext.RouteData.Values.Add(REPO_USUARIOS, this._repUsuarios);
        }

    }
}
