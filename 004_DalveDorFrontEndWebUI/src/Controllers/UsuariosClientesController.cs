/*
 * Serves the web portal for a client user. The page actions set the selected menu option and the
 * navigation codes, then return a view. The JSON actions read data for the client tied to the
 * session and wrap it in one shared envelope: Resultado 0 with the data, or Resultado 1 with the
 * exception message. Each JSON action sets GenerarLayout to false and turns the desde and hasta
 * text into dates through Misc. It then calls injected services or repositories with the client
 * id, and usually with CurrentSession. Several actions take a clienteId argument that is used only
 * when the session user has no client id. The two file actions return bytes directly and catch
 * nothing, so their exceptions leave the action.
 */
using System;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using System.Linq;
using System.Collections.Generic;
using DalveDor.BackEnd.Common.Utilities;
using System.IO;
using DalveDor.Common.Entities;
using DalveDor.Common.Entities.MongoEntities;
using DalveDor.Common.Entities.DTOs.AccesoWebCliente;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// Every action gets the client id from CurrentSession.User.cliente_id, which is a nullable
    /// int. Reading its .Value throws InvalidOperationException when it is null, so each action
    /// either checks it first or reads it inside its try block.
    /// </summary>
    public class UsuariosClientesController : BaseController
    {
        #region Constructor

        /// <summary>
        /// The seven portal-specific dependencies are readonly. They are set once in the
        /// constructor and only read after that.
        /// </summary>
        private readonly IService_Movimientos _srvMovimientos;
        private readonly IService_VentasEntregas _srvVentasEntregas;
        private readonly IService_Facturas _srvFacturacion;
        private readonly IService_Cliente _srvCliente;
        private readonly IRepository_UsuarioCliente _repUsuarioCliente;
        private readonly IRepository_DescargaComprobantes _repDescargasComprobantes;
        private readonly IRepository_Publicaciones _repPublicaciones;

        /// <summary>
        /// All twelve dependencies arrive through this constructor. Five of them, plus repUsuarios,
        /// go into members that this class does not declare, so those members come from
        /// BaseController.
        /// </summary>
        public UsuariosClientesController(
            IRepository_Usuarios repUsuarios,
            IService_Security srvSecurity, 
            IService_Menu srvMenu, 
            IService_General srvGeneral, 
            IService_Logs srvLogs,
            IService_Movimientos srvMovimientos,
            IService_VentasEntregas srvVentasEntregas,
            IService_Facturas srvFacturacion,
            IService_Cliente srvCliente,
            IRepository_UsuarioCliente repUsuarioCliente,
            IRepository_DescargaComprobantes repDescargasComprobantes,
            IRepository_Publicaciones repPublicaciones)
        {
            // These assignments and the one to _repUsuarios below fill BaseController members
            // directly instead of passing them to a base constructor.
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvLogs = srvLogs;
            _srvMovimientos = srvMovimientos;
            _srvVentasEntregas = srvVentasEntregas;
            _srvFacturacion = srvFacturacion;
            _srvCliente = srvCliente;
            _repUsuarioCliente = repUsuarioCliente;
            _repDescargasComprobantes = repDescargasComprobantes;
            _repPublicaciones = repPublicaciones;
            _repUsuarios = repUsuarios;
        }

        #endregion

        #region Views

        /// <summary>
        /// Inicio del panel del cliente . El método verifica si la sessión corresponde a un cliente válido de AccesoWeb
        /// </summary>
        [TokenValidation(OpcionesDeMenu.HOME)]
        public ActionResult Home()
        {
            // The selected code and the navigation list are set before the client check, so they
            // are already assigned when the request is redirected.
            CodigoOpcionSeleccionada = OpcionesDeMenu.HOME;
            CodigosOpcionNavegacion = new string[] { OpcionesDeMenu.HOME };

            // Si no es un cliente de accesoWeb redirecciono al Home principal
            if (CurrentSession.User.cliente_id == null)
            {
                // A session user without a client id is sent to Home/Index and does not get the
                // portal home view. Returning here also keeps the .Value read below from running
                // on null.
                return RedirectToAction("Index", "Home");
            }

            // Gives the view the session's client id through ViewBag. The null case has already
            // returned above.
            ViewBag.clienteId = CurrentSession.User.cliente_id.Value;

            return View();
        }

        /// <summary>
        /// Request a Search/Cuenta del portal de clientes de acceso-web.
        /// </summary>
        [TokenValidation(OpcionesDeMenu.CLI_CUENTA)]
        public ActionResult Cuenta()
        {
            // The navigation list goes from HOME to this page's option, and the selected code is
            // that same last entry.
            CodigoOpcionSeleccionada = OpcionesDeMenu.CLI_CUENTA;
            CodigosOpcionNavegacion = new string[] { OpcionesDeMenu.HOME, OpcionesDeMenu.CLI_CUENTA };

            return View();
        }

        /// <summary>
        /// Request a Search/Facturas del portal de clientes de acceso-web.
        /// </summary>
        [TokenValidation(OpcionesDeMenu.CLI_FACTURAS)]
        public ActionResult Facturas()
        {
            // Same pattern as Cuenta, using the invoices option code for both the selection and
            // the last navigation entry.
            CodigoOpcionSeleccionada = OpcionesDeMenu.CLI_FACTURAS;
            CodigosOpcionNavegacion = new string[] { OpcionesDeMenu.HOME, OpcionesDeMenu.CLI_FACTURAS };

            return View();
        }

        /// <summary>
        /// Descarga el PDF de una factura del cliente de acceso-web.
        /// </summary>
        [TokenValidation(OpcionesDeMenu.CLI_FACTURAS)]
        public FileResult DescargarFactura(long id)
        {
            // The invoice is fetched by the requested id before ownership is checked. Nothing here
            // catches exceptions, so a failed lookup, a null client id or the mismatch below ends
            // the request with an unhandled error instead of the JSON envelope.
            var factura = _srvFacturacion.ObtenerFacturaDetalles(id, CurrentSession);

            // Verifico que la factura pertenezca al cliente
            if (factura.cliente_id != CurrentSession.User.cliente_id.Value)
                throw new Exception("La factura no pertenece al usuario");

            // Reads the whole file into memory from the site's Facturas folder joined with the
            // stored pathFactura. It sends the file as application/octet-stream, so browsers treat
            // it as a download. The download name comes from the requested id, so id 42 gives
            // factura_42.pdf.
            return File(
                System.IO.File.ReadAllBytes(Path.Combine(Server.MapPath("~/Facturas"), factura.pathFactura)),
                "application/octet-stream",
                "factura_" + id + ".pdf");
        }

        /// <summary>
        /// Request a Search/Remitos del portal de clientes de acceso-web.
        /// </summary>
        [TokenValidation(OpcionesDeMenu.CLI_REMITOS)]
        public ActionResult Remitos()
        {
            // Same pattern as Facturas, using the delivery notes option code.
            CodigoOpcionSeleccionada = OpcionesDeMenu.CLI_REMITOS;
            CodigosOpcionNavegacion = new string[] { OpcionesDeMenu.HOME, OpcionesDeMenu.CLI_REMITOS };

            return View();
        }

        /// <summary>
        /// Request a Search/Últimas Visitas del portal de clientes de acceso-web.
        /// </summary>
        [TokenValidation(OpcionesDeMenu.CLI_HOME)]
        public ActionResult UltimasVisitas()
        {
            // The literal CLI_ULTVIS is used both as the selected code and as the last navigation
            // entry, so both must change together. The TokenValidation attribute uses CLI_HOME
            // instead.
            CodigoOpcionSeleccionada = "CLI_ULTVIS";
            CodigosOpcionNavegacion = new string[] { OpcionesDeMenu.HOME, "CLI_ULTVIS" };

            return View();
        }

        /// <summary>
        /// Request a Search/Cuenta Web del portal de clientes de acceso-web.
        /// </summary>
        [TokenValidation(OpcionesDeMenu.CLI_HOME)]
        public ActionResult CuentaWeb()
        {
            // Uses the literal CLI_ACCESO_WEB for the selection and the navigation entry, again
            // under a CLI_HOME token check.
            CodigoOpcionSeleccionada = "CLI_ACCESO_WEB";
            CodigosOpcionNavegacion = new string[] { OpcionesDeMenu.HOME, "CLI_ACCESO_WEB" };

            return View();
        }

        /// <summary>
        /// Request a Search/Publicaciones del portal de clientes de acceso-web.
        /// </summary>
        [TokenValidation(OpcionesDeMenu.CLI_HOME)]
        public ActionResult Publicaciones()
        {
            // Uses the literal CLI_DESCARGABLES in both places, with the same CLI_HOME token
            // check.
            CodigoOpcionSeleccionada = "CLI_DESCARGABLES";
            CodigosOpcionNavegacion = new string[] { OpcionesDeMenu.HOME, "CLI_DESCARGABLES" };

            return View();
        }
        #endregion

        #region MethodsJSONS

        /// <summary>
        /// Retorna todos los datos solicitados por la vista correspondiente. Si lo solicitado por la vista no es correcto, retorna "false"
        /// </summary>
        /// <returns></returns>
        [TokenValidation("CLI_RESUCTA")]
        public JsonResult GetDataFor_Cuenta()
        {
            // Set before the try block, so it is already in place on both the success path and the
            // error path.
            GenerarLayout = false;

            try
            {
                // Reading .Value inside the try turns a session without a client id into Resultado
                // 1 with the InvalidOperationException message, not an unhandled error.
                int clienteId = CurrentSession.User.cliente_id.Value;

                // ObtenerCliente gets only CurrentToken, while the balance lookups below get the
                // whole CurrentSession.
                var dataCliente = _srvCliente.ObtenerCliente(clienteId, CurrentToken);
                // The consumption balance and the billing balance both come from
                // ObtenerSaldosDeCliente for the same client id.
                var dataSaldoConsumo = _srvCliente.ObtenerSaldosDeCliente(clienteId, CurrentSession).saldoCuentaConsumo;
                var dataSaldoFacturacion = _srvCliente.ObtenerSaldosDeCliente(clienteId, CurrentSession).saldoCuentaFacturacion;

                // On success Mensaje is sent as an empty string, so the response has the same
                // Resultado and Mensaje keys on both outcomes.
                return Json(new { datosCliente = dataCliente, saldoConsumo = dataSaldoConsumo, saldoFacturacion = dataSaldoFacturacion, Resultado = 0, Mensaje = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Any failure in the three lookups leaves out all data keys, so callers must check
                // Resultado before reading datosCliente or the balances.
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Retorna todos los datos solicitados por la vista correspondiente. Si lo solicitado por la vista no es correcto, retorna "false"
        /// </summary>
        /// <returns></returns>
        [TokenValidation(OpcionesDeMenu.CLI_FACTURAS)]
        public JsonResult GetDataFor_Facturas()
        {
            GenerarLayout = false;

            try
            {
                // Returns only the client record. No invoice rows are included; ObtenerFacturas
                // serves those for a date range.
                var dataCliente = _srvCliente.ObtenerCliente(CurrentSession.User.cliente_id.Value, CurrentToken);

                return Json(new { datosCliente = dataCliente, Resultado = 0, Mensaje = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Retorna todos los datos solicitados por la vista correspondiente. Si lo solicitado por la vista no es correcto, retorna "false"
        /// </summary>
        /// <returns></returns>
        [TokenValidation(OpcionesDeMenu.CLI_REMITOS)]
        public JsonResult GetDataFor_Remitos()
        {
            GenerarLayout = false;

            try
            {
                // Same result as GetDataFor_Facturas. Only the token check differs, using the
                // delivery notes option.
                var dataCliente = _srvCliente.ObtenerCliente(CurrentSession.User.cliente_id.Value, CurrentToken);

                return Json(new { datosCliente = dataCliente, Resultado = 0, Mensaje = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Same shape as GetDataFor_Remitos, but checked against CLI_HOME.
        /// </summary>
        [TokenValidation(OpcionesDeMenu.CLI_HOME)]
        public JsonResult GetDataFor_Visitas()
        {
            GenerarLayout = false;

            try
            {
                var dataCliente = _srvCliente.ObtenerCliente(CurrentSession.User.cliente_id.Value, CurrentToken);

                return Json(new { datosCliente = dataCliente, Resultado = 0, Mensaje = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Retorna el dashboard principal de acceso Web
        /// </summary>
        /// <param name="clienteId"></param>
        /// <returns></returns>
        [HttpGet]
        [TokenValidation(OpcionesDeMenu.HOME)]
        public JsonResult ObtenerDashboard(int? clienteId)
        {
            GenerarLayout = false;

            try
            {
                // The session's client id wins, and the clienteId argument is used only when the
                // session has none. For example, session 7 with argument 9 reads client 7, and no
                // session client with argument 9 reads client 9. If both are null, .Value throws
                // and the caller gets Resultado 1.
                var data = _repUsuarioCliente.ObtenerDashboarDeCliente(CurrentSession.User.cliente_id.HasValue ? CurrentSession.User.cliente_id.Value : clienteId.Value, CurrentSession);

                // A successful response carries no Mensaje key, unlike the GetDataFor actions.
                return Json(new { data = data, Resultado = 0 }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Retorna los datos de la cuenta del cliente, búsqueda por rango de fechas
        /// </summary>
        /// <param name="desde"></param>
        /// <param name="hasta"></param>
        /// <returns></returns>
        [HttpPost]
        [TokenValidation("CLI_RESUCTA")]
        public JsonResult ObtenerDatosCuentaCorriente(string desde, string hasta)
        {
            GenerarLayout = false;

            try
            {
                // Unlike the dashboard actions, this one takes no clienteId argument. It works
                // only for a session user that has a client id.
                int _clienteId = CurrentSession.User.cliente_id.Value;

                // The same pair of bounds feeds all four queries below, so every list covers one
                // period. Any exception raised while turning the posted strings into dates becomes
                // Resultado 1.
                DateTime _desde = Misc.GetStartDate(desde);
                DateTime _hasta = Misc.GetEndtDate(hasta);

                // The four queries run one after another. The first exception skips the rest and
                // replaces the whole response with Resultado 1, so the page never gets only some
                // of the lists.
                var datosMovimientosConsumos = _srvMovimientos.ObtenerMovimientos_Consumos(

                                                    _clienteId,
                                                    _desde, 
                                                    _hasta);

                var datosMovimientosFacturas = _srvMovimientos.ObtenerMovimientos_Facturas(

                                                    _clienteId, 
                                                    _desde, 
                                                    _hasta);

                // Only the two article queries also receive CurrentSession; the two movement
                // queries take just the client id and the dates.
                var articulosVendidosAlCliente = _srvVentasEntregas.ObtenerArticulosVendidosPorCliente(
                    
                                                    _clienteId, 
                                                    _desde, 
                                                    _hasta, 
                                                    CurrentSession);

                var articulosDisponiblesPorVigencia = _srvMovimientos.ObtenerArticulosDisponiblesPorVigencia(

                                                    _clienteId, 
                                                    _desde, 
                                                    _hasta, 
                                                    CurrentSession);
                    
                // The sold articles go out under the key articulosFacturadosAlCliente, not under
                // the local variable's name. Client code must use the JSON key.
                return Json(new {   movimientosConsumos = datosMovimientosConsumos,
                                    movimientosFacturas = datosMovimientosFacturas, 
                                    articulosFacturadosAlCliente = articulosVendidosAlCliente,
                                    articulosDisponiblesPorVigencia = articulosDisponiblesPorVigencia,
                                    Resultado = 0, Mensaje = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new {Resultado=1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Retorna las visitas al cliente, búsqueda por rango de fechas
        /// </summary>
        /// <param name="desde"></param>
        /// <param name="hasta"></param>
        /// <returns></returns>
        [HttpPost]
        [TokenValidation(OpcionesDeMenu.CLI_HOME)]
        public JsonResult ObtenerVisitas(string desde, string hasta)
        {
            GenerarLayout = false;

            try
            {
                // Reads only the session's client id and ignores any client passed in the request.
                int clienteId = CurrentSession.User.cliente_id.Value;

                DateTime _desde = Misc.GetStartDate(desde);
                DateTime _hasta = Misc.GetEndtDate(hasta);

                // This call takes the two dates first and the client id third, which is the
                // reverse of the order used in the movement queries above.
                var datosVisitas = _srvMovimientos.ObtenerVisitasDeHojasDeRutas(_desde, _hasta, clienteId, CurrentSession);

                return Json(new { data = datosVisitas, Resultado = 0, Mensaje = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Retorna las facturas del cliente, búsqueda por rango de fechas
        /// </summary>
        /// <param name="desde"></param>
        /// <param name="hasta"></param>
        /// <returns></returns>
        [HttpPost]
        [TokenValidation(OpcionesDeMenu.CLI_FACTURAS)]
        public JsonResult ObtenerFacturas(string desde, string hasta)
        {
            GenerarLayout = false;

            try
            {
                int _clienteId = CurrentSession.User.cliente_id.Value;

                DateTime _desde = Misc.GetStartDate(desde);
                DateTime _hasta = Misc.GetEndtDate(hasta);

                // The invoices are sorted by id, highest first. For example, ids 5, 9 and 7 come
                // back as 9, 7, 5.
                var datosFacturas = _srvFacturacion.ObtenerFacturasDelCliente(_clienteId, _desde, _hasta, CurrentSession).OrderByDescending(x => x.id);

                return Json(new { data = datosFacturas, Resultado = 0, Mensaje = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Retorna los remitos del cliente, búsqueda por rango de fechas
        /// </summary>
        /// <param name="desde"></param>
        /// <param name="hasta"></param>
        /// <returns></returns>
        [HttpPost]
        [TokenValidation(OpcionesDeMenu.CLI_REMITOS)]
        public JsonResult ObtenerRemitos(string desde, string hasta)
        {
            GenerarLayout = false;

            try
            {
                int _clienteId = CurrentSession.User.cliente_id.Value;

                DateTime _desde = Misc.GetStartDate(desde);
                DateTime _hasta = Misc.GetEndtDate(hasta);

                // The delivery notes also come from the invoicing service and are returned in
                // whatever order it gives, with no sorting here.
                var datosRemitos = _srvFacturacion.ObtenerRemitosDelCliente(_clienteId, _desde, _hasta, CurrentSession);

                return Json(new { data = datosRemitos, Resultado = 0, Mensaje = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Retorna todos los datos del cliente en formato JSON
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [TokenValidation(OpcionesDeMenu.CLI_HOME)]
        public JsonResult ObtenerCliente()
        {
            GenerarLayout = false;

            try
            {
                // BuscarCliente receives only the id, with no token or session, unlike the
                // ObtenerCliente calls in the GetDataFor actions.
                var datos = _srvCliente.BuscarCliente(CurrentSession.User.cliente_id.Value);

                return Json(new { data = datos, Resultado = 0 }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Retorna todos los comprobantes de un cliente en formato JSON
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [TokenValidation(OpcionesDeMenu.CLI_HOME)]
        public JsonResult ObtenerComprobantes(string desde, string hasta)
        {
            GenerarLayout = false;

            try
            {
                // A GET action, so desde and hasta arrive in the query string. The client id still
                // comes only from the session.
                var _clienteId = CurrentSession.User.cliente_id.Value;
                DateTime _desde = Misc.GetStartDate(desde);
                DateTime _hasta = Misc.GetEndtDate(hasta);

                var datos = _repUsuarioCliente.ObtenerDatosDeComprobantes(_clienteId, _desde, _hasta, CurrentSession);

                return Json(new { data = datos, Resultado = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Convierte el comprobante en un PDF y lo exporta hacia el cliente. 
        /// </summary>
        /// <param name="idComprobante"></param>
        /// <param name="tipoComprobante"></param>
        /// <returns></returns>
        [HttpGet]
        [TokenValidation(OpcionesDeMenu.CLI_HOME)]
        public FileResult ObtenerComprobante(long idComprobante, int tipoComprobante)
        {
            GenerarLayout = false;

            // tipoComprobante is cast straight to EntidadesDeEmail, and a C# enum cast does not
            // check that the integer matches a defined member. Nothing here catches exceptions, so
            // a failed lookup ends the request without the JSON envelope.
            var comprobante = _repDescargasComprobantes.ObtenerPdfComprobante((EntidadesDeEmail)tipoComprobante, idComprobante, true, CurrentSession);

            // The bytes, the application/pdf content type and the repository's file name are sent
            // as they are.
            return File(comprobante.contenido, "application/pdf", comprobante.nombreArchivo);
        }

        /// <summary>
        /// Retorna los consumos del cliente
        /// </summary>
        /// <param name="desde"></param>
        /// <param name="hasta"></param>
        /// <returns></returns>
        [HttpGet]
        [TokenValidation(OpcionesDeMenu.CLI_HOME)]
        public JsonResult ObtenerConsumos(string desde, string hasta, int? clienteId)
        {
            GenerarLayout = false;

            try
            {
                DateTime _desde = Misc.GetStartDate(desde);
                DateTime _hasta = Misc.GetEndtDate(hasta);

                // The client id is chosen as in ObtenerDashboard. The sales are sorted by
                // fechaVenta, newest first, and ToList runs the sort inside the try, so an error
                // from it is still reported as Resultado 1.
                var datos = _srvVentasEntregas.BuscarVentasEntregasPorCliente(_desde, _hasta, CurrentSession.User.cliente_id.HasValue ? CurrentSession.User.cliente_id.Value : clienteId.Value, CurrentSession).OrderByDescending(x => x.fechaVenta).ToList();

                return Json(new { data = datos, Resultado = 0 }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Retorna los cobros del cliente
        /// </summary>
        /// <param name="desde"></param>
        /// <param name="hasta"></param>
        /// <returns></returns>
        [HttpGet]
        [TokenValidation(OpcionesDeMenu.CLI_HOME)]
        public JsonResult ObtenerCobros(string desde, string hasta, int? clienteId)
        {
            GenerarLayout = false;

            try
            {
                DateTime _desde = Misc.GetStartDate(desde);
                DateTime _hasta = Misc.GetEndtDate(hasta);

                // The client id is chosen the same way: session first, then the argument. The date
                // range is passed after the client id here.
                var datos = _repUsuarioCliente.ObtenerDashboardCobros(CurrentSession.User.cliente_id.HasValue ? CurrentSession.User.cliente_id.Value : clienteId.Value, _desde, _hasta, CurrentSession);

                return Json(new { data = datos, Resultado = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Permite a un usuario o cliente modificar su contraseña
        /// </summary>
        /// <param name="currentPassword"></param>
        /// <param name="newPassword"></param>
        /// <param name="newPasswordRep"></param>
        /// <param name="clienteId"></param>
        /// <returns></returns>
        [HttpPost]
        [TokenValidation(OpcionesDeMenu.HOME)]
        public JsonResult CambiarPassword(string currentPassword, string newPassword, string newPasswordRep, int? clienteId)
        {
            GenerarLayout = false;

            try
            {
                // The mismatch check runs only when both ids are present. A session client that
                // sends no clienteId simply changes its own password.
                if(CurrentSession.User.cliente_id!= null && clienteId != null)
                {
                    if(clienteId.Value != CurrentSession.User.cliente_id.Value)
                    {
                        // For example, session client 10 sending clienteId 12 lands here, and the
                        // caller gets Resultado 1 with this message.
                        throw new Exception("Está intentando modificar la contraseña de un usuario distinto al de la sesión");
                    }
                }

                // The id is resolved as in the dashboard actions. The three password strings go to
                // the repository unchanged, and any check between newPassword and newPasswordRep
                // happens there.
                _repUsuarioCliente.CambiarPassword(currentPassword, newPassword, newPasswordRep, CurrentSession.User.cliente_id.HasValue ? CurrentSession.User.cliente_id.Value : clienteId.Value, CurrentSession);

                // Success returns only Resultado 0, with no Mensaje.
                return Json(new { Resultado = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Retorna las publicaciones a los clientes - AccessoWeb
        /// </summary>
        /// <param name="clienteId"></param>
        /// <returns></returns>
        [HttpGet]
        [TokenValidation(OpcionesDeMenu.CLI_HOME)]
        public JsonResult ObtenerPublicaciones(int? clienteId)
        {
            GenerarLayout = false;

            try
            {
                // The publications are read for the session client, or for clienteId when the
                // session has none.
                List<ViewPublicacionAClienteDto> datos =  _repPublicaciones.ObtenerPublicaciones(CurrentSession.User.cliente_id.HasValue ? CurrentSession.User.cliente_id.Value : clienteId.Value, CurrentSession);

                // Builds the distinct publication types in ascending order for the view, so types
                // B, A, B give A, B. An empty publication list gives an empty type list.
                var tiposPublicaciones = datos.Select(x => x.tipoPublicacion).Distinct().OrderBy(x => x).ToList();

                return Json(new { data = datos, tipos = tiposPublicaciones, Resultado = 0 }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        /// <summary>
        /// Retorna los datos de servicios técnicos del cliente
        /// </summary>
        /// <param name="desde"></param>
        /// <param name="hasta"></param>
        /// <returns></returns>
        [TokenValidation(OpcionesDeMenu.HOME)]
        [HttpGet]
        public JsonResult ObtenerServiciosTecnicos(string desde, string hasta, int? clienteId)
        {
            GenerarLayout = false;

            try
            {
                DateTime _desde = Misc.GetStartDate(desde);
                DateTime _hasta = Misc.GetEndtDate(hasta);

                // This action is checked against the HOME option rather than CLI_HOME. It chooses
                // the client id the same way and passes the date range to the technical service
                // dashboard query.
                DashboardServicioTecnicoCliente datos = _repUsuarioCliente.ObtenerDashboardServicioTecnicoCliente(CurrentSession.User.cliente_id.HasValue ? CurrentSession.User.cliente_id.Value : clienteId.Value, _desde, _hasta, CurrentSession);

                return Json(new { data = datos, Resultado = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Resultado = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion
    }
}
