/*
 * Serves the back-office screens for barrios. Two GET actions build view models holding the city
 * list for the create and search pages, and a GET by id loads one barrio for editing. POST actions
 * create, modify, delete or search through IService_General, passing CurrentToken on every call.
 * Each write action answers with JSON whose errorCode is "0" on success, or "1" with the exception
 * message on failure, so the page must read errorCode rather than the HTTP status. The search page
 * and its POST share one rule: city id 0 means no city filter.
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
    public class BarriosController : BaseController
    {
        private IService_Usuario _srvUsuario;
        /// <summary>
        /// Declared in this class; the constructor assigns it and the actions here read this field.
        /// </summary>
        private IService_General _srvGeneral;

        /// <summary>
        /// Dependencies arrive by constructor injection. _srvSecurity, _srvMenu and _repUsuarios
        /// are not declared in this class, so they are inherited members, set here because base()
        /// receives none of them.
        /// </summary>
        public BarriosController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral, IService_Usuario srvUsuario)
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
        /// Vista donde se cargan los datos para crear un Barrio
        /// </summary>
        /// <returns>View</returns>
        [TokenValidationAttribute("BACKOFFICE_BARR_NUE")]
        public ActionResult Create()
        {
            CodigoOpcionSeleccionada = "BACKOFFICE_BARR_NUE";
            // The navigation codes run from HOME down to the current option, with no search step
            // between them, unlike the edit page.
            CodigosOpcionNavegacion = new[] { "HOME", "BACKOFFICE_BARR_NUE" };

            var viewModel = new Barrio_Create();
            viewModel.Ciudades = _srvGeneral.ObtenerCiudades(CurrentToken);
            return View(viewModel);
        }

        /// <summary>
        /// Registra un nuevo barrio
        /// </summary>
        /// <param name="modelo">Datos del barrio</param>
        /// <returns>JSON</returns>
        [TokenValidationAttribute("BACKOFFICE_BARR_NUE")]
        [HttpPost]
        public JsonResult GuardarBarrio(Barrio_Create modelo)
        {
            // Set before the try, so the value is already false in both the success and the
            // failure response.
            this.GenerarLayout = false;

            try
            {
                // The service returns the new barrio's id, which is sent back as a string. On
                // failure, barrioId is "0".
                int barrioId = _srvGeneral.GuardarNuevoBarrio(modelo.BarrioModelo, CurrentToken);
                var objViewModel = new { errorCode = "0", errorMessage = "El barrio ha sido creado exitósamente", barrioId = barrioId.ToString() };
                // AllowGet lets MVC serialize JSON for GET requests; this action only accepts
                // POST, so here it has no effect.
                return Json(objViewModel, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Any exception becomes errorCode "1" with its message passed to the page, while
                // the HTTP response itself still completes normally.
                var objViewModel = new { errorCode = "1", errorMessage = ex.Message, barrioId = "0" };
                return Json(objViewModel, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region Edit

        /// <summary>
        /// Vista para la modificación de datos de un Barrio
        /// </summary>
        /// <param name="id">Código único de Barrio</param>
        /// <returns>View</returns>
        [TokenValidationAttribute("BACKOFFICE_BARR_EDI")]
        public ActionResult EditBarrio(int id)
        {
            CodigoOpcionSeleccionada = "BACKOFFICE_BARR_EDI";
            // The path places the search option BACKOFFICE_BARRIOS between HOME and the edit
            // option.
            CodigosOpcionNavegacion = new[] { "HOME", "BACKOFFICE_BARRIOS", "BACKOFFICE_BARR_EDI" };
            var viewModel = new Barrio_Edit();
            // The barrio and the full city list are fetched in two separate service calls, both
            // with CurrentToken.
            viewModel.BarrioModelo = _srvGeneral.ObtenerBarrio(id, CurrentToken);
            viewModel.Ciudades = _srvGeneral.ObtenerCiudades(CurrentToken);
            return View(viewModel);
        }

        /// <summary>
        /// Ejecuta la modificación de los datos de una barrio
        /// </summary>
        /// <param name="modelo">Datos del Barrio</param>
        /// <returns>JSON</returns>
        [TokenValidationAttribute("BACKOFFICE_BARR_EDI")]
        [HttpPost]
        public JsonResult EditBarrio(Barrio_Edit modelo)
        {
            // MVC picks this overload over the GET EditBarrio(int id) through [HttpPost]. Unlike
            // the create action, the failure answer carries the posted id instead of "0".
            try
            {
                this.GenerarLayout = false;
                _srvGeneral.ModificarBarrio(modelo.BarrioModelo, CurrentToken);
                var objViewModel = new { errorCode = "0", errorMessage = "El Barrio ha sido modificado exitósamente", barrioId = modelo.BarrioModelo.id.ToString() };
                return Json(objViewModel, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var objViewModel = new { errorCode = "1", errorMessage = ex.Message, barrioId = modelo.BarrioModelo.id.ToString() };
                return Json(objViewModel, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region Index

        /// <summary>
        /// Vista para la búsqueda de Barrios
        /// </summary>
        /// <returns>View</returns>
        [TokenValidationAttribute("BACKOFFICE_BARRIOS")]
        public ActionResult Index()
        {
            CodigoOpcionSeleccionada = "BACKOFFICE_BARRIOS";
            CodigosOpcionNavegacion = new[] { "HOME", "BACKOFFICE_BARRIOS" };

            var viewModel = new Barrio_Index();
            viewModel.Ciudades = _srvGeneral.ObtenerCiudades(CurrentToken);
            // A "--Todas--" entry with id 0 is put at index 0; BuscarBarrios turns that 0 into
            // null, so choosing it sends no city id to the service.
            viewModel.Ciudades.Insert(0, new CiudadDTO() { id = 0, nombreCiudad = "--Todas--" });
            return View(viewModel);
        }

        /// <summary>
        /// Ejecuta la búsqueda de Barrios
        /// </summary>
        /// <param name="modelo">Filtro de búsqueda de Barrios</param>
        /// <returns>View</returns>
        [TokenValidationAttribute("BACKOFFICE_BARRIOS")]
        [HttpPost]
        public ActionResult BuscarBarrios(Barrio_Index modelo)
        {
            this.GenerarLayout = false;
            try
            {

                // Worked case: ciudad_id 3 is passed as 3, while ciudad_id 0 (the "--Todas--"
                // entry), any negative value or no value is passed as null. The name filter is
                // passed as posted.
                modelo.ListaBuscarBarrios = _srvGeneral.BuscarBarrios(modelo.BarrioModelo.nombreBarrio, (modelo.BarrioModelo.ciudad_id.HasValue && modelo.BarrioModelo.ciudad_id.Value > 0) ? modelo.BarrioModelo.ciudad_id : null, CurrentToken);

                // Renders the _BuscarBarriosResult view with the same posted model, which now
                // holds the result list.
                return View("_BuscarBarriosResult", modelo);
            }
            catch (Exception)
            {
                return null;
            }

        }
        #endregion

        #region Editar/Eliminar

        /// <summary>
        /// Ejecuta la eliminación de un Barrio
        /// </summary>
        /// <param name="barrio_id">Código único Barrio</param>
        /// <returns>JSON</returns>
        [TokenValidationAttribute("BACKOFFICE_BARR_EDI")]
        [HttpPost]
        public JsonResult EliminarBarrio(int barrio_id)
        {
            // Deletion is gated by the edit option code BACKOFFICE_BARR_EDI rather than a code of
            // its own.
            this.GenerarLayout = false;

            try
            {
                _srvGeneral.EliminarBarrio(barrio_id, CurrentToken);
                var objViewModel = new { errorCode = "0", errorMessage = "El Barrio ha sido eliminado exitósamente", barrioId = barrio_id.ToString() };
                return Json(objViewModel, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // On failure, barrioId is "0" instead of the requested id, unlike the failure
                // answer of EditBarrio.
                var objViewModel = new { errorCode = "1", errorMessage = ex.Message, barrioId = "0" };
                return Json(objViewModel, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion
    }
}
