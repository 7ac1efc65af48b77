/*
 * Serves the back-office page for cities through an MVC view and JSON endpoints that list cities,
 * supply the provinces lookup, delete a city, and create or update one. Every action uses the same
 * BACK_OFF_CIUDADES token check. Each JSON action catches any exception and returns it as an Error
 * result carrying the message. City data goes through the injected cities repository. The
 * provinces list comes from the general service, called with the current token.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Unity;
using System.Collections.Generic;
using System.Web.Configuration;
using DalveDor.Common.Utilities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class CiudadesController : BaseController
    {
        private IRepository_Ciudades _repoCiudades;

        public CiudadesController(IService_Security srvSecurity,
            IRepository_Usuarios repUsuarios,
            IService_Menu srvMenu,
            IService_General srvGeneral,
            IRepository_Ciudades repoCiudades
            )
        {
            // Fills the inherited service and repository fields along with the cities repository
            // that this controller adds.
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _repoCiudades = repoCiudades;
            _repUsuarios = repUsuarios;
        }

        [HttpGet]
        [TokenValidation("BACK_OFF_CIUDADES")]
        public ActionResult Index()
        {
            // Sets the selected option code and the navigation path codes before rendering, with
            // the path running from HOME down to this option.
            CodigoOpcionSeleccionada = "BACK_OFF_CIUDADES";
            CodigosOpcionNavegacion = new string[] { "HOME", "BACKOFFICE", "BACK_OFF_CIUDADES" };
            return View();
        }

        [HttpGet]
        [TokenValidation("BACK_OFF_CIUDADES")]
        public JsonResult GetDataForIndex()
        {
            // Set to false here, as in the other data actions, because the response is JSON rather
            // than a page.
            GenerarLayout = false;

            try
            {
                var ciudadesDTO = _repoCiudades.ObtenerCiudades();
                // Satellite values are requested for the provinces' table only. The result is
                // filtered again to that table, so only province rows reach the client (under
                // tipoIdentificacion) even if the service returns other tables.
                List<ValoresTablasSateliteDTO> lstResult = _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_Provincias }, CurrentToken);
                lstResult = lstResult.Where(x => x.tablaSatelites_id == TABLA_Provincias).ToList();

                return Json(new
                {
                    result = GetJsonResult.Ok,
                    ciudadesDTO = ciudadesDTO,
                    tipoIdentificacion = lstResult
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Any exception from the repository or the service becomes an Error result with
                // only ex.Message.
                return Json(new { result = GetJsonResult.Error, mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        [HttpGet]
        [TokenValidation("BACK_OFF_CIUDADES")]
        public JsonResult GetDataForEdit()
        {
            // Returns only the filtered provinces list, under the same tipoIdentificacion key that
            // GetDataForIndex uses, with no city data.
            GenerarLayout = false;

            try
            {
                List<ValoresTablasSateliteDTO> lstResult = _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_Provincias }, CurrentToken);
                lstResult = lstResult.Where(x => x.tablaSatelites_id == TABLA_Provincias).ToList();

                return Json(new
                {
                    result = GetJsonResult.Ok,
                    tipoIdentificacion = lstResult
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { result = GetJsonResult.Error, mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("BACK_OFF_CIUDADES")]
        [HttpPost]
        public JsonResult DeleteCiudad(string id)
        {
            try
            {
                // Convert.ToInt32 returns 0 for a null id and throws on non-numeric text. The
                // exception is reported by the catch block below.
                _repoCiudades.Delete_Ciudad(Convert.ToInt32(id), null);

                return Json(new { result = GetJsonResult.Ok });
            }
            catch (Exception ex)
            {
                return Json(new { result = GetJsonResult.Error, mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("BACK_OFF_CIUDADES")]
        [HttpPost]
        public JsonResult SaveCiudad(CiudadDTO ciudad)
        {
            try
            {
                // An id of 0 means a new city, so the DTO returned by Create_Ciudad replaces the
                // posted one in the response. Any other id updates the city, and the posted object
                // is echoed back as received.
                if (ciudad.id == 0)
                {
                    ciudad = _repoCiudades.Create_Ciudad(ciudad, null);
                }
                else
                {
                    _repoCiudades.Update_Ciudad(ciudad, null);
                }
                return Json(new { result = GetJsonResult.Ok, ciudad = ciudad });
            }
            catch (Exception ex)
            {
                return Json(new { result = GetJsonResult.Error, mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
    }
}
