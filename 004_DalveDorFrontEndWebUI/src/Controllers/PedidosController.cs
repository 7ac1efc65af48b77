/*
 * Serves the Pedidos pages and their JSON calls. Index, Create and Edit only set the selected
 * option and navigation path, then return a view. GetModelFor_Index and GetModelFor_Create supply
 * lookup data: the result of ObtenerRepartos, plus the order states and types taken from one
 * satellite-value query. ObtenerPedidoView and BucarPedidos fetch one order or a filtered list
 * through IService_Pedidos with CurrentSession. The JSON replies carry Status 0 on success, or
 * Status 1 with the exception message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebUI.Models.Pages;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class PedidosController : BaseController
    {
        private IService_Cliente _srvCliente;
        private IService_Usuario _srvUsuario;
        private IService_Reparto _srvReparto;
        private IService_HojasDeRutas _srvHojasDeRuta;
        private IService_Pedidos _srvPedidos;
        private IService_Incidentes _srvIncidentes;

        /// <summary>
        /// Six services are kept in this class's fields. The security, menu, general and
        /// user-repository dependencies go into fields inherited from BaseController.
        /// </summary>
        public PedidosController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral, 
                                    IService_Cliente srvCliente, IService_Usuario srvUsuario, IService_Reparto srvReparto, IService_HojasDeRutas srvHojasDeRuta,  IService_Pedidos srvPedidos,
                                    IService_Incidentes srvIncidentes)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvCliente = srvCliente;
            _srvUsuario = srvUsuario;
            _srvReparto = srvReparto;
            _srvHojasDeRuta = srvHojasDeRuta;
            _srvPedidos = srvPedidos;
            _srvIncidentes = srvIncidentes;
            _repUsuarios = repUsuarios;
        }

        #region Views

        [HttpGet]
        [TokenValidation("PEDIDOS")]
        public ActionResult Index()
        {
            this.CodigoOpcionSeleccionada = "PEDIDOS";
            this.CodigosOpcionNavegacion = new string[] { "HOME", "CLIENTES", "PEDIDOS" };
            return View();
        }

        [HttpGet]
        [TokenValidation("PEDIDOS_CREATE")]
        public ActionResult Create()
        {
            this.CodigoOpcionSeleccionada = "PEDIDOS_CREATE";
            // Pedidos sits under CLIENTES in the navigation path. Both create and edit extend
            // HOME, CLIENTES, PEDIDOS with their own code.
            this.CodigosOpcionNavegacion = new string[] { "HOME", "CLIENTES", "PEDIDOS", "PEDIDOS_CREATE" };
            return View();
        }

        [HttpGet]
        [TokenValidation("PEDIDOS_EDIT")]
        public ActionResult Edit(int id)
        {
            this.CodigoOpcionSeleccionada = "PEDIDOS_EDIT";
            this.CodigosOpcionNavegacion = new string[] { "HOME", "CLIENTES", "PEDIDOS", "PEDIDOS_EDIT" };

            return View();
        }

        #endregion

        #region Ajax

        [HttpGet]
        [TokenValidation("PEDIDOS")]
        public JsonResult GetModelFor_Index()
        {
            GenerarLayout = false;
            try
            {
                // The list returned by ObtenerRepartos is sent to the client under the key
                // HojasDeRutas.
                var hojasDeRutas = _srvReparto.ObtenerRepartos(CurrentToken);

                // A single call fetches both satellite tables, and the result is then split by
                // tablaSatelites_id. Any value whose table id matches neither constant is dropped.
                var ValoresSatelite = _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_EstadosPedidos, TABLA_Tipos_Pedidos }, CurrentToken);
                var estadosPedidos = ValoresSatelite.Where(f => f.tablaSatelites_id == TABLA_EstadosPedidos).ToList();
                
                var tiposPedidos = ValoresSatelite.Where(f => f.tablaSatelites_id == TABLA_Tipos_Pedidos).ToList();

                // JSON keys are matched case-sensitively as written here, including the lower-case
                // tiposPedidos next to the Pascal-case keys.
                return Json(new { HojasDeRutas = hojasDeRutas, EstadosPedidos = estadosPedidos, tiposPedidos = tiposPedidos, Status = 0, Mensaje = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Status = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("PEDIDOS_CREATE")]
        public JsonResult GetModelFor_Create()
        {
            GenerarLayout = false;
            try
            {
                var hojasDeRutas = _srvReparto.ObtenerRepartos(CurrentToken);
                var ValoresSatelite = _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_EstadosPedidos, TABLA_Tipos_Pedidos }, CurrentToken);
                var estadosPedidos = ValoresSatelite.Where(f => f.tablaSatelites_id == TABLA_EstadosPedidos).ToList();
                var tiposPedidos = ValoresSatelite.Where(f => f.tablaSatelites_id == TABLA_Tipos_Pedidos).ToList();

                // Builds the same payload as GetModelFor_Index, but under the PEDIDOS_CREATE
                // option code.
                return Json(new { HojasDeRutas = hojasDeRutas, EstadosPedidos = estadosPedidos, tiposPedidos = tiposPedidos, Status = 0, Mensaje = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Status = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("PEDIDOS_EDIT")]
        public JsonResult GetModelFor_Edit()
        {
            GenerarLayout = false;
            return null;
        }

        [HttpGet]
        [TokenValidation("PEDIDOS")]
        public JsonResult ObtenerPedidoView(int pedidoId)
        {
            GenerarLayout = false;
            try
            {
                // This reads with CurrentSession, as the search does, while the lookup actions
                // above use CurrentToken.
                var pedidoView = _srvPedidos.ObtenerPedidoView(pedidoId, CurrentSession);
                return Json(new { Pedido = pedidoView, Status = 0, Mensaje = "" }, JsonRequestBehavior.AllowGet); 
            }
            catch (Exception ex)
            {
                return Json(new { Status = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        [HttpPost]
        [TokenValidation("PEDIDOS")]
        public JsonResult BucarPedidos(int? pedidoId, int? clienteId, int? tipoPedidoId, string desde, string hasta)
        {
            GenerarLayout = false;
            try
            {
                // Both date strings are converted inside the try, so an exception from the
                // conversion returns Status 1. The three id filters are nullable and are forwarded
                // as they are.
                DateTime FechaDesde = Misc.ConverToDateTime(desde);
                DateTime FechaHasta = Misc.ConverToDateTime(hasta);

                var lstPedidos = _srvPedidos.BuscarPedidos(pedidoId, clienteId, tipoPedidoId, FechaDesde, FechaHasta, CurrentSession);
                // This reply omits JsonRequestBehavior.AllowGet, which MVC needs only for GET
                // requests. Unlike the other actions, a success here also carries a non-empty
                // Mensaje.
                return Json(new { Pedidos = lstPedidos, Status = 0, Mensaje = "Operación exitosa" });
            }
            catch (Exception ex)
            {
                return Json(new { Status = 1, Mensaje = ex.Message });
            }
        }

            #endregion
    }
}
