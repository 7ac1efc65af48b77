/*
 * Serves an MVC view plus JSON endpoints that list, fetch, create, update and delete gasto
 * records, each tied to a reparto id and a date. Every endpoint carries a TokenValidation code:
 * reads use HOME, while Save and Delete need REPARTO_GASTOEDIT. Most JSON actions wrap the service
 * call in try/catch and answer with an object whose Resultado is SUCCESS with Datos, or FAILURE
 * with the exception message. Ids and dates arrive as strings and are parsed here, so bad input
 * fails inside the try and comes back as FAILURE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class GastosRepartoController : BaseController
    {
        private IService_Reparto _srvReparto;
        private IService_GastosReparto _srvGastosReparto;

         public GastosRepartoController(IService_GastosReparto srvGastosReparto, IService_Security srvSecurity, IRepository_Usuarios repUsuarios, IService_Menu srvMenu, IService_General srvGeneral, IService_Reparto srvReparto)
        {
            _srvGastosReparto = srvGastosReparto;
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvReparto = srvReparto;
            _repUsuarios = repUsuarios;
        }

        [HttpGet]
        [TokenValidation("REPARTO_GASTOS")]
        public ActionResult Index()
        {
            // Marks the active menu option and sets the three-step navigation path, from HOME
            // through REPARTOS_HDR to this page.
            CodigoOpcionSeleccionada = "REPARTO_GASTOS";
            CodigosOpcionNavegacion = new string[] { "HOME", "REPARTOS_HDR", "REPARTO_GASTOS" };
            return View();
        }

        [TokenValidation("HOME")]
        public JsonResult ObtenerTiposGastos()
        {
            GenerarLayout = false;
            try
            {
                // Asks for just the one satellite table, then filters again by its id, so only
                // rows of that table reach the client.
                List<ValoresTablasSateliteDTO> valoresT = _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_Tipos_Gastos }, CurrentToken);
                var Tipos = valoresT.Where(e => e.tablaSatelites_id == TABLA_Tipos_Gastos).ToList();
                return Json(new { Resultado = SUCCESS, Datos = Tipos }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = FAILURE, Mensaje = e.Message }, JsonRequestBehavior.AllowGet);
            }

        }

        [HttpGet]
        [TokenValidation("HOME")]

        public JsonResult ObtenerRepartosDisponibles()
        {
            // Unlike the other JSON actions, this one has no try/catch and no Resultado wrapper,
            // so the client gets the raw service result and any exception propagates.
            var data = _srvReparto.ObtenerRepartos(CurrentToken);
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [TokenValidation("HOME")]

        public JsonResult ObtenerGastos(string repartoId, string fecha)
        {
            GenerarLayout = false;
            try
            {
                // int.Parse and DateTime.Parse throw on null or malformed text, and DateTime.Parse
                // reads the date in the server's current culture.
                var gastos = _srvGastosReparto.GetAllGastos(int.Parse(repartoId), DateTime.Parse(fecha));
                return Json(new { Resultado = SUCCESS, Datos = gastos }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception e)
            {
                return Json(new { Resultado = FAILURE, Mensaje = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("REPARTO_GASTOEDIT")]
        [HttpPost]
        public JsonResult Save(GastosReparto_DTO gasto, string reparto, string fechaReparto)
        {
            GenerarLayout = false;
            try
            {
                // An id of 0 marks a new record.
                if (gasto.id == 0)
                {
                    // The created object replaces the posted one, so the response carries what
                    // Create_Gasto returns.
                    gasto = _srvGastosReparto.Create_Gasto(gasto, int.Parse(reparto), DateTime.Parse(fechaReparto));
                }
                else
                {
                    // Update_Gasto's result is not used, so the response echoes the posted gasto.
                    _srvGastosReparto.Update_Gasto(gasto, int.Parse(reparto), DateTime.Parse(fechaReparto));
                }
                return Json(new { Resultado = SUCCESS, Datos = gasto }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception e)
            {
                return Json(new { Resultado = FAILURE, Mensaje = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("REPARTO_GASTOEDIT")]
        [HttpPost]
        public JsonResult Delete(string id)
        {
            GenerarLayout = false;
            try
            {
                // Convert.ToInt32 turns a null id into 0 rather than throwing, so a missing id
                // calls Delete_Gasto(0), unlike int.Parse in Save.
                _srvGastosReparto.Delete_Gasto(Convert.ToInt32(id));

                return Json(new { Resultado = SUCCESS }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception e)
            {
                return Json(new { Resultado = FAILURE, Mensaje = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("HOME")]
        [HttpPost]
        public JsonResult ObtenerGastoById(string id)
        {
            GenerarLayout = false;
            try
            {
               var gasto = _srvGastosReparto.GetGastoById(Convert.ToInt32(id));
                    return Json(new { Resultado = SUCCESS, Datos = gasto }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception e)
            {
                return Json(new { Resultado = FAILURE, Mensaje = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

    }
}
