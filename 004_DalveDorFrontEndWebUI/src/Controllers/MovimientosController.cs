/*
 * Serves a client's account views: consumption and invoicing movements, their details, delivered
 * and available articles, visits, invoice history, sales, route-sheet operations and a
 * recalculation of invoicing movements. Every action requires
 * TokenValidation("MOVIMIENTOS_CONSUMOS"). The GET BuscarMovimientos builds the search form with
 * the balances and a default date range, and the POST with the same name fills both movement lists
 * into a partial view. Other actions return partial views or JSON objects with an error flag.
 * Dates arrive as strings and are either split by hand as day/month/year or converted by Misc
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.BackEnd.Security;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Implementations;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebUI.Models;
using DalveDor.FrontEnd.WebUI.Models.Pages;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class MovimientosController : BaseController
    {
        #region Services
        /// <summary>
        /// Dependencies declared by this controller; the shared ones set in the constructor live on
        /// BaseController.
        /// </summary>
        IService_Usuario _srvUsuario;
        IService_Movimientos _srvMovimientos;
        IService_Cliente _srvCliente;
        IService_VentasEntregas _srvVentasEntregas;
        IService_Facturas _srvFacturacion;
        IRepository_Facturas _repFacturacion;
        IService_AbonosClientes _srvAbonos;

        public MovimientosController(IRepository_Usuarios repUsuarios,
                                        IService_Security srvSecurity,
                                        IService_Menu srvMenu,
                                        IService_General srvGeneral,
                                        IService_Usuario srvUsuario,
                                        IService_Facturas srvFacturacion,
                                        IService_Movimientos srvMovimientos,
                                        IService_Cliente srvCliente,
                                        IService_VentasEntregas srvVentasEntregas,
                                        IService_AbonosClientes srvAbonos,
                                        IRepository_Facturas repFacturacion)
        {
            // _srvSecurity, _srvMenu, _srvGeneral and _repUsuarios are not declared here, so these
            // assignments fill members inherited from BaseController.
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvUsuario = srvUsuario;
            _srvMovimientos = srvMovimientos;
            _srvCliente = srvCliente;
            _srvVentasEntregas = srvVentasEntregas;
            _srvFacturacion = srvFacturacion;
            _srvAbonos = srvAbonos;
            _repFacturacion = repFacturacion;

            _repUsuarios = repUsuarios;
        }
        #endregion
        #region Cuenta Corriente
        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpGet]
        public ActionResult BuscarMovimientos(int cliente_id)
        {
            GenerarLayout = false;

            var modelo = new Movimientos_Buscar();

            // Only the id is set on this client stub; it identifies the client for the balance
            // lookup and for the form that posts back.
            modelo.ClienteModelo = new ClienteDTO
            {
                id = cliente_id
            };

            // A single call returns both balances: the consumption account and the invoicing
            // account.
            ObtenerSaldosDelCliente_DTO saldos = _srvCliente.ObtenerSaldosDeCliente(modelo.ClienteModelo.id, CurrentSession);

            modelo.SaldoConsumos = saldos.saldoCuentaConsumo;
            modelo.SaldoFacturacion = saldos.saldoCuentaFacturacion;

            // The default window runs from three months before Misc.DateNow() to one month after
            // it. AddMonths clamps the day to the last valid day when the target month is shorter.
            modelo.fechaDesde = Misc.DateNow().AddMonths(-3);
            modelo.fechaHasta = Misc.DateNow().AddMonths(1);

            return View(modelo);
        }

        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpPost]
        public ActionResult BuscarMovimientos(Movimientos_Result modelo)
        {
            GenerarLayout = false;

            // Both bounds are normalized before querying, and the normalized values stay in the
            // model that the partial view receives.
            modelo.fechaDesde = Misc.GetStartDate(modelo.fechaDesde);
            modelo.fechaHasta = Misc.GetEndtDate(modelo.fechaHasta);

            try
            {
                // Consumption and invoicing movements are fetched separately with the same client
                // and range; CurrentSession is not passed to either call.
                modelo.MovimientosConsumos = _srvMovimientos.ObtenerMovimientos_Consumos(modelo.ClienteModelo.id, modelo.fechaDesde, modelo.fechaHasta);
                modelo.MovimientosFacturacion = _srvMovimientos.ObtenerMovimientos_Facturas(modelo.ClienteModelo.id, modelo.fechaDesde, modelo.fechaHasta);
                    
                return View("_BuscarMovimientosResult", modelo);
            }
            catch (Exception)
            {
                
                // MVC turns a null ActionResult into an empty result, so any failure in either
                // query reaches the client as an empty response body.
                return null;
            }

        }

        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpPost]
        public ActionResult ObtenerDetallesDeMovimiento(long movimiento_id)
        {
            GenerarLayout = false;

            var lstMovimientos = _srvMovimientos.ObtenerDetalleMovimientoVentaEntrega(movimiento_id, CurrentSession);
            
            return View("_DetalleMovimiento_VentaEntrega", lstMovimientos);
        }

        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpPost]
        public ActionResult ObtenerDetallesDeMovimientoFactura(long movimiento_id)
        {
            GenerarLayout = false;

            var movimiento = _srvMovimientos.ObtenerMovimientoFactura(movimiento_id, CurrentSession);

            // The view is chosen by comparing the stored movement type id with the
            // eTiposMovimientosFacturacion members cast to int.
            switch (movimiento.tipoMovimientosFacturacion_ids)
            {
                #region FACTURA
                case (int)eTiposMovimientosFacturacion.Factura:
                    // A Factura movement needs factura_id to be set; if it is null, .Value throws
                    // InvalidOperationException, and there is no catch here.
                    var lstFacturas = _srvFacturacion.ObtenerItemsFactura(movimiento.factura_id.Value, CurrentSession);
                    return View("_DetalleMovimiento_Factura", lstFacturas);
                #endregion

                #region ABONOS COMPRA
                case (int)eTiposMovimientosFacturacion.AbonoCompra:
                    // AbonoCompra, Ajustes and any unlisted type all return null, which reaches
                    // the client as an empty response.
                    return null; // por ahora no hay detalle
                #endregion

                #region AJUSTES
                case (int)eTiposMovimientosFacturacion.Ajustes:
                    return null; // por ahora no hay detalle
                #endregion

                default:
                    return null;
            }


        }

        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpPost]
        public ActionResult ObtenerArticulosEntregados(int cliente_id, string fechaDesde, string fechaHasta)
        {
            GenerarLayout = false;

            // The string must be day/month/year separated by '/': part [2] becomes the year, [1]
            // the month and [0] the day, giving a DateTime at midnight. Missing parts throw
            // IndexOutOfRangeException, non-numeric parts throw FormatException, and an impossible
            // day or month throws ArgumentOutOfRangeException. There is no catch, so the request
            // fails.
            var _fechaDesde = new DateTime(Convert.ToInt16(fechaDesde.Split('/')[2]), Convert.ToInt16(fechaDesde.Split('/')[1]), Convert.ToInt16(fechaDesde.Split('/')[0]));
            var _fechaHasta = new DateTime(Convert.ToInt16(fechaHasta.Split('/')[2]), Convert.ToInt16(fechaHasta.Split('/')[1]), Convert.ToInt16(fechaHasta.Split('/')[0]));

            var lstArticulos = _srvVentasEntregas.ObtenerArticulosVendidosPorCliente(cliente_id, _fechaDesde, _fechaHasta, CurrentSession);

            return View("_ArticulosEntregados", lstArticulos);
        }

        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpPost]
        public ActionResult ObtenerArticulosDisponibles(int cliente_id, string fechaDesde, string fechaHasta)
        {
            GenerarLayout = false;

            // Same day/month/year parsing as ObtenerArticulosEntregados, with the same exceptions
            // on bad input.
            var _fechaDesde = new DateTime(Convert.ToInt16(fechaDesde.Split('/')[2]), Convert.ToInt16(fechaDesde.Split('/')[1]), Convert.ToInt16(fechaDesde.Split('/')[0]));
            var _fechaHasta = new DateTime(Convert.ToInt16(fechaHasta.Split('/')[2]), Convert.ToInt16(fechaHasta.Split('/')[1]), Convert.ToInt16(fechaHasta.Split('/')[0]));

            var lstArticulos = _srvMovimientos.ObtenerArticulosDisponiblesPorVigencia(cliente_id, _fechaDesde, _fechaHasta, CurrentSession);

            return View("_ArticulosDisponiblesPorAbono", lstArticulos);
        }

        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpPost]
        public JsonResult ObtenerDisponibles(int cliente_id, string fechaDesde, string fechaHasta)
        {
            GenerarLayout = false;

            // Same day/month/year parsing as above, outside any try block.
            var _fechaDesde = new DateTime(Convert.ToInt16(fechaDesde.Split('/')[2]), Convert.ToInt16(fechaDesde.Split('/')[1]), Convert.ToInt16(fechaDesde.Split('/')[0]));
            var _fechaHasta = new DateTime(Convert.ToInt16(fechaHasta.Split('/')[2]), Convert.ToInt16(fechaHasta.Split('/')[1]), Convert.ToInt16(fechaHasta.Split('/')[0]));

            List<VIEW_ArticulosXAbonos_Disponibles_DTO> lstArticulos = _srvMovimientos.ObtenerArticulosDisponiblesPorVigencia(cliente_id, _fechaDesde, _fechaHasta, CurrentSession);

            // error is sent as the string "0" here, while the other JSON actions in this
            // controller send the number 0; a client that checks types strictly sees the
            // difference.
            var dataToReturn = new
            {
                 error = "0",
                 data = lstArticulos
            };

            return Json(dataToReturn, JsonRequestBehavior.AllowGet);
        }

        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpPost]
        public ActionResult ObtenerVisitas(int cliente_id, string fechaDesde, string fechaHasta)
        {
            GenerarLayout = false;

            // Same manual day/month/year parsing, giving midnight DateTimes.
            var _fechaDesde = new DateTime(Convert.ToInt16(fechaDesde.Split('/')[2]), Convert.ToInt16(fechaDesde.Split('/')[1]), Convert.ToInt16(fechaDesde.Split('/')[0]));
            var _fechaHasta = new DateTime(Convert.ToInt16(fechaHasta.Split('/')[2]), Convert.ToInt16(fechaHasta.Split('/')[1]), Convert.ToInt16(fechaHasta.Split('/')[0]));

            var lstVisitas = _srvMovimientos.ObtenerVisitasACliente(_fechaDesde, _fechaHasta, cliente_id, CurrentSession);

            return View("_HistorialDeVisitas", lstVisitas);
        }

        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpPost]
        public JsonResult ObtenerVisitasJson(int cliente_id, string fechaDesde, string fechaHasta)
        {
            // Unlike ObtenerVisitas, the parsing is inside the try, so malformed dates come back
            // as error = 1 with the exception message.
            try
            {
                GenerarLayout = false;

                var _fechaDesde = new DateTime(Convert.ToInt16(fechaDesde.Split('/')[2]), Convert.ToInt16(fechaDesde.Split('/')[1]), Convert.ToInt16(fechaDesde.Split('/')[0]));
                var _fechaHasta = new DateTime(Convert.ToInt16(fechaHasta.Split('/')[2]), Convert.ToInt16(fechaHasta.Split('/')[1]), Convert.ToInt16(fechaHasta.Split('/')[0]));

                var lstVisitas = _srvMovimientos.ObtenerVisitasACliente(_fechaDesde, _fechaHasta, cliente_id, CurrentSession);

                return Json(new
                {
                    data = lstVisitas,
                    error = 0
                }, JsonRequestBehavior.AllowGet);


            }
            catch (Exception e)
            {
                return Json(new
                {
                    error = 1,
                    mensaje = e.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }
        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpPost]
        public ActionResult ObtenerHistorialDeFacturas(int cliente_id, string fechaDesde, string fechaHasta)
        {
            GenerarLayout = false;
            // Uses Misc.ConverToDateTime instead of splitting the string by hand; there is no try,
            // so a conversion failure propagates.
            var _fechaDesde = Misc.ConverToDateTime(fechaDesde);
            var _fechaHasta = Misc.ConverToDateTime(fechaHasta);

            var lstFacturas = _srvFacturacion.ObtenerFacturasDelCliente(cliente_id, _fechaDesde, _fechaHasta, CurrentSession);
            var lstAjustes = _srvFacturacion.ObtenerAjustesFacturacionDeCliente(cliente_id, _fechaDesde, _fechaHasta, CurrentSession);

            // Invoices and invoicing adjustments for the same client and range go into one model,
            // so the partial view can show both.
            var historialFacturas = new CuentaCorriente_Facturas
            {
                Facturas = lstFacturas, 
                Ajustes = lstAjustes
            };

            return View("_HistorialFacturas", historialFacturas);
        }


        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpPost]
        public ActionResult ObtenerDetallesDeAbonoImputado(long abono_id)
        {
            // Unlike the other partial-view actions here, this one does not clear GenerarLayout
            // before rendering.
            var articulosAbono = _srvAbonos.ObtenerArticulosDeAbono(abono_id, CurrentSession);

            return View("_DetalleAbonoImputado", articulosAbono);
        }

        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpPost]
        public JsonResult ObtenerVentasPorCliente(int cliente_id, string fechaDesde, string fechaHasta)
        {
            GenerarLayout = false;

            try
            {
                // The string bounds go through Misc.GetStartDate and GetEndtDate before the
                // search.
                var _fechaDesde = Misc.GetStartDate(fechaDesde);
                var _fechaHasta = Misc.GetEndtDate(fechaHasta);

                // Sales are sorted with the latest fechaVenta first, then materialized with ToList
                // before serialization.
                var lstVentas = _srvVentasEntregas.BuscarVentasEntregasPorCliente(_fechaDesde, _fechaHasta, cliente_id, CurrentSession).OrderByDescending(x => x.fechaVenta).ToList();

                return Json(new
                {
                    data = lstVentas,
                    error = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new
                {
                    error = 1,
                    mensaje = e.Message
                }, JsonRequestBehavior.AllowGet);
            }
                      
        }


        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpPost]
        public JsonResult ObtenerOperacionesDeClientePorVisita(long visita_id)
        {
            try
            {
                // Looks up the operations recorded for a single visit.
                var operacionesCliente = _srvMovimientos.ObtenerOperacionesConCliente_HojaDeRuta(visita_id, CurrentSession);
                
                return Json(new
                {
                    data = operacionesCliente,
                    error = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new
                {
                    error = 1,
                    mensaje = e.Message
                }, JsonRequestBehavior.AllowGet);
            }

        }

        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpPost]
        public JsonResult ObtenerOperacionesDeClientePorFechas(string fechaDesde, string fechaHasta)
        {
            try
            {
                var _fechaDesde = Misc.ConverToDateTime(fechaDesde);
                var _fechaHasta = Misc.ConverToDateTime(fechaHasta);

                // Overload of the same service method that takes a date range instead of a visit
                // id; no client id is passed, so the result covers whatever the service returns
                // for that range and session.
                var operacionesCliente = _srvMovimientos.ObtenerOperacionesConCliente_HojaDeRuta(_fechaDesde, _fechaHasta, CurrentSession);
                
                return Json(new
                {
                    data = operacionesCliente,
                    error = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new
                {
                    error = 1,
                    mensaje = e.Message
                }, JsonRequestBehavior.AllowGet);
            }

        }
        #endregion
        #region MENU CONTEXTUAL
        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [System.Web.Mvc.HttpGet]
        public JsonResult RecalcularMovimientos(int clienteId)
        {
            try
            {
                // Calls the repository directly rather than a service, and does not pass
                // CurrentSession.
                _repFacturacion.ActualizarMovimientosFacturacion(clienteId);
                         
                // error = 0 only means ActualizarMovimientosFacturacion returned without throwing.
                return Json(new
                {
                    error = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new
                {
                    error = 1,
                    mensaje = e.Message
                }, JsonRequestBehavior.AllowGet);
            }

        }
        #endregion
    }
}
