/*
 * Serves the vehicle back-office page and JSON endpoints to list vehicles, load edit options, save
 * and delete them. The year travels to and from the client as anio, while the DTO persists it in
 * añoVehiculo. GetVehiculos copies the value out and SaveVehiculo copies it back before saving, so
 * both directions must stay in step. Data access goes through the vehicle repository, and the
 * brand and state options come from the general service's satellite tables.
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
    /// Controlador para la gestión de vehículos.
    /// </summary>
    public class VehiculosController : BaseController
    {
        private IRepository_Vehiculos _repVehiculos;

        public VehiculosController(
            IService_Security srvSecurity
            , IRepository_Usuarios repUsuarios
            , IService_Menu srvMenu
            , IService_General srvGeneral
            , IRepository_Vehiculos repVehiculos)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _repVehiculos = repVehiculos;
            _repUsuarios = repUsuarios;
        }

        [TokenValidation("BACK_OFF_VEHICULOS")]
        [HttpGet]
        public ActionResult Index()
        {
            CodigoOpcionSeleccionada = "BACK_OFF_VEHICULOS";
            CodigosOpcionNavegacion = new string[] { "HOME", "BACKOFFICE", "BACK_OFF_VEHICULOS" };
            return View();
        }

        [TokenValidation("BACK_OFF_VEHICULOS")]
        [HttpGet]
        public JsonResult GetVehiculos()
        {
            try
            {
                // Each returned item gets anio filled from añoVehiculo so the client reads the
                // year under that name.
                var data = _repVehiculos.GetVehiculos(CurrentSession);
                foreach (var item in data)
                {
                    item.anio = item.añoVehiculo;
                }

                // This reply uses capitalised Estado, Data and Mensaje keys with literal "0" or
                // "1", unlike the lowercase estado with Constantes values in the other actions
                // here; clients must read the matching keys.
                var resultados = new { Estado = "0", Data = data };
                return Json(resultados, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var error = new { Estado = "1", Mensaje = ex.Message };
                return Json(error, JsonRequestBehavior.AllowGet);
            }  
        }

        [TokenValidation("BACK_OFF_VEHICULOS")]
        [HttpGet]
        public JsonResult GetDataForEdit()
        {
            try
            {
                // Both tables are fetched in one call and then split by tablaSatelites_id; the
                // states go out under the key estadosDiponibles.
                var todosLosValoresDeTablasSatelites = _srvGeneral.ObtenerValoresSatelites(new List<int> { TABLA_MarcasVehiculos, TABLA_EstadosVehiculos }, CurrentToken);
                var marcasDeVehiculos = todosLosValoresDeTablasSatelites.Where(x => x.tablaSatelites_id == TABLA_MarcasVehiculos).ToList();
                var estadosDeVehiculos = todosLosValoresDeTablasSatelites.Where(x => x.tablaSatelites_id == TABLA_EstadosVehiculos).ToList();

                var resultados = new
                {
                    estado = Constantes.ERROR_STATES.NO_ERROR,
                    marcasDeVehiculos = marcasDeVehiculos,
                    estadosDiponibles = estadosDeVehiculos
                };
                return Json(resultados, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var error = new { estado = Constantes.ERROR_STATES.ERROR, mensaje = ex.Message };
                return Json(error, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Elimina el vehículo indicado.
        /// </summary>
        /// <param name="id">Id del vehiculo que se quiere eliminar.</param>
        /// <returns>Respuesta de Json.</returns>
        [TokenValidation("BACK_OFF_VEHICULOS")]
        [HttpPost]
        public JsonResult DeleteVehiculo(string id)
        {
            try
            {
                // Convert.ToInt32 turns a null id into 0 and throws on non-numeric text, which
                // becomes the error response.
                _repVehiculos.Delete_Vehiculo(Convert.ToInt32(id));
                return Json(new { estado = Constantes.ERROR_STATES.NO_ERROR }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var error = new { estado = Constantes.ERROR_STATES.ERROR, mensaje = ex.Message };
                return Json(error, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("BACK_OFF_VEHICULOS")]
        [HttpPost]
        public JsonResult SaveVehiculo(Vehiculo_DTO vehiculo)
        {
            try
            {
                // Copied before the create-or-update choice so that both paths persist the year
                // posted as anio.
                vehiculo.añoVehiculo = vehiculo.anio;
                // An id of 0 means a new vehicle, and the created entity replaces the posted one
                // so the reply includes values set by the repository.
                if (vehiculo.id == 0)
                {
                    vehiculo = _repVehiculos.Create_Vehiculo(vehiculo);
                }
                else
                {
                    _repVehiculos.Update_Vehiculo(vehiculo);
                }
                
                var result = new
                {
                    estado = Constantes.ERROR_STATES.NO_ERROR,
                    vehiculo = vehiculo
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
