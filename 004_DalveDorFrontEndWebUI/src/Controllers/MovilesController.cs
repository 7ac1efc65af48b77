/*
 * Serves the mobile-units back-office page and its JSON endpoints. One endpoint records a reported
 * location. The others list units, return a route sheet's locations, gather edit data, and create,
 * update or delete a unit. Every JSON action wraps its work in try/catch and always answers with
 * an estado field. That field comes with the data on success, or with the exception text in
 * mensaje on failure, so callers must inspect estado rather than the HTTP status.
 */
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// Controlador para la gestión de móviles.
    /// </summary>
    public class MovilesController : BaseController
    {
        /// <summary>
        /// Every JSON action in this controller goes through this repository.
        /// </summary>
        private IRepository_Moviles _repMoviles;
        private IRepository_Vehiculos _repVehiculos;
        /// <summary>
        /// Supplies the full user list that GetDataForEdit offers as available delivery people.
        /// </summary>
        private IService_Usuario _srvUsuario;

        public MovilesController(
            IRepository_Usuarios repUsuarios
            , IService_Security srvSecurity
            , IService_Menu srvMenu
            , IService_General srvGeneral
            , IRepository_Moviles repMoviles
            , IRepository_Vehiculos repVehiculos
            , IService_Usuario srvUsuario)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _repMoviles = repMoviles;
            _repVehiculos = repVehiculos;
            _srvUsuario = srvUsuario;
            _repUsuarios = repUsuarios;
        }

        [TokenValidation("MOVILES")]
        [HttpGet]
        public ActionResult Index()
        {
            // Records MOVILES as the selected option and the ordered chain of option codes that
            // leads to it, then renders the view.
            CodigoOpcionSeleccionada = "MOVILES";
            CodigosOpcionNavegacion = new string[] { "HOME", "BACKOFFICE", "MOVILES" };
            return View();
        }

        /// <summary>
        /// Passes the location report, with the code that identifies the reporting unit, to the
        /// repository. The reply uses the literal strings "0" or "1" for estado, as the other
        /// location and list endpoints do, rather than the Constantes values used by the edit
        /// actions.
        /// </summary>
        [HttpPost]
        public JsonResult InformarUbicacion(UbicacionesMovile_DTO ubicacion, string codigoIdentificacionMovil)
        {
            // Cleared, as in most JSON actions here, so this response is produced without a page
            // layout.
            GenerarLayout = false;
            try
            {
                _repMoviles.InformarUbicacion(ubicacion, codigoIdentificacionMovil);
                return Json(new
                {
                    estado = "0"
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var error = new { estado = "1", mensaje = ex.Message };
                return Json(error, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("MOVILES")]
        [HttpGet]
        public JsonResult ObtenerUbicacionesDeHojaDeRuta(long hojaDeRutaId)
        {
            GenerarLayout = false;
            try
            {
                // Returns the stored locations for the route sheet given by hojaDeRutaId, read
                // under the current session.
                var ubicaciones = _repMoviles.ObtenerUbicacionesDeMovil(hojaDeRutaId, CurrentSession);
                return Json(new
                {
                    estado = "0",
                    ubicaciones = ubicaciones
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var error = new { estado = "1", mensaje = ex.Message };
                return Json(error, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("MOVILES")]
        [HttpGet]
        public JsonResult ObtenerMoviles()
        {
            GenerarLayout = false;
            try
            {
                // Lists the units that the repository returns for the current session.
                var moviles = _repMoviles.ObtenerMoviles(CurrentSession);
                return Json(new { estado = "0", moviles = moviles }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var error = new { estado = "1", mensaje = ex.Message };
                return Json(error, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("MOVILES")]
        [HttpGet]
        public JsonResult GetDataForEdit(int movilId)
        {
            try
            {
                var repartidoresDisponibles = _srvUsuario.Get_UsuariosAll();

                // Only one satellite table is requested, so the filter on the next line keeps rows
                // of that same table and drops anything else the service might return.
                var todosLosValoresDeTablasSatelites = _srvGeneral.ObtenerValoresSatelites(new List<int> { TABLA_ultimaUbicacionEstados }, CurrentToken);
                var estadosDiponibles = todosLosValoresDeTablasSatelites.Where(x => x.tablaSatelites_id == TABLA_ultimaUbicacionEstados).ToList();

                var movil = _repMoviles.ObtenerMovil(movilId, CurrentSession);

                var resultados = new
                {
                    estado = Constantes.ERROR_STATES.NO_ERROR,
                    repartidoresDisponibles = repartidoresDisponibles,
                    movil = movil,
                    estadosDiponibles = estadosDiponibles
                };
                return Json(resultados, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { estado = Constantes.ERROR_STATES.ERROR, mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("MOVILES")]
        [HttpPost]
        public JsonResult DeleteMovil(string id)
        {
            try
            {
                _repMoviles.Delete_Movil(Convert.ToInt32(id));
                return Json(new { estado = Constantes.ERROR_STATES.NO_ERROR }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var error = new { estado = Constantes.ERROR_STATES.ERROR, mensaje = ex.Message };
                return Json(error, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("MOVILES")]
        [HttpPost]
        public JsonResult SaveMovil(MovilDTO movil)
        {
            GenerarLayout = false;
            try
            {
                // An id of 0 marks a new unit. Create_Movil's return value replaces the posted
                // object, so the reply carries what the repository filled in, while an update
                // echoes the posted object back.
                if (movil.id == 0)
                {
                    movil = _repMoviles.Create_Movil(movil);
                }
                else
                {
                    _repMoviles.Update_Movil(movil);
                }

                var result = new
                {
                    estado = Constantes.ERROR_STATES.NO_ERROR,
                    movil = movil
                };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var error = new { estado = Constantes.ERROR_STATES.ERROR, mensaje = ex.Message };
                return Json(error, JsonRequestBehavior.AllowGet);
            }
        }
    }
}
