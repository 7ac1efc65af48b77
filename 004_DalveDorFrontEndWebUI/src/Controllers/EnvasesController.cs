/*
 * Provides the web front end's stock-request screen and the JSON endpoints behind it, which read
 * and settle client container loans. The constructor stores the injected services and
 * repositories. Every JSON action first sets GenerarLayout to false. It then does its work inside
 * a try block and answers with codigoError 0 and the data, or with codigoError 1 and the exception
 * message. Most reads and all writes go straight to the envases repository. Shared catalog values
 * come from the general service, and route lists from the reparto service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class EnvasesController : BaseController
    {
        /// <summary>
        /// Services and the container repository arrive through the constructor and are kept for
        /// the controller's lifetime.
        /// </summary>
        private FrontEnd.WebCore.Services.Interfaces.IService_ControlDePlaya _srvControlDePlaya;        
        private FrontEnd.WebCore.Services.Interfaces.IService_Articulos _srvArticulo;
        private FrontEnd.WebCore.Services.Interfaces.IService_Usuario _srvUsuario;
        private FrontEnd.WebCore.Services.Interfaces.IService_Reparto _srvReparto;
        private FrontEnd.WebCore.Services.Interfaces.IService_HojasDeRutas _srvHojasDeRutas;
        private FrontEnd.WebCore.Services.Interfaces.IService_Envases _srvEnvases;
        /// <summary>
        /// The repository that most actions below call directly, without going through a front-end
        /// service.
        /// </summary>
        private BackEnd.DataRepository.Interfaces.IRepository_Envases _repEnvases;


        public EnvasesController(IRepository_Usuarios repUsuarios
            , FrontEnd.WebCore.Services.Interfaces.IService_Security srvSecurity
            , FrontEnd.WebCore.Services.Interfaces.IService_Menu srvMenu
            , FrontEnd.WebCore.Services.Interfaces.IService_General srvGeneral
            , FrontEnd.WebCore.Services.Interfaces.IService_Articulos srvArticulo
            , FrontEnd.WebCore.Services.Interfaces.IService_Usuario srvUsuario
            , FrontEnd.WebCore.Services.Interfaces.IService_ControlDePlaya srvControlDePlaya
            , FrontEnd.WebCore.Services.Interfaces.IService_HojasDeRutas srvHojasDeRutas
            , FrontEnd.WebCore.Services.Interfaces.IService_Reparto srvReparto
            , FrontEnd.WebCore.Services.Interfaces.IService_Envases srvEnvases,
            IRepository_Envases repEnvases)
        {
            // _srvSecurity, _srvMenu, _srvGeneral and _repUsuarios are not declared in this class,
            // so these assignments fill members inherited from BaseController.
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvArticulo = srvArticulo;
            _srvUsuario = srvUsuario;
            _srvControlDePlaya = srvControlDePlaya;
            _srvHojasDeRutas = srvHojasDeRutas;
            _srvReparto = srvReparto;
            _srvEnvases = srvEnvases;
            _repEnvases = repEnvases;
            _repUsuarios = repUsuarios;
        }

        #region pantalla principal

        [TokenValidation("CLI_STOCK")]
        public ActionResult SolicitudesDeStock()
        {
            // Sets the navigation trail and the highlighted menu entry before the default view is
            // rendered, so the page opens under the clients option.
            CodigosOpcionNavegacion = new string[] { "HOME", "CLIENTES", "CLI_STOCK" };
            CodigoOpcionSeleccionada = "CLI_STOCK";
            return View();
        }

        [TokenValidation("CLI_STOCK")]
        [HttpGet]
        public JsonResult GetDataForSolicitudesDeStock()
        {
            // The response is JSON, so no page layout should be produced for it; every action
            // below repeats this for the same reason.
            GenerarLayout = false;
            try
            {
                //trae los estados, tipos de solicitud
                List<ValoresTablasSateliteDTO> vtsDTO = _srvGeneral.ObtenerValoresSatelites(new List<int> { TABLA_EstadosDeSolicitudesDeStock, TABLA_TiposDeSolicitudesDeStock }, CurrentToken);
                List<RepartoDTO> repartoDTO = _srvReparto.ObtenerRepartos(CurrentToken);

                // AllowGet is required because MVC's Json refuses to answer a GET request without
                // it.
                return Json(new
                {
                    codigoError = 0,
                    EstadosDeSolicitudesDeStock = vtsDTO.Where(x => x.tablaSatelites_id == TABLA_EstadosDeSolicitudesDeStock).ToList(),
                    TiposDeSolicitudesDeStock = vtsDTO.Where(x => x.tablaSatelites_id == TABLA_TiposDeSolicitudesDeStock).ToList(),
                    Repartos = repartoDTO
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Any failure from either lookup ends here, so the client receives no partial
                // lists, only codigoError 1 and the message.
                return Json(new
                {
                    codigoError = 1,
                    mensajeError = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion



        #region Movimientos y Consumos
        #region Solicitudes de Stock
        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [HttpGet]
        public JsonResult GetDataForCreacionDeSolicitud()
        {
            GenerarLayout = false;
            try
            {
                // Same single fetch and split as the main screen, but for the motives and types
                // used when a new request is created.
                List<ValoresTablasSateliteDTO> vtsDTO = _srvGeneral.ObtenerValoresSatelites(new List<int> { TABLA_MotivosDeSolicitudDeStock, TABLA_TiposDeSolicitudesDeStock }, CurrentToken);

                return Json(new
                {
                    codigoError = 0,
                    MotivosDeSolicitudDeStock = vtsDTO.Where(x => x.tablaSatelites_id == TABLA_MotivosDeSolicitudDeStock).ToList(),
                    TiposDeSolicitudesDeStock = vtsDTO.Where(x => x.tablaSatelites_id == TABLA_TiposDeSolicitudesDeStock).ToList()
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new
                {
                    codigoError = 1,
                    mensajeError = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }


        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [HttpPost]
        public JsonResult ObtenerPrestamosDevolucionesDeCliente(int cliente_id, string desde, string hasta)
        {
            GenerarLayout = false;
            try
            {
                // Both dates are converted unconditionally. Whatever ConverToDateTime throws for
                // an empty or unparsable string is caught below and returned as codigoError 1.
                DateTime fDesde = Misc.ConverToDateTime(desde);
                DateTime fHasta = Misc.ConverToDateTime(hasta);
                List<VIEW_PrestamosDevolucionesEnvases_DTO> movimientos = _srvEnvases.ObtenerPrestamosDevolucionesDeCliente(cliente_id, fDesde, fHasta, CurrentSession);

                // This action answers a POST, so Json needs no AllowGet here.
                return Json(new { movimientosPrestamosDevolucionesSaldos = movimientos, codigoError = 0, mensajeError = "" });
            }
            catch (Exception ex)
            {
                return Json(new
                {
                    codigoError = 1,
                    mensajeError = ex.Message
                });
            }
        }

        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [HttpGet]
        public JsonResult ActualizarPrestamos()
        {
            GenerarLayout = false;
            try
            {

                // Takes no client, date or session argument, so the update is whatever the
                // repository applies across all loans; the response carries only success or the
                // error message.
                _repEnvases.ActualizarPrestamos();


                return Json(new { codigoError = 0, mensajeError = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new
                {
                    codigoError = 1,
                    mensajeError = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [HttpGet]
        public JsonResult ObtenerPrestamosParaDeHojaDeRuta(long hojaDeRutaId)
        {
            GenerarLayout = false;
            try
            {
                // The pending loans of the sheet's clients, as HojasDeRuta/ObtenerAlarmas takes them
                var prestamos = _repEnvases.ObtenerPrestamosPendientesDeHojaDeRuta(hojaDeRutaId, CurrentSession);

                // The property is named prestamos after the local variable, which is the key the
                // caller reads.
                return Json(new { codigoError = 0, mensajeError = "", prestamos }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new
                {
                    codigoError = 1,
                    mensajeError = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [HttpGet]
        public JsonResult ObtenerPrestamosPendientes(int clienteId)
        {
            GenerarLayout = false;
            try
            {
                //trae da devolver y lo entregado mas lo que devolvio
                List<VIEW_PrestamosDevolucionesEnvases_DTO> movimientos = _repEnvases.ObtenerPrestamosPendienteDeDevolucion(clienteId, CurrentSession);
                //trae lo que le prestaron cuando no hay nada pendiente de devolver con ese articulo
                List<EnvaseDeCliente_DTO> prestados = _repEnvases.ObtenerEnvasesDeCliente(clienteId, CurrentSession);




                // The pending movements go out under movimientosOriginales, and the client's lent
                // containers under prestados.
                return Json(new
                {
                    codigoError = 0,
                    movimientosOriginales = movimientos,
                    prestados = prestados
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new
                {
                    codigoError = 1,
                    mensajeError = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }



        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [HttpGet]
        public JsonResult ObtenerDatosDeEnvasesParaMovimientos(int clienteId)
        {
            GenerarLayout = false;
            try
            {
                //trae da devolver y lo entregado mas lo que devolvio
                List<VIEW_PrestamosDevolucionesEnvases_DTO> movimientos = _repEnvases.ObtenerPrestamosPendienteDeDevolucion(clienteId, CurrentSession);
                //trae saldos acumulados pendientes con cantidades agrupadas
                List<VIEW_PrestamosDeEnvasesAcumulado_DTO> movimientosAcumulados = _repEnvases.ObtenerPrestamosPendienteAcumulados(clienteId, CurrentSession);
                //trae et envase y la cantidad entregada
                List<VIEW_ComodatosXCliente_DTO> controlPlaya = _repEnvases.ObtenerEnvasesDeComodatos(clienteId, CurrentSession);

                // movimientosAcumulados keeps its variable name as the key, while the
                // loan-agreement list is sent under envases.
                return Json(new
                {
                    codigoError = 0,
                    movimientosOriginales = movimientos,
                    movimientosAcumulados,
                    envases = controlPlaya
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new
                {
                    codigoError = 1,
                    mensajeError = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }



        [HttpGet]
        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        public JsonResult ObtenerSolicitudesDeStock(int? clienteId, string desde, string hasta, int? estadoId, int? repartoId, int? tipoSolicitudId, int? idVerRelevamiento)
        {
            GenerarLayout = false;
            try
            {
                // Empty or null date strings stay null instead of being converted, so either bound
                // of the range can be left open.
                DateTime? fDesde = null;
                if (!string.IsNullOrEmpty(desde))
                    fDesde = Misc.ConverToDateTime(desde);
                DateTime? fHasta = null;
                if (!string.IsNullOrEmpty(hasta))
                    fHasta = Misc.ConverToDateTime(hasta);

                // The repository takes estadoId before clienteId, which differs from this action's
                // parameter order, so keep the positions aligned if either signature changes.
                // Unlike the other reads here, it receives no CurrentSession.
                List<VIEW_SolicitudDeStock_DTO> movimientos = _repEnvases.ObtenerSolicitudesDeStock(estadoId, clienteId, fDesde, fHasta, repartoId, tipoSolicitudId, idVerRelevamiento);



                return Json(new
                {
                    codigoError = 0,
                    solicitudesStock = movimientos
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new
                {
                    codigoError = 1,
                    mensajeError = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("CLI_STOCK")]
        [HttpPost]
        public JsonResult ConfirmarSolicitudDeStock(long solicitudId, bool aprobada)
        {
            GenerarLayout = false;
            try
            {
                
                //Si se aprueba la solicitu se devolveran los envases prestados, sino se marca cancelada.
                if (aprobada)
                {
                    // Approval and cancellation are single repository calls. Whatever they change
                    // is decided there; this action only reports success or the exception message.
                    _repEnvases.AprobarSolicitud(solicitudId, CurrentSession);
                }
                else
                {
                    _repEnvases.CancelarSolicitud(solicitudId, CurrentSession);
                }
                
                return Json(new
                {
                    codigoError = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new
                {
                    codigoError = 1,
                    mensajeError = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }


        [TokenValidation("CLI_STOCK")]
        [HttpPost]
        public JsonResult ConfirmarSolicitudesDeStock(List<long> idsSolicitudes, bool aprobada)
        {
            GenerarLayout = false;
            try
            {
                // Each id is processed on its own: a failure on one request is kept, the remaining ids
                // are still approved or cancelled, and the response reports codigoError 1 with the
                // failures' messages.
                var errores = new List<string>();
                // Each id runs in its own try, so one failure does not stop the loop. If
                // idsSolicitudes is null, the foreach itself throws, and the outer catch returns
                // codigoError 1.
                foreach (long solicitudId in idsSolicitudes)
                {
                    try
                    {
                        //Si se aprueba la solicitu se devolveran los envases prestados, sino se marca cancelada.
                        if (aprobada)
                        {
                            _repEnvases.AprobarSolicitud(solicitudId, CurrentSession);
                        }
                        else
                        {
                            _repEnvases.CancelarSolicitud(solicitudId, CurrentSession);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the message is kept, not which id failed, so the caller cannot tell
                        // from the response which requests went through.
                        errores.Add(ex.Message);
                    }
                }

                // Rethrowing reuses the outer catch to build the error response. For example,
                // messages "A" and "B" become the mensajeError "A. B". Requests processed before
                // or after a failure are not undone here.
                if (errores.Any())
                    throw new Exception(string.Join(". ", errores));
                return Json(new
                {
                    codigoError = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new
                {
                    codigoError = 1,
                    mensajeError = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("CLI_STOCK")]
        [HttpPost]
        public JsonResult CrearSolicitudDeStockParaCompenzarPrestamo(int articuloId, int clienteId,int cantidad, int motivoId)
        {
            GenerarLayout = false;
            try
            {
                // The fifth argument is passed as null. Quantity and motive are forwarded as
                // received, and the repository decides what it accepts.
                _repEnvases.CrearSolicitudDeStockParaCompenzarPrestamo(articuloId, clienteId, cantidad, motivoId,null, CurrentSession);                 
                return Json(new
                {
                    codigoError = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Errors from the repository, such as an invalid article, client or quantity,
                // reach the caller only as this message with codigoError 1.
                return Json(new
                {
                    codigoError = 1,
                    mensajeError = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }



        #endregion
        #endregion
    }
}
