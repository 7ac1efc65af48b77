/*
 * Serves JSON endpoints for a route-sheet visit screen. They load a customer's subscription
 * articles, comodatos, catalogue articles, balances, unpaid invoices and return reasons, and they
 * load, save, mark or clear temporary visit sales. Every JSON action wraps its work in try/catch.
 * On success it returns result = 0, and on any exception it returns error = 1 with the exception
 * message and no result field, so the client must check both. Dependencies arrive through the
 * constructor and are read by the actions afterwards; access to each action is gated by a
 * TokenValidation permission name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Utilities;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// Controller whose JSON actions delegate to services and repositories. It adds its own pricing
    /// logic only in ObtenerVentaPorClienteHojaDeRuta.
    /// </summary>
    public class TransaccionesTemporalesController : BaseController
    {

        /// <summary>
        /// Service dependencies, each assigned once in the constructor and never reassigned.
        /// </summary>
        private IService_Cliente _srvCliente;
        private IService_Usuario _srvUsuario;
        private IService_Reparto _srvReparto;
        private IService_Articulos _srvArticulos;
        private IService_Comodatos _srvComodatos;
        private IService_Facturas _srvFacturas;
        private IServiceTransacciones _srvTransacciones;
        private IService_AbonosClientes _srvAbonosClientes;
        private IService_VentasEntregas _srvVentasEntregas;
        private IService_Devoluciones _srvDevoluciones;
        private IService_HojasDeRutas _srvHojasDeRuta;
        private IService_TransaccionesTemporales _srvTransaccionesTemporales;

        /// <summary>
        /// Repositories called directly by ObtenerVentaPorClienteHojaDeRuta, which needs queries
        /// keyed by route-sheet id or date.
        /// </summary>
        private IRepository_AbonosClientes _repAbonos;
        private IRepository_HojasDeRuta _repHojasDeRutas;
        private IRepository_Facturas _repFacturas;
        private IRepository_ListaDePrecios _repListaDePrecios;

        /// <summary>
        /// Stores every injected dependency, including several members declared outside this class.
        /// </summary>
        public TransaccionesTemporalesController(
            IRepository_Usuarios repUsuarios,
            IService_Security srvSecurity,
            IService_Menu srvMenu,
            IService_General srvGeneral,
            IService_Cliente srvCliente,
            IService_Usuario srvUsuario,
            IService_Reparto srvReparto,
            IService_Articulos srvArticulos,
            IService_Comodatos srvComodatos,
            IService_Facturas srvFacturas,
            IService_AbonosClientes srvAbonosClientes,
            IServiceTransacciones srvTransacciones,
            IService_HojasDeRutas srvHojasDeRuta,
            IService_VentasEntregas srvVentasEntregas,
            IService_Devoluciones srvDevoluciones,
            IService_TransaccionesTemporales srvTransaccionesTemporales,
            IRepository_AbonosClientes repAbonos,
            IRepository_HojasDeRuta repHojasDeRutas,
            IRepository_Facturas repFacturas,
            IRepository_ListaDePrecios repListaDePrecios
            )
        {
            // _srvSecurity, _srvMenu, _srvGeneral and, further down, _repUsuarios are not declared
            // in this class, so they are inherited from BaseController and set here for the base
            // class to use.
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;

            _srvCliente = srvCliente;
            _srvUsuario = srvUsuario;
            _srvReparto = srvReparto;
            _srvArticulos = srvArticulos;
            _srvComodatos = srvComodatos;
            _srvFacturas = srvFacturas;
            _srvAbonosClientes = srvAbonosClientes;
            _srvTransacciones = srvTransacciones;
            _srvVentasEntregas = srvVentasEntregas;
            _srvDevoluciones = srvDevoluciones;
            _srvTransaccionesTemporales = srvTransaccionesTemporales;
            _srvHojasDeRuta = srvHojasDeRuta;

            _repAbonos = repAbonos;
            _repHojasDeRutas = repHojasDeRutas;
            _repFacturas = repFacturas;
            _repUsuarios = repUsuarios;
            _repListaDePrecios = repListaDePrecios;
        }


        /// <summary>
        /// Returns the search page, gated by VENTAS_BUSCAR while every other action here needs
        /// VENTAS_NUEVO.
        /// </summary>
        [HttpGet]
        [TokenValidation("VENTAS_BUSCAR")]
        public ActionResult Index()
        {
            return View();
        }

        #region Ventas y Entregas
        [HttpGet]
        [TokenValidation("VENTAS_NUEVO")]
        public ActionResult Create()
        {
            return View();
        }

        /// <summary>
        /// Builds the customer's sale data without route-sheet context: subscription articles,
        /// active comodatos, the remaining catalogue, balances, unpaid invoices and return reasons.
        /// </summary>
        [HttpGet]
        [TokenValidation("VENTAS_NUEVO")]
        public JsonResult ObtenerDatosDelCliente(int cliente_id)
        {
            // Turns off layout generation for this JSON response.
            GenerarLayout = false;

            try
            {
                var datosCliente = _srvCliente.BuscarCliente(cliente_id);
                var todosLosArticulosDeAbonos = _srvAbonosClientes.ObtenerArticulosDeAbonosActivos(cliente_id, CurrentSession);
                var comodatosDelCliente = _srvComodatos.ObtenerComodatosDeCliente(cliente_id, CurrentToken).Where(x => x.activo).ToList();

                // Reads articulo_id.Value directly, so a subscription article with a null id
                // throws and the caller receives the error response.
                List<int> articulos_id_abonos = todosLosArticulosDeAbonos.Select(x => x.articulo_id.Value).ToList();
                // Keeps each article in one list only: comodatos for articles already in a
                // subscription are dropped, and the remaining comodato ids join the exclusion
                // list. Example: subscriptions {1,2} and comodatos {2,3} leave comodatos {3} and
                // excluded ids {1,2,3}.
                comodatosDelCliente = comodatosDelCliente.Where(x => !articulos_id_abonos.Contains(x.articulo_id)).ToList();
                articulos_id_abonos.AddRange(comodatosDelCliente.Select(x => x.articulo_id).ToList());

                List<VIEW_Articulos_DTO> todosLosArticulos = _srvArticulos.BuscarArticulos(null, null, null, null, null);
                var saldosDelCliente = _srvCliente.ObtenerSaldosDeCliente(cliente_id, CurrentSession);
                var facturasAImprimir = _srvFacturas.ObtenerImpagasFacturasDelCliente(cliente_id, CurrentSession);
                var motivosDeDevolucion = _srvDevoluciones.ObtenerMotivosDeDevolucion(CurrentSession);

                // DadeBaja carries the result of ObtenerSaldosDeCliente; the client reads these
                // property names as they stand.
                var model = new
                {
                    DatosCliente = datosCliente,
                    ArticulosEnAbonos = todosLosArticulosDeAbonos,
                    ArticulosEnComodato = comodatosDelCliente,
                    TodosLosArticulos = todosLosArticulos.Where(x => !articulos_id_abonos.Contains(x.id)).ToList(),
                    TodasLasFacturas = facturasAImprimir,
                    DadeBaja = saldosDelCliente,
                    ArticulosUnicos = todosLosArticulos,
                    ListaMotivosDevolucion = motivosDeDevolucion
                };

                return Json(new { data = model, result = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            { return Json(new { error = 1, message = ex.Message }, JsonRequestBehavior.AllowGet); }
        }

        /// <summary>
        /// Loads a temporary visit sale by its id, then the customer named in it.
        /// </summary>
        [HttpGet]
        [TokenValidation("VENTAS_NUEVO")]
        public JsonResult ObtenerVentaTemporal(long venta_id)
        {
            GenerarLayout = false;

            try
            {
                TEMP_VisitasVentasEntregas_DTO venta = _srvTransaccionesTemporales.ObtenerVentaVisita(venta_id, CurrentSession);
                // If the service returns null, reading cliente_id throws and the client receives
                // the error response.
                VIEW_Clientes_DTO cliente = _srvCliente.BuscarCliente(venta.cliente_id);

                return Json(new
                {
                    venta = venta,
                    cliente = cliente,
                    result = 0
                },
                JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            { return Json(new { error = 1, message = ex.Message }, JsonRequestBehavior.AllowGet); }
        }

        /// <summary>
        /// Route-sheet variant of ObtenerDatosDelCliente. Subscriptions are read as available at
        /// the route date, invoices are filtered by route sheet, payment forms and stock-request
        /// reasons are added, and customer-specific prices are applied before the model is built.
        /// </summary>
        [HttpGet]
        [TokenValidation("VENTAS_NUEVO")]
        public JsonResult ObtenerVentaPorClienteHojaDeRuta(int cliente_id, long hojaDeRutaId)
        {
            GenerarLayout = false;

            try
            {
                // The route sheet is loaded first because its fechaRuta drives the subscription
                // query. Wrapping it in Hoja makes the JSON nest it as hojaDeRuta.hojaDeRuta.
                VIEW_HojasDeRutas_DTO hojaDeRuta = _repHojasDeRutas.ObtenerHojaDeRutaSinClientes(hojaDeRutaId, CurrentSession);
                var Hoja = new { hojaDeRuta = hojaDeRuta };

                // Overload keyed by customer and route sheet rather than by sale id.
                TEMP_VisitasVentasEntregas_DTO venta = _srvTransaccionesTemporales.ObtenerVentaVisita(cliente_id, hojaDeRutaId, CurrentSession);
                VIEW_Clientes_DTO cliente = _srvCliente.BuscarCliente(cliente_id);

                var datosCliente = cliente;
                // Availability accumulated per article as of the route date; a null route sheet
                // would throw here.
                var todosLosArticulosDeAbonos = _repAbonos.ObtenerDisponiblesAcumuladosPorArticulos(cliente_id, hojaDeRuta.fechaRuta);

                var comodatosDelCliente = _srvComodatos.ObtenerComodatosDeCliente(cliente_id, CurrentToken).Where(x => x.activo).ToList();

                List<int> articulos_id_abonos = todosLosArticulosDeAbonos.Select(x => x.articulo_id.Value).ToList();
                comodatosDelCliente = comodatosDelCliente.Where(x => !articulos_id_abonos.Contains(x.articulo_id)).ToList();
                articulos_id_abonos.AddRange(comodatosDelCliente.Select(x => x.articulo_id).ToList());

                List<VIEW_Articulos_DTO> todosLosArticulos = _srvArticulos.BuscarArticulos(null, null, null, null, null);

                var saldosDelCliente = _srvCliente.ObtenerSaldosDeCliente(cliente_id, CurrentSession);
                var facturasAImprimir = _repFacturas.ObtenerImpagasFacturasDelClienteParaVentaTemporal(cliente_id, hojaDeRutaId);
                var motivosDeDevolucion = _srvDevoluciones.ObtenerMotivosDeDevolucion(CurrentSession);
                // One call fetches both satellite tables, which are then split by
                // tablaSatelites_id.
                var tablasSatelite = _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_FORMASDEPAGO, TABLA_MotivosDeSolicitudDeStock }, CurrentToken);
                var formasDePago = tablasSatelite.Where(x => x.tablaSatelites_id == TABLA_FORMASDEPAGO).ToList();
                var listaMotivosSS = tablasSatelite.Where(x => x.tablaSatelites_id == TABLA_MotivosDeSolicitudDeStock).ToList();

                // Collects ids for a single price lookup: subscription articles with a value, then
                // comodatos, then catalogue articles not already listed. The Where runs fully
                // inside ToList before AddRange, so it sees only the first two groups. Example:
                // subscriptions {1,2}, comodatos {3} and catalogue {1,2,3,4} give {1,2,3,4}.
                List<int> idsArticulos = todosLosArticulosDeAbonos.Where(x => x.articulo_id.HasValue).Select(x => x.articulo_id.Value).ToList();
                idsArticulos.AddRange(comodatosDelCliente.Select(x => x.articulo_id).ToList());
                idsArticulos.AddRange(todosLosArticulos.Where(x => !idsArticulos.Contains(x.id)).Select(x => x.id).ToList());
                var precios = _repListaDePrecios.ObtenerPreciosParaArticulosPorCliente(cliente_id, idsArticulos);

                todosLosArticulosDeAbonos.ForEach(x =>
                {
                    if (x.articulo_id.HasValue)
                    {
                        // Uses the first price returned for the article id.
                        var precio = precios.FirstOrDefault(p => p.articulo_id == x.articulo_id.Value);
                        if (precio != null)
                        {
                            // A price whose origin is ArticuloLista leaves the subscription's excess
                            // price as loaded; only a customer-specific origin overrides it.
                            // Articles missing from the price result also keep their loaded value.
                            if (precio.origen != OrigenPrecio.ArticuloLista)
                            {
                                x.precioExcendente = precio.precio;
                            }
                        }
                    }
                });

                // Applies the same origin rule to comodatos, writing into precio.
                comodatosDelCliente.ForEach(x =>
                {
                    var precio = precios.FirstOrDefault(p => p.articulo_id == x.articulo_id);
                    if (precio != null)
                    {
                        if (precio.origen != OrigenPrecio.ArticuloLista)
                        {
                            x.precio = precio.precio;
                        }
                    }
                });

                // A customer-specific price pins both bounds to the same value, so the sale screen
                // cannot move it. For example, a customer price of 150 sets minimum and maximum to
                // 150, while an ArticuloLista price keeps the catalogue range.
                todosLosArticulos.ForEach(x =>
                {
                    var precio = precios.FirstOrDefault(p => p.articulo_id == x.id);
                    if (precio != null)
                    {
                        if (precio.origen != OrigenPrecio.ArticuloLista)
                        {
                            x.precioMaximo = precio.precio;
                            x.precioMinimo = precio.precio;
                        }
                    }
                });

                // Same shape as the model in ObtenerDatosDelCliente, plus FormasDePago and
                // ListaMotivosSS.
                var model = new
                {
                    DatosCliente = datosCliente,
                    ArticulosEnAbonos = todosLosArticulosDeAbonos,
                    ArticulosEnComodato = comodatosDelCliente,
                    TodosLosArticulos = todosLosArticulos.Where(x => !articulos_id_abonos.Contains(x.id)).ToList(),
                    TodasLasFacturas = facturasAImprimir,
                    DadeBaja = saldosDelCliente,
                    ArticulosUnicos = todosLosArticulos,
                    ListaMotivosDevolucion = motivosDeDevolucion,
                    FormasDePago = formasDePago,
                    ListaMotivosSS = listaMotivosSS
                };

                // The sale and the wrapped route sheet travel beside data; venta is whatever the
                // service returned for this customer and sheet.
                return Json(new { data = model, venta = venta, hojaDeRuta = Hoja, result = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            { return Json(new { error = 1, message = ex.Message }, JsonRequestBehavior.AllowGet); }
        }

        /// <summary>
        /// Saves the posted temporary sale through the service.
        /// </summary>
        [HttpPost]
        [TokenValidation("VENTAS_NUEVO")]
        public JsonResult RegistrarVentaTemporal(TEMP_VisitasVentasEntregas_DTO venta)
        {
            GenerarLayout = false;
            try
            {
                venta = _srvTransaccionesTemporales.GuardarVentaVisita(venta, CurrentSession);
                // The response carries the object returned by GuardarVentaVisita, not the posted
                // one, so the client should continue with the returned values.
                return Json(new { data = venta, result = 0, message = "venta registrada" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            { return Json(new { error = 1, message = ex.Message }, JsonRequestBehavior.AllowGet); }
        }

        /// <summary>
        /// Records the customer as absent on the route sheet. Latitude and longitude are passed on
        /// as the raw strings received.
        /// </summary>
        [HttpPost]
        [TokenValidation("VENTAS_NUEVO")]
        public JsonResult RegistrarAusente(int cliente_id, long hojaDeRutaId, string latitud, string longitud)
        {
            // Unlike the read actions, this one leaves GenerarLayout as set by the base class.
            try
            {
                _srvTransaccionesTemporales.RegistrarAusente(cliente_id, hojaDeRutaId, CurrentSession, latitud, longitud);
                return Json(new { result = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            { return Json(new { error = 1, message = ex.Message }, JsonRequestBehavior.AllowGet); }
        }

        /// <summary>
        /// Records a not-handled visit for the customer on the route sheet, with the same
        /// coordinate handling as RegistrarAusente.
        /// </summary>
        [HttpPost]
        [TokenValidation("VENTAS_NUEVO")]
        public JsonResult RegistrarNoGestion(int cliente_id, long hojaDeRutaId, string latitud, string longitud)
        {
            try
            {
                _srvTransaccionesTemporales.RegistrarNoGestion(cliente_id, hojaDeRutaId, CurrentSession, latitud, longitud);
                return Json(new { result = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            { return Json(new { error = 1, message = ex.Message }, JsonRequestBehavior.AllowGet); }
        }



        /// <summary>
        /// Asks the service to delete the temporary visit sales of the given route sheet. It
        /// returns only result = 0 on success, so the client must reload any data it needs.
        /// </summary>
        [HttpPost]
        [TokenValidation("VENTAS_NUEVO")]
        public JsonResult ResetearDeHojaDeRuta(long hojaDeRutaId)
        {
            try
            {
                _srvTransaccionesTemporales.EliminarVentasVisitasDeHojaDeRuta(hojaDeRutaId, CurrentSession);
                return Json(new { result = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            { return Json(new { error = 1, message = ex.Message }, JsonRequestBehavior.AllowGet); }
        }

        #endregion

    }
}
