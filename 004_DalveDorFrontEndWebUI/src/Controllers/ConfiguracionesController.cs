/*
 * An MVC controller for configuration entries: a page action returns the view, and JSON actions
 * list, delete and save entries through the configuration repository. Save creates an entry when
 * the posted id is 0 and updates it otherwise. Each JSON action reports resultCode 0 or 1, with
 * the error text on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class ConfiguracionesController : BaseController
    {
        IRepository_Configuraciones _repoConfiguraciones;

        /// <summary>
        /// Assigns the injected services to inherited fields and keeps the configuration repository
        /// for the actions below.
        /// </summary>
        public ConfiguracionesController(IService_Security srvSecurity, IRepository_Usuarios repUsuarios, IService_Menu srvMenu, IService_General srvGeneral, IRepository_Configuraciones repoConfiguraciones)
        {
            //Generic Services
            this._srvSecurity = srvSecurity;
            this._srvMenu = srvMenu;
            this._srvGeneral = srvGeneral;
            this._repUsuarios = repUsuarios;
            //Repositories
            this._repoConfiguraciones = repoConfiguraciones;
        }

        [HttpGet]
        [TokenValidation("CONFIGURACIONES")]
        public ActionResult Index()
        {
            this.CodigoOpcionSeleccionada = "CONFIGURACIONES";
            this.CodigosOpcionNavegacion = new string[] { "HOME", "BACKOFFICE", "CONFIGURACIONES" };

            return View();
        }

        [HttpGet]
        [TokenValidation("CONFIGURACIONES")]
        public JsonResult GetDataForIndex()
        {
            this.GenerarLayout = false;
            List<Configuraciones_DTO> lista = null;

            try
            {
                lista = new List<Configuraciones_DTO>();
                // Replaces the empty list with the repository's result, so the JSON carries
                // whatever list the repository returns.
                lista = _repoConfiguraciones.ObtenerConfiguraciones();

                return Json(new
                {
                    resultCode = 0,
                    lista
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { resultCode = 1, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("CONFIGURACIONES")]
        public JsonResult GetDataForEdit()
        {
            this.GenerarLayout = false;

            try
            {
                // Returns only resultCode 0, with no data for the edit screen.
                return Json(new { resultCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { resultCode = 1, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation("CONFIGURACIONES")]
        public JsonResult Delete(string id)
        {
            this.GenerarLayout = false;

            try
            {
                // Convert.ToInt32 turns "12" into 12 and a null id into 0. Non-numeric text throws
                // FormatException, whose message is sent back with resultCode 1.
                _repoConfiguraciones.Delete_Configuracion(Convert.ToInt32(id));

                return Json(new
                {
                    resultCode = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { resultCode = 1, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation("CONFIGURACIONES")]
        public JsonResult Save(Configuraciones_DTO configuracion)
        {
            this.GenerarLayout = false;

            try
            {
                // A null value is stored as an empty string, so an entry saved without a value
                // carries "" rather than null.
                if(configuracion.value == null)
                {
                    configuracion.value = "";
                }

                // An id of 0 marks a new entry. Only the create path replaces configuracion with
                // the repository's result; an update echoes the posted object.
                if (configuracion.id == 0)
                {
                    configuracion = _repoConfiguraciones.Create_Configuraciones(configuracion);
                }
                else
                {
                    _repoConfiguraciones.Update_Configuraciones(configuracion);
                }

                return Json(new { resultCode = 0, configuracion }, JsonRequestBehavior.AllowGet);
            }
            catch(System.Data.Entity.Validation.DbEntityValidationException dbEx)
            {
                var errores = dbEx.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage);
                // Join the list to a single string.
                var fullErrorMessage = string.Join("; ", errores);
                var exceptionMessage = " La validación de errores son: " + fullErrorMessage;
                return Json(new { resultCode = 1, error = exceptionMessage }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Any other exception returns only its own message, without the validation
                // details.
                return Json(new { resultCode = 1, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
    }
}
