/*
 * Handles controles de playa. Index and Create return bare views, whose data is then fetched as
 * JSON through DataForIndex and DataForCreate; the other actions search, load, save, delete and
 * confirm controls. Much of the work goes through IService_ControlDePlaya with CurrentSession,
 * while repartos, drivers and route sheets come from their own services, and confirmation and
 * preloaded dispensers go straight to repositories. Every JSON answer carries errorCode 0 on
 * success, or 1 with text from the exception on failure. A control is saved either from a desktop
 * form, where the client supplies id, date and time, or from a mobile endpoint, where the server
 * sets the time and the approving user.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebUI.Models;
using DalveDor.FrontEnd.WebUI.Models.Pages;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class ControlesDePlayaController : BaseController
    {
        private IService_ControlDePlaya _srvControlDePlaya;
        private IService_Articulos _srvArticulo;
        private IService_Usuario _srvUsuario;
        private IService_Reparto _srvReparto;
        private IService_HojasDeRutas _srvHojasDeRutas;

        /// <summary>
        /// These repositories are used directly, without a service in between: confirmation goes to
        /// _repControlDePlaya and preloaded dispensers to _repServicioTecnico.
        /// </summary>
        private IRepository_ControlDePlaya _repControlDePlaya;
        private IRepository_ServicioTecnico _repServicioTecnico;

        /// <summary>
        /// Dependencies are injected. _srvSecurity, _srvMenu, _srvGeneral and _repUsuarios are
        /// inherited members, set here because base() takes none of them.
        /// </summary>
        public ControlesDePlayaController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral, IService_Articulos srvArticulo, IService_Usuario srvUsuario, IService_ControlDePlaya srvControlDePlaya, IService_HojasDeRutas srvHojasDeRutas, IService_Reparto srvReparto, IRepository_ControlDePlaya repControlDePlaya, IRepository_ServicioTecnico repServicioTecnico)
            : base()
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvArticulo = srvArticulo;
            _srvUsuario = srvUsuario;
            _srvControlDePlaya = srvControlDePlaya;
            _srvHojasDeRutas = srvHojasDeRutas;
            _srvReparto = srvReparto;

            _repControlDePlaya = repControlDePlaya;
            _repServicioTecnico = repServicioTecnico;

            _repUsuarios = repUsuarios;
        }

        [HttpGet]
        [TokenValidationAttribute("CTRLDEPLAYA_BUSCAR")]
        public ActionResult Index()
        {
            // Index and Create only set the navigation codes and return an empty view; their data
            // comes later from DataForIndex and DataForCreate.
            this.CodigosOpcionNavegacion = new[] { "HOME", "CTRLDEPLAYA_BUSCAR" };
            this.CodigoOpcionSeleccionada = "CTRLDEPLAYA_BUSCAR";

            return View();
        }

        [HttpGet]
        [TokenValidationAttribute("CTRLDEPLAYA_CREATE")]
        public ActionResult Create()
        {
            // The navigation path of Create goes through the search option CTRLDEPLAYA_BUSCAR.
            this.CodigosOpcionNavegacion = new[] { "HOME", "CTRLDEPLAYA_BUSCAR", "CTRLDEPLAYA_CREATE" };
            this.CodigoOpcionSeleccionada = "CTRLDEPLAYA_CREATE";

            return View();
        }

        [HttpGet]
        [TokenValidationAttribute("CTRLDEPLAYA_BUSCAR")]
        public JsonResult DataForIndex()
        {
            try
            {
                // Repartos are fetched with CurrentToken, while the control-de-playa calls below
                // use CurrentSession.
                var repartos = _srvReparto.ObtenerRepartos(CurrentToken);
                return Json(new { errorCode = 0, repartos = repartos }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var retData = new { errorCode = 1, errorMessage = ex.Message };
                return Json(retData, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidationAttribute("CTRLDEPLAYA_CREATE")]
        public JsonResult DataForCreate()
        {
            try
            {
                // The drivers are the users with the driver's role (ROL_Repartidor).
                var choferes = _srvUsuario.ObtenerUsuariosPorRol(ROL_Repartidor, CurrentToken);
                var hojasDeRutas = _srvHojasDeRutas.ObtenerHojasDeRutasActivas(CurrentSession);
                // Event types are fixed here rather than loaded: id 1 is Salida and id 2 is
                // Entrada. One of these ids comes back as tipoEventoId when a control is saved.
                var tiposEvento = new[] { new { id = 1, nombre = "Salida" }, new { id = 2, nombre = "Entrada" } };
                // All four lists are built before any JSON is written, so a failure in any of them
                // yields only errorCode 1 and its message, with no partial data.
                var articulos = _srvControlDePlaya.ObtenerArticulosControlables(CurrentSession);
                return Json(new { errorCode = 0, errorMessage = "", choferes = choferes, hojasDeRutas = hojasDeRutas, eventos = tiposEvento, articulos = articulos }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var retData = new { errorCode = 1, errorMessage = ex.Message };
                return Json(retData, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidationAttribute("CTRLDEPLAYA_CREATE")]
        public JsonResult ObtenerControlDePlaya(long controlDePlaya_id)
        {
            // Loads one existing control by its long id and returns the whole view DTO under
            // model. It is gated by the create code.
            try
            {
                VIEW_ControlesDePlaya_DTO controlDePlaya = _srvControlDePlaya.ObtenerDetallesDeControlDePlaya(controlDePlaya_id, CurrentSession);

                return Json(new { errorCode = 0, errorMessage = "", model = controlDePlaya }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, errorMessage = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidationAttribute("CTRLDEPLAYA_EDIT")]
        public JsonResult BuscarControlesDePlaya(String fecha, int repartoId, List<int> tiposDeEventosIds, bool cargarArticulos)
        {
            this.GenerarLayout = false;
            try
            {
                // The posted fecha is parsed and cut to midnight with .Date, so any time part is
                // dropped; for example, a value that parses to 10:45 on a day searches that day at
                // 00:00.
                var fechaClean = BackEnd.Common.Utilities.Misc.ConverToDateTime(fecha).Date;

                // The single repartoId is wrapped in a one-element list, since the service takes a
                // list. The event type ids are passed as posted.
                List<VIEW_ControlesDePlaya_DTO> lstControlesDePlaya = _srvControlDePlaya.BuscarControlesDePlaya(fechaClean, new List<int>() { repartoId }, tiposDeEventosIds, cargarArticulos, CurrentSession);
                return Json(new { errorCode = 0, errorMessage = "", model = lstControlesDePlaya }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var retData = new { errorCode = 1, errorMessage = ex.Message };
                return Json(retData, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidationAttribute("CTRLDEPLAYA_EDIT")]
        public JsonResult EliminarControlDeplaya(Int64 controlcontrolDePlaya_id)
        {
            // The parameter is named controlcontrolDePlaya_id, so the client must post that exact
            // key for model binding to fill it.
            this.GenerarLayout = false;

            try
            {
                _srvControlDePlaya.EliminarControlDePlaya(controlcontrolDePlaya_id, CurrentSession);
                return Json(new { errorCode = 0, errorMessage = "El control de playa ha sido eliminado" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Failure keeps errorCode 1, but the exception text follows a fixed prefix.
                return Json(new { errorCode = 1, errorMessage = "No es posible eliminar el control de playa: " + ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidationAttribute("CTRLDEPLAYA_CREATE")]
        public JsonResult GuardarNuevoControl(Int64 controlDePlayaId, int hojaDeRutaId, int usuarioControlaId, String fecha, String hora, int tipoEventoId, List<ArticulosXControlDePlaya_DTO> articulos, int kilometros = 0, List<int> idsDispensers = null)
        {
            // One action both creates and updates; the branch below chooses which.
            GenerarLayout = false;

            try
            {
                ControlesDePlaya_DTO nuevoControl = new ControlesDePlaya_DTO();

                // hora is split on ':' into hours and minutes, so "14:30" gives 14 and 30. A value
                // without ':', or with non-numeric parts, throws and ends in errorCode 1.
                int horas = Convert.ToInt32(hora.Split(':')[0]);
                int minutos = Convert.ToInt32(hora.Split(':')[1]);

                nuevoControl.id = controlDePlayaId;
                nuevoControl.fechaHora = BackEnd.Common.Utilities.Misc.ConverToDateTime(fecha);
                // The hours and minutes are added to whatever ConverToDateTime returns for fecha.
                // With fecha parsing to a day at 00:00 and hora "14:30", fechaHora is that day at
                // 14:30; any time already in fecha is kept and the hours are added on top.
                nuevoControl.fechaHora = nuevoControl.fechaHora.AddHours(horas).AddMinutes(minutos);
                nuevoControl.usuarioControla_id = usuarioControlaId;
                nuevoControl.hojaDeRuta_id = hojaDeRutaId;
                nuevoControl.tipoEvento_ids = tipoEventoId;
                nuevoControl.articulosControlados = articulos;
                // kilometros defaults to 0, and idsDispensers to null, when the form does not post
                // them.
                nuevoControl.kilometrosRodado = kilometros;
                nuevoControl.idsDispensersControlados = idsDispensers;

                // controlDePlayaId 0 registers a new control; any other value modifies the control
                // with that id.
                if (nuevoControl.id == 0)
                {
                    _srvControlDePlaya.RegistrarNuevoControlDePlaya(nuevoControl, CurrentSession);
                }
                else
                {
                    _srvControlDePlaya.ModificarControlDePlaya(nuevoControl, CurrentSession);
                }

                var retData = new { errorCode = 0, errorMessage = "Los datos se han guardado correctamente" };
                // The action only accepts POST, so Json is called without AllowGet.
                return Json(retData);
            }
            catch (Exception ex)
            {
                var retData = new { errorCode = 1, errorMessage = ex.Message };
                return Json(retData);
            }
        }

        [HttpPost]
        [TokenValidationAttribute("CTRLDEPLAYA_CONF")]
        public JsonResult GuardarNuevoControlMobile(int hojaDeRutaId, int usuarioControlaId, int tipoEventoId, List<ArticulosXControlDePlaya_DTO> articulos, int kilometros, List<int> idsDispensers = null)
        {
            try
            {
                ControlesDePlaya_DTO nuevoControl = new ControlesDePlaya_DTO();

                // The time is the server's current time from DateNow, not a value sent by the
                // client.
                nuevoControl.fechaHora = BackEnd.Common.Utilities.Misc.DateNow();
                nuevoControl.usuarioControla_id = usuarioControlaId;
                // The logged-in user is recorded as usuarioAprueba_id at creation, while
                // usuarioControlaId comes from the request.
                nuevoControl.usuarioAprueba_id = CurrentSession.User.usuario_id;

                // A missing articulos list becomes empty, so neither the service nor the echoed
                // request sees null here.
                if (articulos == null)
                {
                    articulos = new List<ArticulosXControlDePlaya_DTO>();
                }

                nuevoControl.hojaDeRuta_id = hojaDeRutaId;
                nuevoControl.tipoEvento_ids = tipoEventoId;
                nuevoControl.articulosControlados = articulos;
                nuevoControl.kilometrosRodado = kilometros;
                nuevoControl.idsDispensersControlados = idsDispensers;

                // Always registers a new control: this path has no id parameter and no update
                // branch.
                _srvControlDePlaya.RegistrarNuevoControlDePlaya(nuevoControl, CurrentSession);

                var retData = new { errorCode = 0, errorMessage = "Los datos se han guardado correctamente" };
                return Json(retData);
            }
            catch (Exception ex)
            {
                // The message adds the inner exception's text when there is one, so "X" with inner
                // "Y" becomes "X. Detalles: Y". The request values are echoed back under
                // inputRequest, without kilometros or idsDispensers.
                var retData = new { errorCode = 1, errorMessage = ex.Message + (ex.InnerException != null ? ". Detalles: " + ex.InnerException.Message : ""), inputRequest = new { hojaDeRutaId = hojaDeRutaId, usuarioControlaId = usuarioControlaId, tipoEventoId = tipoEventoId, articulos = articulos } };
                return Json(retData);
            }
        }

        [HttpPost]
        [TokenValidationAttribute("CTRLDEPLAYA_CONF")]
        public JsonResult ConfirmarControlDePlaya(Int64 controlDePlayaId, bool esAprobado)
        {
            try
            {
                // Calls the repository directly with the approval flag and the current user's id.
                _repControlDePlaya.ConfirmarControlDePlaya(controlDePlayaId, esAprobado, CurrentSession.User.usuario_id, CurrentSession);

                // Success answers with errorCode 0 only, with no message.
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var retData = new { errorCode = 1, errorMessage = ex.Message };
                return Json(retData, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidationAttribute("CTRLDEPLAYA_CREATE")]
        public JsonResult ObtenerDispensersPrecargadosDeHojaDeRuta(long hojaDeRutaId)
        {
            try
            {
                // The long hojaDeRutaId goes straight to the servicio-tecnico repository, and the
                // preloaded dispensers come back under dispensers.
                var dispensers = _repServicioTecnico.ObtenerDispensersPrecargadosParaHojaDeRuta(hojaDeRutaId, CurrentSession);
                return Json(new { errorCode = 0, dispensers = dispensers }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var retData = new { errorCode = 1, errorMessage = ex.Message };
                return Json(retData, JsonRequestBehavior.AllowGet);
            }
        }
    }
}
