/*
 * Handles a single client's purchase orders and comodatos through partial views and JSON calls,
 * all marked with the CLIENTES_COMODATOS option code. The GET actions build an
 * OrdenesDeCompra_Cliente_Create model from one satellite-value lookup, split into item types and
 * order states, plus the client's ABONO and COMODATO article lists and the general article
 * summary. The POST actions pass the posted OrdenModel with CurrentToken to
 * IService_OrdenesDeCompra or IService_Comodatos. They reply with a string Status "0" or "1", a
 * message and the affected id as a string. CreateFromCliente normalizes the order before saving,
 * so only the fields matching the chosen item type and validity modes are kept.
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
    public class OrdenesDeCompraController:BaseController
    {
        private IService_Cliente _srvCliente;
        private IService_Usuario _srvUsuario;
        private IService_Reparto _srvReparto;
        private IService_Articulos _srvArticulos;
        private IService_Comodatos _srvComodatos;
        private IService_OrdenesDeCompra _srvOrdenesDeCompra;

        /// <summary>
        /// Security, menu, general and user-repository dependencies go into fields inherited from
        /// BaseController. The remaining services go into this class's own fields.
        /// </summary>
        public OrdenesDeCompraController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral,
                                            IService_Cliente srvCliente, IService_Usuario srvUsuario, IService_Reparto srvReparto, IService_Articulos srvArticulos, IService_OrdenesDeCompra srvOrdenesDeCompra,
                                            IService_Comodatos srvComodatos)
        {
            _srvComodatos = srvComodatos;
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvCliente = srvCliente;
            _srvUsuario = srvUsuario;
            _srvReparto = srvReparto;
            _srvArticulos = srvArticulos;
            _srvOrdenesDeCompra = srvOrdenesDeCompra;
            _repUsuarios = repUsuarios;
        }

        #region Partials

        [TokenValidation("CLIENTES_COMODATOS")]
        [HttpGet]
        public ActionResult Create(int cliente_id)
        {
            GenerarLayout = false;
            OrdenesDeCompra_Cliente_Create orden = new OrdenesDeCompra_Cliente_Create();

            // The client id is put on the wrapper, not on OrdenModel. CreateFromCliente later
            // copies it from the wrapper into OrdenModel.cliente_id.
            orden.Cliente_id = cliente_id;
            // One lookup fetches both the item-type table and the order-state table; the results are then
            // split by tablaSatelites_id.
            var Valores = _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_Tipos_Items_OrdenDeCompra, TABLA_Estados_Orden_Compra }, CurrentToken);
            orden.TipoItemOrden = Valores.Where(f => f.tablaSatelites_id == TABLA_Tipos_Items_OrdenDeCompra).ToList();
            // The placeholder goes first with valor_ids 0. None of the type branches in
            // CreateFromCliente matches 0, so a form posted without a type chosen keeps every
            // article id as posted.
            orden.TipoItemOrden.Insert(0, new ValoresTablasSateliteDTO() { valor_ids = 0,  valorTexto = "--Seleccione--" });
            orden.Estados_Orden_Compra = Valores.Where(f => f.tablaSatelites_id == TABLA_Estados_Orden_Compra).ToList();

            orden.ArticulosABONO = _srvArticulos.Obtener_ArticulosABONO(cliente_id);
            orden.ArticulosCOMODATO = _srvArticulos.Obtener_ArticulosCOMODATO(cliente_id);
            orden.Articulos = _srvArticulos.Obtener_ArticulosResumen();

            return View(orden);
        }

        [TokenValidation("CLIENTES_COMODATOS")]
        [HttpPost]
        public JsonResult CreateFromCliente(OrdenesDeCompra_Cliente_Create modelo)
        {
            try
            {
                GenerarLayout = false;

                //Limpiar Id de artículos segun TIPO de articulo o comodato
                if (modelo.OrdenModel.tipoItemOrdenDeCompra_ids == 1)
                {
                    modelo.OrdenModel.articuloComodato_id = null;
                    modelo.OrdenModel.articulo_id = null;
                }
                else if (modelo.OrdenModel.tipoItemOrdenDeCompra_ids == 2)
                {
                    modelo.OrdenModel.articuloAbono_id = null;
                    modelo.OrdenModel.articulo_id = null;
                }
                else if (modelo.OrdenModel.tipoItemOrdenDeCompra_ids == 3)
                {
                    modelo.OrdenModel.articuloComodato_id = null;
                    modelo.OrdenModel.articuloAbono_id = null;
                }
                // Each validity mode clears its own fields when its flag is false. The two flags
                // are independent, so an order can keep a quantity and a date range together, or
                // neither.
                if (!modelo.OrdenModel.vigenciaXCantidad)
                {
                    modelo.OrdenModel.cantidadVigencia = null;
                }
                if (!modelo.OrdenModel.vigenciaXFecha)
                {
                    modelo.OrdenModel.fechaVigenciaDesde = null;
                    modelo.OrdenModel.fechaVigenciaHasta = null;
                }

                // The wrapper's client id overrides any cliente_id posted inside OrdenModel.
                modelo.OrdenModel.cliente_id = modelo.Cliente_id;
                var Orden = _srvOrdenesDeCompra.Guardar_OrdenDeCompra(modelo.OrdenModel, CurrentToken);
                // Guardar_OrdenDeCompra returns the saved order, and its id is sent back as a
                // string. On failure Orden_id is "0".
                var result = new { Status = "0", Mensaje = "La orden de compra ha sido creado exitósamente", Orden_id = Orden.id.ToString() };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { Status = "1", Mensaje = ex.Message, Orden_id = "0" };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("CLIENTES_COMODATOS")]
        [HttpGet]
        public ActionResult EditFromCliente(int orden_id)
        {
            GenerarLayout = false;
            OrdenesDeCompra_Cliente_Create orden = new OrdenesDeCompra_Cliente_Create();
            // The client for the article lists is read from the stored order rather than from the
            // request, so this action needs only orden_id.
            orden.OrdenModel = _srvOrdenesDeCompra.Obtener_OrdenDeCompra(orden_id, CurrentToken);
            var Valores = _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_Tipos_Items_OrdenDeCompra, TABLA_Estados_Orden_Compra }, CurrentToken);
            // Unlike Create, no "--Seleccione--" entry is inserted here, so the item-type list
            // holds only the values from the lookup.
            orden.TipoItemOrden = Valores.Where(f => f.tablaSatelites_id == TABLA_Tipos_Items_OrdenDeCompra).ToList();
            orden.Estados_Orden_Compra = Valores.Where(f => f.tablaSatelites_id == TABLA_Estados_Orden_Compra).ToList();
            orden.ArticulosABONO = _srvArticulos.Obtener_ArticulosABONO(orden.OrdenModel.cliente_id);
            orden.ArticulosCOMODATO = _srvArticulos.Obtener_ArticulosCOMODATO(orden.OrdenModel.cliente_id);
            orden.Articulos = _srvArticulos.Obtener_ArticulosResumen();

            return View(orden);
        }

        [TokenValidation("CLIENTES_COMODATOS")]
        [HttpPost]
        public JsonResult EditFromCliente(OrdenesDeCompra_Cliente_Create modelo)
        {
            try
            {
                GenerarLayout = false;

                // The posted model goes to the service as received. The type and validity clearing
                // done in CreateFromCliente does not happen here, and cliente_id is whatever was
                // posted inside OrdenModel.
                _srvOrdenesDeCompra.Modificar_OrdenDeCompra(modelo.OrdenModel, CurrentToken);
                var result = new { Status = "0", Mensaje = "La orden de compra se ha modificado exitósamente", Orden_id = modelo.OrdenModel.id.ToString() };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { Status = "1", Mensaje = ex.Message, Orden_id = modelo.OrdenModel.id.ToString() };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("CLIENTES_COMODATOS")]
        [HttpPost]
        public JsonResult DesactivarComodato(long comodato_id)
        {
            try
            {
                GenerarLayout = false;

                // Deactivation calls EliminarComodato. The comodato id is returned under the
                // Orden_id key, so the response has the same shape as the order actions.
                _srvComodatos.EliminarComodato(comodato_id, CurrentToken);
                var result = new { Status = "0", Mensaje = "El comodato ha sido desactivado exitósamente", Orden_id = comodato_id.ToString() };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { Status = "1", Mensaje = ex.Message, Orden_id = comodato_id.ToString() };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion
    }
}
