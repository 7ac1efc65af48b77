/*
 * Serves the account-adjustment screens. Index and Create render the list and creation views and
 * set the navigation codes, while the JSON endpoints feed those views. DataForCreate takes a
 * client id and returns that client, the article list, and the adjustment types and motives; the
 * types and motives come from one satellite-values call and are split here by table id.
 * BuscarAjustes and CrearAjuste hand off to the adjustment service together with the current
 * session. Every JSON endpoint catches any exception and answers with ErrorCode 1 and the message,
 * so callers must check ErrorCode rather than the HTTP status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class AjustesCuentaController : BaseController
    {
        #region Propiedades

        IService_ControlDePlaya _srvControlDePlaya;
        IService_Articulos _srvArticulo;
        IService_Usuario _srvUsuario;
        IService_Reparto _srvReparto;
        IService_HojasDeRutas _srvHojasDeRutas;
        IService_AjustesCuenta _srvAjustesCuenta;
        IService_Cliente _srvClientes;
        #endregion

        #region Construccion
        /// <summary>
        /// _srvSecurity, _srvMenu, _srvGeneral and _repUsuarios are not declared in this class, so
        /// these assignments fill members inherited from BaseController.
        /// </summary>
        public AjustesCuentaController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, 
                                       IService_Menu srvMenu, 
                                       IService_General srvGeneral, 
                                       IService_Articulos srvArticulo, 
                                       IService_Usuario srvUsuario,
                                       IService_ControlDePlaya srvControlDePlaya,
                                       IService_HojasDeRutas srvHojasDeRutas,
                                       IService_Reparto srvReparto,
                                       IService_AjustesCuenta srvAjustesCuenta,
                                       IService_Cliente srvClientes)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvArticulo = srvArticulo;
            _srvUsuario = srvUsuario;
            _srvControlDePlaya = srvControlDePlaya;
            _srvHojasDeRutas = srvHojasDeRutas;
            _srvReparto = srvReparto;
            _srvAjustesCuenta = srvAjustesCuenta;
            _srvClientes = srvClientes;
            _repUsuarios = repUsuarios;
        }
        #endregion

        #region Actions
        [HttpGet]
        [TokenValidation("AJUSTECUENTA_VER")]
        public ActionResult Index()
        {
            // The navigation array runs from HOME to this page, and the selected code is the same
            // one named in the action's TokenValidation attribute.
            CodigosOpcionNavegacion = new string[] { "HOME", "AJUSTECUENTA_VER" };
            CodigoOpcionSeleccionada = "AJUSTECUENTA_VER";
            return View();
        }

        [HttpGet]
        [TokenValidation("AJUSTECUENTA_CREAR")]
        public ActionResult Create()
        {
            // Create sits one level below the list, so its path repeats AJUSTECUENTA_VER before
            // its own code.
            CodigosOpcionNavegacion = new string[] { "HOME", "AJUSTECUENTA_VER", "AJUSTECUENTA_CREAR" };
            CodigoOpcionSeleccionada = "AJUSTECUENTA_CREAR";
            return View();
        }
        #endregion

        #region Data

        [HttpGet]
        [TokenValidation("AJUSTECUENTA_VER")]
        public JsonResult DataForIndex()
        {
            try
            {
                return Json(new { ErrorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { ErrorCode = 1, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("AJUSTECUENTA_CREAR")]
        public JsonResult DataForCreate(int clienteId)
        {
            try
            {
                VIEW_Clientes_DTO cliente = _srvClientes.BuscarCliente(clienteId);
                // Every search argument is null, so which articles come back depends only on how
                // the service handles absent arguments.
                List<VIEW_Articulos_DTO> articulos = _srvArticulo.BuscarArticulos(null, null, null, null, null);
                // Both lookup tables are fetched in a single call and then split by
                // tablaSatelites_id; a returned value that belongs to neither table is dropped.
                List<ValoresTablasSateliteDTO> valoresTablasSateliteGeneral = _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_TiposAjustes, TABLA_MotivosAjustes }, CurrentToken);
                // These Where queries stay lazy and are evaluated only when Json serializes the
                // response, over the list already loaded above.
                IEnumerable<ValoresTablasSateliteDTO> tiposDeAjuste = valoresTablasSateliteGeneral.Where(x => x.tablaSatelites_id == TABLA_TiposAjustes);
                IEnumerable<ValoresTablasSateliteDTO> motivosDeAjuste = valoresTablasSateliteGeneral.Where(x => x.tablaSatelites_id == TABLA_MotivosAjustes);


                // The anonymous property names become the JSON keys (cliente, tiposDeAjuste,
                // motivosDeAjuste, articulos), so renaming a variable changes the contract the
                // page script reads.
                return Json(new
                {
                    ErrorCode = 0,
                    cliente,
                    tiposDeAjuste,
                    motivosDeAjuste,
                    articulos
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { ErrorCode = 1, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region Acciones

        [HttpPost]
        [TokenValidation("AJUSTECUENTA_VER")]
        public JsonResult BuscarAjustes(string desde, string hasta, int clienteId)
        {
            // GenerarLayout is a BaseController flag, and it is switched off for these JSON-only
            // posts.
            GenerarLayout = false;
            try
            {
                // The desde and hasta strings pass through the GetStartDate and GetEndtDate
                // extensions before the query. A failure in that conversion reaches the catch
                // below and returns ErrorCode 1.
                List<VIEW_AjustesCuenta_DTO> ajustes = _srvAjustesCuenta.BuscarAjustes(desde.GetStartDate(), hasta.GetEndtDate(), clienteId, CurrentSession);
                return Json(new { ErrorCode = 0, Message = "", ajustes = ajustes }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { ErrorCode = 1, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation("AJUSTECUENTA_CREAR")]
        public JsonResult CrearAjuste(AjustesCuenta_DTO ajuste)
        {
            GenerarLayout = false;
            try
            {
                // GuardarAjuste returns the stored adjustment, and the response sends it back
                // under the key ajusteCreado.
                AjustesCuenta_DTO ajusteCreado = _srvAjustesCuenta.GuardarAjuste(ajuste, CurrentSession);
                return Json(new { ErrorCode = 0, Message = "", ajusteCreado = ajusteCreado }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { ErrorCode = 1, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion
    }
}
