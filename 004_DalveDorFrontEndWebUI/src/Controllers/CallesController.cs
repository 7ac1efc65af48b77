/*
 * Serves the create, edit, search and delete screens for calles with the same pattern as the
 * barrios controller, but under the CALLES_* option codes. GET actions build view models holding
 * the city list from IService_General. POST actions call that service with CurrentToken and answer
 * either with a partial result view or with JSON carrying errorCode, errorMessage and calleId. It
 * adds one GET lookup, Buscar, which returns the calles matching a text and an optional city as
 * JSON.
 */
using System;
using System.Web;
using System.Web.Mvc;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebUI.Models.Pages;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class CallesController : BaseController
    {
        private IService_Usuario _srvUsuario;

        /// <summary>
        /// Unlike BarriosController, _srvGeneral is not declared here. This constructor therefore
        /// sets the member inherited from BaseController, along with _srvSecurity, _srvMenu and
        /// _repUsuarios.
        /// </summary>
        public CallesController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral, IService_Usuario srvUsuario)
            : base()
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvUsuario = srvUsuario;
            _repUsuarios = repUsuarios;
        }

        #region Create

        /// <summary>
        /// Vista donde se cargan los datos para crear una Calle
        /// </summary>
        /// <returns>View</returns>
        [TokenValidationAttribute("CALLES_NUEVO")]
        public ActionResult Create()
        {
            CodigoOpcionSeleccionada = "CALLES_NUEVO";
            // The create page's navigation path goes straight from HOME to CALLES_NUEVO.
            CodigosOpcionNavegacion = new[] { "HOME", "CALLES_NUEVO" };

            var viewModel = new Calle_Create();
            viewModel.Ciudades = _srvGeneral.ObtenerCiudades(CurrentToken);
            return View(viewModel);
        }

        /// <summary>
        /// Registra una nueva Calle
        /// </summary>
        /// <param name="modelo">Datos de la Calle</param>
        /// <returns>JSON</returns>
        [TokenValidationAttribute("CALLES_NUEVO")]
        [HttpPost]
        public JsonResult GuardarCalle(Calle_Create modelo)
        {
            // Set before the try, so both JSON answers are produced with it already false.
            this.GenerarLayout = false;

            try
            {
                // GuardarNuevaCalle returns the new calle's id. It is sent as a string, the same
                // type as the "0" returned on failure.
                int calleId =  _srvGeneral.GuardarNuevaCalle(modelo.CalleModelo, CurrentToken);
                var objViewModel = new { errorCode = "0", errorMessage = "La calle ha sido creada exitósamente", calleId = calleId.ToString() };
                return Json(objViewModel, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var objViewModel = new { errorCode = "1", errorMessage = ex.Message, calleId = "0" };
                return Json(objViewModel, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion

        #region Edit

        /// <summary>
        /// Vista para la modificación de datos de una Calle
        /// </summary>
        /// <param name="id">Código único de Calle</param>
        /// <returns>View</returns>
        [TokenValidationAttribute("CALLES_EDITAR")]
        public ActionResult EditCalle(int id)
        {
            CodigoOpcionSeleccionada = "CALLES_EDITAR";
            // CALLES_BUSCAR sits between HOME and the edit option in the navigation path.
            CodigosOpcionNavegacion = new[] { "HOME", "CALLES_BUSCAR", "CALLES_EDITAR" };
            var viewModel = new Calle_Edit();
            // The calle and the city list are fetched in two separate service calls, both with
            // CurrentToken.
            viewModel.CalleModelo = _srvGeneral.ObtenerCalle(id,CurrentToken);
            viewModel.Ciudades = _srvGeneral.ObtenerCiudades(CurrentToken);
            return View(viewModel);
        }

        /// <summary>
        /// Ejecuta la modificación de los datos de una Calle
        /// </summary>
        /// <param name="modelo">Datos de la Calle</param>
        /// <returns>JSON</returns>
        [TokenValidationAttribute("CALLES_EDITAR")]
        [HttpPost]
        public JsonResult EditCalle(Calle_Edit modelo) 
        {
            // MVC picks this overload over the GET EditCalle(int id) through [HttpPost]. The
            // failure answer echoes the posted id rather than "0".
            try
            {
                this.GenerarLayout = false;
                _srvGeneral.ModificarCalle(modelo.CalleModelo, CurrentToken);
                var objViewModel = new { errorCode = "0", errorMessage = "La calle ha sido modificada exitósamente", calleId = modelo.CalleModelo.id.ToString() };
                return Json(objViewModel, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var objViewModel = new { errorCode = "1", errorMessage = ex.Message, calleId = modelo.CalleModelo.id.ToString() };
                return Json(objViewModel, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region Index

        /// <summary>
        /// Vista para la búsqueda de Calles
        /// </summary>
        /// <returns>View</returns>
        [TokenValidationAttribute("CALLES_BUSCAR")]
        public ActionResult Index()
        {
            CodigoOpcionSeleccionada = "CALLES_BUSCAR";
            CodigosOpcionNavegacion = new[] { "HOME", "CALLES_BUSCAR" };

            var viewModel = new Calle_Index();
            viewModel.Ciudades = _srvGeneral.ObtenerCiudades(CurrentToken);
            // The "--Todas--" entry, with id 0 at index 0, is the choice for all cities;
            // BuscarCalles turns that 0 into null before searching.
            viewModel.Ciudades.Insert(0, new CiudadDTO() { id = 0, nombreCiudad = "--Todas--" });
            return View(viewModel);
        }

        /// <summary>
        /// Ejecuta la búsqueda de Calles
        /// </summary>
        /// <param name="modelo">Filtro de búsqueda de Calles</param>
        /// <returns>View</returns>
        [TokenValidationAttribute("CALLES_BUSCAR")]
        [HttpPost]
        public ActionResult BuscarCalles(Calle_Index modelo)
        {
            this.GenerarLayout = false;
            try
            {
               
                // Example: ciudad_id 5 reaches BuscarCalles as 5, while 0, a negative value or an
                // empty value reaches it as null. Only this POST normalizes the city; the GET
                // Buscar passes ciudadId unchanged.
                modelo.ListaBuscarCalles = _srvGeneral.BuscarCalles(modelo.CalleModelo.nombreCalle, (modelo.CalleModelo.ciudad_id.HasValue && modelo.CalleModelo.ciudad_id.Value > 0) ? modelo.CalleModelo.ciudad_id : null, CurrentToken);
                
                // Returns the _BuscarCallesResult view, built from the posted filter model plus
                // ListaBuscarCalles.
                return View("_BuscarCallesResult", modelo);
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Obtiene la lista de Calles a partir de un nombre
        /// </summary>
        /// <param name="texto">Literal de búsqueda</param>
        /// <param name="ciudadId">Ciudad a la que pertenece la calle</param>
        /// <returns>JSON</returns>
        [TokenValidationAttribute("CALLES_BUSCAR")]
        [HttpGet]
        public JsonResult Buscar(String texto, int? ciudadId)
        {
            // Answers GET requests, so both Json calls need AllowGet; without it, MVC refuses to
            // return JSON to a GET.
            this.GenerarLayout = false;
            try
            {
                // texto and ciudadId go to the service as received, so ciudadId 0 is passed as 0,
                // not turned into null as in BuscarCalles.
                var calles_list = _srvGeneral.BuscarCalles(texto, ciudadId, CurrentToken);
                // Here errorCode is the number 0 or 1, while the other JSON actions of this
                // controller send the strings "0" and "1". The result list is under model.
                var retData = new { errorCode = 0, model = calles_list };
                return Json(retData, JsonRequestBehavior.AllowGet);

            }
            catch (Exception)
            {

                // On failure only errorCode is sent, with no message and no model.
                var retData = new { errorCode = 1 };
                return Json(retData, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region Editar/Eliminar

        /// <summary>
        /// Ejecuta la eliminación de una Calle
        /// </summary>
        /// <param name="calle_id">Código único Calle</param>
        /// <returns>JSON</returns>
        [TokenValidationAttribute("CALLES_EDITAR")]
        [HttpPost]
        public JsonResult EliminarCalle(int calle_id)
        {
            // Deletion is gated by the edit code CALLES_EDITAR rather than a code of its own.
            this.GenerarLayout = false;

            try
            {
                _srvGeneral.EliminarCalle(calle_id, CurrentToken);
                var objViewModel = new { errorCode = "0", errorMessage = "El calle ha sido eliminado exitósamente", calleId = calle_id.ToString() };
                return Json(objViewModel, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // On failure, calleId is "0" instead of the requested id.
                var objViewModel = new { errorCode = "1", errorMessage = ex.Message, calleId = "0" };
                return Json(objViewModel, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion
    }
}
