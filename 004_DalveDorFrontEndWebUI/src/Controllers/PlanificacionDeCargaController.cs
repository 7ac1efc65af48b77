/*
 * Serves the load-planning page and JSON endpoints to fetch, generate and adjust a plan for a
 * date. The client can ask for reference dates derived from a chosen date. It can then submit the
 * date, reference dates and a multiplying factor to generate a plan, and later save edited
 * quantities against the plan id. Date strings are parsed by Misc.ConverToDateTime, and failures
 * come back as an error estado with the exception message. Opening the page and getting reference
 * dates require OBT_PLAN_CARG, while reading a plan by date, generating and saving require
 * GENERAR_PLAN_CARG.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// Controlador para la gestión de planifiacion de carga.
    /// </summary>
    public class PlanificacionDeCargaController : BaseController
    {
        /// <summary>
        /// Every data read or write in this controller goes through this repository.
        /// </summary>
        private IRepository_PlanificacionDeCarga _repPlanificacionDeCarga;

        public PlanificacionDeCargaController(
            IRepository_Usuarios repUsuarios
            , IService_Security srvSecurity
            , IService_Menu srvMenu
            , IService_General srvGeneral
            , IRepository_PlanificacionDeCarga repPlanificacionDeCarga)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _repPlanificacionDeCarga = repPlanificacionDeCarga;
            _repUsuarios = repUsuarios;
        }

        /// <summary>
        /// No HTTP verb attribute is set, so MVC routes any method here; the action sets the
        /// selected option and navigation codes, then renders the view.
        /// </summary>
        [TokenValidation("OBT_PLAN_CARG")]
        public ActionResult Obtener()
        {
            CodigosOpcionNavegacion = new string[] { "HOME", "REPARTOS", "OBT_PLAN_CARG" };
            CodigoOpcionSeleccionada = "OBT_PLAN_CARG";
            return View();
        }

        [HttpGet]
        [TokenValidation("OBT_PLAN_CARG")]
        public JsonResult GetDataForPlanificacionDeCarga()
        {
            GenerarLayout = false;
            try
            {
                return Json(new
                {
                    estado = Constantes.ERROR_STATES.NO_ERROR
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new
                {
                    estado = Constantes.ERROR_STATES.ERROR,
                    mensaje = ex.Message
                });
            }
        }

        [HttpGet]
        [TokenValidation("OBT_PLAN_CARG")]
        public JsonResult ObtenerFechasDeReferencia(string fecha)
        {
            GenerarLayout = false;
            try
            {
                // A string that ConverToDateTime cannot parse raises an exception that ends in the
                // error response.
                var fechad = Misc.ConverToDateTime(fecha);
                var fechasDeReferencia = new List<DateTime>() { fechad.AddDays(-7), fechad.AddDays(-14), fechad.AddDays(-21), fechad.AddDays(-28) };
                return Json(new
                {
                    estado = Constantes.ERROR_STATES.NO_ERROR,
                    fechas = fechasDeReferencia.Select(x => x.ToString("dd/MM/yyyy"))
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new
                {
                    estado = Constantes.ERROR_STATES.ERROR,
                    mensaje = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("GENERAR_PLAN_CARG")]
        public JsonResult ObtenerPlanificacionPorFecha(string fecha)
        {
            GenerarLayout = false;
            try
            {
                var fe = Misc.ConverToDateTime(fecha);
                var planificacion = _repPlanificacionDeCarga.ObtenerPlanificacion(fe, CurrentSession);
                return Json(new
                {
                    estado = Constantes.ERROR_STATES.NO_ERROR,
                    planificacion = planificacion
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { estado = Constantes.ERROR_STATES.ERROR, mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Genera la planificación de carga para una fecha.
        /// </summary>
        /// <param name="fecha">
        /// Fecha que se quiere hacer la planificación.
        /// </param>
        /// <param name="fechasReferenia">
        /// Fechas de referencia a usar para el cálculo de la planificación.
        /// </param>
        /// <param name="factor">
        /// Factor por el que se quiere multiplicar los artículos pronosticados.
        /// </param>
        /// <returns></returns>
        [HttpPost]
        [TokenValidation("GENERAR_PLAN_CARG")]
        public JsonResult GenerarPlanificacion(string fecha, List<string> fechasReferenia, decimal factor)
        {
            GenerarLayout = false;
            try
            {
                // A null fechasReferenia makes Select throw, which ends in the error response,
                // while an empty list is passed on empty. Reference dates are parsed before the
                // target date, so a bad reference date is the first failure reported.
                var frs = fechasReferenia.Select(Misc.ConverToDateTime).ToList();
                var fe = Misc.ConverToDateTime(fecha);
                var planificacion = _repPlanificacionDeCarga.GenerarPlanificacion(frs, fe, factor, CurrentSession);
                return Json(new
                {
                    estado = Constantes.ERROR_STATES.NO_ERROR,
                    planificacion = planificacion
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Json without AllowGet suffices here because the action only accepts POST.
                return Json(new { estado = Constantes.ERROR_STATES.ERROR, mensaje = ex.Message });
            }
        }

        [HttpPost]
        [TokenValidation("GENERAR_PLAN_CARG")]
        public JsonResult GuardarModificacionesDeCantidades(List<ArticulosXPlanificacionDeCarga_DTO> articulos, long planificacionId)
        {
            GenerarLayout = false;
            try
            {
                _repPlanificacionDeCarga.GuardarModificacionesDeCantidades(articulos, planificacionId, CurrentSession);
                return Json(new
                {
                    estado = Constantes.ERROR_STATES.NO_ERROR
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { estado = Constantes.ERROR_STATES.ERROR, mensaje = ex.Message });
            }
        }

        /// <summary>
        /// Reads the plan linked to a route sheet; unlike the other repository calls here, no
        /// session is passed.
        /// </summary>
        [HttpGet]
        public JsonResult ObtenerPlanificacionDeCargaPorHojaDeRuta(long hojaDeRutaId)
        {
            GenerarLayout = false;
            try
            {
                var planificacion = _repPlanificacionDeCarga.ObtenerPlanificacionDeCargaPorHojaDeRuta(hojaDeRutaId);
                return Json(new
                {
                    estado = Constantes.ERROR_STATES.NO_ERROR,
                    planificacion = planificacion
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { estado = Constantes.ERROR_STATES.ERROR, mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
    }
}
