/*
 * MVC controller for recording and looking up items customers return. Create only renders the
 * entry page. The page then gets its data from the other actions: BuscarDevolucionesCliente
 * returns a partial view of past returns, and the two JSON actions send the items eligible for
 * return, the customer record and the return reasons. ConfirmarDevolucionArticulos checks the
 * posted lines, stamps each with the shared route, customer, date and optional route sheet id, and
 * hands the whole batch to the returns service. Every action requires its option code through
 * TokenValidation, and every service call receives CurrentSession.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class DevolucionesController : BaseController
    {
        private IService_Cliente _srvCliente;
        private IService_Usuario _srvUsuario;
        private IService_Reparto _srvReparto;
        private IService_Articulos _srvArticulos;
        private IService_Comodatos _srvComodatos;
        private IService_OrdenesDeCompra _srvOrdenesDeCompra;
        private IService_Devoluciones _srvDevoluciones;
        private IService_HojasDeRutas _srvHojasDeRutas;

        public DevolucionesController(
            IRepository_Usuarios repUsuarios,
            IService_Security srvSecurity,
            IService_Menu srvMenu,
            IService_General srvGeneral,
            IService_Cliente srvCliente,
            IService_Usuario srvUsuario,
            IService_Reparto srvReparto,
            IService_Articulos srvArticulos,
            IService_Comodatos srvComodatos,
            IService_OrdenesDeCompra srvOrdenesDeCompra,
            IService_HojasDeRutas srvHojasDeRutas,
            IService_Devoluciones srvDevoluciones)
        {
            // The security, menu and general services and the user repository are fields inherited
            // from BaseController, so they are assigned here alongside this controller's own
            // services.
            this._srvSecurity = srvSecurity;
            this._srvMenu = srvMenu;
            this._srvGeneral = srvGeneral;
            this._srvCliente = srvCliente;
            this._srvUsuario = srvUsuario;
            this._srvReparto = srvReparto;
            this._srvArticulos = srvArticulos;
            this._srvComodatos = srvComodatos;
            this._srvOrdenesDeCompra = srvOrdenesDeCompra;
            this._srvDevoluciones = srvDevoluciones;
            this._srvHojasDeRutas = srvHojasDeRutas;
            this._repUsuarios = repUsuarios;
        }


        [TokenValidation("DEVOLUCIONES_CREATE")]
        public ActionResult Create()
        {
            // The option code matches the token the attribute requires, and the navigation trail
            // runs from HOME through the customer search to this page.
            this.CodigoOpcionSeleccionada = "DEVOLUCIONES_CREATE";
            this.CodigosOpcionNavegacion = new string[] { "HOME", "CLIENTES_BUSCAR", "DEVOLUCIONES_CREATE" };

            return View();
        }

        [HttpPost]
        [TokenValidation("DEVOLUCIONES_BUSCAR")]
        public ActionResult BuscarDevolucionesCliente(int cliente_id, string fechaDesde, string fechaHasta)
        {
            // Turned off because this action returns the _BuscarDevolucionesClienteResult partial
            // view rather than a full page.
            this.GenerarLayout = false;
            DateTime desde = Misc.ConverToDateTime(fechaDesde);
            DateTime hasta = Misc.ConverToDateTime(fechaHasta);

            // The search covers every branch for this customer between the two parsed dates.
            List<VIEW_Devoluciones_DTO> listado = _srvDevoluciones.ObtenerDevolucionesTodasSucursales(cliente_id, desde, hasta, this.CurrentSession);
            return View("_BuscarDevolucionesClienteResult", listado);
        }

        [TokenValidation("DEVOLUCIONES_BUSCAR")]
        public JsonResult ObtenerArticulosParaDevoluciones(int cliente_id)
        {
            this.GenerarLayout = false;
            VIEW_Clientes_DTO cliente =_srvCliente.BuscarCliente(cliente_id);

            // The anonymous object serializes as a JSON object with two properties, articulos and
            // cliente.
            var articulos = new
            {
                articulos = _srvDevoluciones.ObtenerArticulosPosiblesDevoluciones(cliente_id, this.CurrentSession),
                cliente = cliente
            };

            // AllowGet is required because MVC's Json refuses to answer GET requests by default,
            // and this action has no HttpPost restriction.
            return Json(articulos, JsonRequestBehavior.AllowGet);
        }

        [TokenValidation("DEVOLUCIONES_BUSCAR")]
        public JsonResult ObtenerMotivosDeDevolucion()
        {
            this.GenerarLayout = false;
            List<SAT_Motivos_Devolucion_DTO> lst = _srvDevoluciones.ObtenerMotivosDeDevolucion(this.CurrentSession);
            return Json(lst, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [TokenValidation("DEVOLUCIONES_CREATE")]
        public JsonResult ConfirmarDevolucionArticulos(List<Devolucion_DTO> devoluciones, int cliente_id, int reparto_id, string fechaDevolucion, bool esHojaDeRuta)
        {
            // These two values form the whole response: resultado is 0 on success and 1 when any
            // exception was caught.
            string mensaje = "";
            int resultado = 0;

            // The date is parsed once and copied onto every line.
            DateTime fechaDev = Misc.ConverToDateTime(fechaDevolucion);

            try
            {
                // An empty or null list throws here, so the client receives resultado 1 with this
                // message.
                if (devoluciones == null || devoluciones.Count == 0)
                {
                    throw new Exception("No ha seleccionado ningún artículo para devolver");
                }

                HojaDeRuta_DTO hoja = null;
                if (esHojaDeRuta)
                {
                    // The route sheet is looked up by date and route; if it comes back null, the
                    // lines are saved without a hojaDeRuta_id.
                    hoja = _srvHojasDeRutas.ObtenerHojaDeRuta(fechaDev, reparto_id, this.CurrentSession);
                }

                foreach (Devolucion_DTO dev in devoluciones)
                {
                    // One bad line rejects the whole batch before anything is saved. For example,
                    // quantities 3 and 0 register nothing.
                    if (dev.cantidadDevuelta <= 0)
                    {
                        throw new Exception("La cantidad devuelta debe ser superior a 0");
                    }

                    // Header values overwrite whatever the client posted on each line.
                    dev.reparto_id = reparto_id;
                    dev.cliente_id = cliente_id;
                    dev.fechaDevolucion = fechaDev;

                    if (esHojaDeRuta && hoja != null)
                    {
                        dev.hojaDeRuta_id = hoja.id;
                    }
                }

                //Registrar las devoluciones
                _srvDevoluciones.RegistrarDevoluciones(devoluciones, cliente_id, this.CurrentSession);
                
                mensaje = "La devolución se ha registrado correctamente";
                resultado = 0;

            }
            catch (Exception ex)
            {
                // The failure still reaches the client as a normal JSON reply carrying the
                // exception text, not as an HTTP error.
                mensaje = "No se ha podido registrar la devolución. Error: " + ex.Message;
                resultado = 1;
            }


            return Json(new { mensaje = mensaje, resultado = resultado }, JsonRequestBehavior.AllowGet);
        }
    }
}
