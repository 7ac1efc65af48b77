/*
 * Handles comodatos opened from a client's screen. GET actions return views for creating or
 * editing one comodato. POST actions pass the model to the comodato service and answer with JSON
 * whose Resultado is "0" on success, or "1" with the exception message. Every action requires the
 * CLIENTES_COM_M option code and clears GenerarLayout. The article choices in the forms come from
 * the article service's summary list.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using DalveDor.FrontEnd.WebUI.Models.Pages;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class ComodatosController : BaseController
    {
        #region Atributos
        private IService_Cliente _srvCliente;
        private IService_Usuario _srvUsuario;
        private IService_Reparto _srvReparto;
        private IService_Articulos _srvArticulos;
        private IService_Comodatos _srvComodatos;
        #endregion

        #region Constructor
        /// <summary>
        /// Nine dependencies are injected. _srvSecurity, _srvMenu, _srvGeneral and _repUsuarios are
        /// fields declared by the base class.
        /// </summary>
        public ComodatosController(IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral, IRepository_Usuarios repUsuarios, IService_Cliente srvCliente, IService_Usuario srvUsuario, IService_Reparto srvReparto, IService_Articulos srvArticulos, IService_Comodatos srvComodatos)
        {
            this._srvSecurity = srvSecurity;
            this._srvMenu = srvMenu;
            this._srvGeneral = srvGeneral;
            this._srvCliente = srvCliente;
            this._srvUsuario = srvUsuario;
            this._srvReparto = srvReparto;
            this._srvArticulos = srvArticulos;
            this._srvComodatos = srvComodatos;
            this._repUsuarios = repUsuarios;
        }
        #endregion

        #region Métodos GET
        [TokenValidation("CLIENTES_COM_M")]
        [HttpGet]
        public ActionResult CreateFromCliente(int cliente_id)
        {
            GenerarLayout = false;
            Comodato_Cliente_Create modelo = new Comodato_Cliente_Create();
            // The whole article summary list feeds the form. The client id is kept on the page
            // model so the POST can attach it.
            modelo.Articulos = this._srvArticulos.Obtener_ArticulosResumen();
            modelo.Cliente_id = cliente_id;
            return View(modelo);
        }
        #endregion

        #region Métodos POST
        [TokenValidation("CLIENTES_COM_M")]
        [HttpPost]
        public JsonResult CreateFromCliente(Comodato_Cliente_Create modelo)
        {
            try
            {
                GenerarLayout = false;
                // The client id arrives on the page model, not inside ComodatoModel, so it is
                // copied in before saving. Without this step the comodato would be saved without
                // the client id that the page carried.
                modelo.ComodatoModel.cliente_id = modelo.Cliente_id;
                // GuardarComodato returns the saved comodato, and its id is sent back as a string.
                // The failure reply sends "0" instead.
                var Comodato = this._srvComodatos.GuardarComodato(modelo.ComodatoModel, CurrentToken);
                var resultado = new
                {
                    Resultado = "0",
                    Mensaje = "El comodato ha sido creado exitósamente",
                    Comodato_id = Comodato.id.ToString()
                };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var resultado = new
                {
                    Resultado = "1",
                    Mensaje = ex.Message,
                    Comodato_id = "0"
                };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("CLIENTES_COM_M")]
        [HttpGet]
        public ActionResult EditFromCliente(int comodato_id)
        {
            GenerarLayout = false;
            Comodato_Cliente_Edit modelo = new Comodato_Cliente_Edit();
            modelo.ComodatoModel = this._srvComodatos.ObtenerComodato(comodato_id, CurrentToken);
            // The comodato's articulo_id must appear in the summary list, because the matching
            // row's articulo text is read. If no row matches, FirstOrDefault yields null, and
            // reading articulo throws outside any try in this GET.
            modelo.articuloSeleccionado = this._srvArticulos.Obtener_ArticulosResumen().Where(x => x.id == modelo.ComodatoModel.articulo_id).FirstOrDefault().articulo;
            return View(modelo);
        }

        [TokenValidation("CLIENTES_COM_M")]
        [HttpPost]
        public JsonResult EditFromCliente(Comodato_Cliente_Edit modelo)
        {
            try
            {
                GenerarLayout = false;
                this._srvComodatos.ModificarComodato(modelo.ComodatoModel, CurrentToken);
                var resultado = new
                {
                    Resultado = "0",
                    Mensaje = "El comodato ha sido modificado exitósamente",
                    Comodato_id = modelo.ComodatoModel.id.ToString()
                };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // On failure the posted comodato id is echoed back, whereas the create failure
                // reply sends "0".
                var resultado = new
                {
                    Resultado = "1",
                    Mensaje = ex.Message,
                    Comodato_id = modelo.ComodatoModel.id.ToString()
                };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("CLIENTES_COM_M")]
        [HttpPost]
        public JsonResult DesactivarComodato(long comodato_id)
        {
            try
            {
                GenerarLayout = false;
                // Deactivation goes through EliminarComodato, and both replies echo the requested
                // id.
                this._srvComodatos.EliminarComodato(comodato_id, CurrentToken);
                var resultado = new
                {
                    Resultado = "0",
                    Mensaje = "El comodato ha sido desactivado exitósamente",
                    Comodato_id = comodato_id.ToString()
                };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var resultado = new
                {
                    Resultado = "1",
                    Mensaje = ex.Message,
                    Comodato_id = comodato_id.ToString()
                };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion
    }
}
