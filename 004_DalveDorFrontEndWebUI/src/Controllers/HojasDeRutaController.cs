/*
 * Serves the route-sheet pages and the JSON endpoints behind them. Page actions only set the
 * selected menu option and navigation path, then return a view. JSON actions hand work to the
 * route-sheet, user, general, delivery-route and temporary-transaction services, or call
 * repositories directly. Most JSON actions follow one pattern: set GenerarLayout to false, run the
 * work inside try/catch, and answer with codigo 0 plus data on success, or codigo 1 plus the
 * exception message on failure, so callers must inspect codigo. Three actions move files: one
 * sends a stored SQLite file for a device and date, one stores a raw uploaded database, and one
 * saves uploaded sales files and passes their paths to an import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository.Implementations;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.Common.Utilities;
namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class HojasDeRutaController : BaseController
    {
        /// <summary>
        /// Injected collaborators. The controller passes CurrentSession or CurrentToken into each
        /// call instead of storing it in these fields.
        /// </summary>
        private readonly IService_Cliente _srvCliente;
        private readonly IService_Usuario _srvUsuario;
        private readonly IService_Reparto _srvReparto;

        /// <summary>
        /// Several actions call these repositories directly instead of going through
        /// _srvHojasDeRuta, so any checks that service applies do not run on those paths.
        /// </summary>
        private readonly IRepository_Moviles _repMoviles;
        private readonly IRepository_Vehiculos _repVehiculos;
        private readonly IService_HojasDeRutas _srvHojasDeRuta;
        private readonly IService_TransaccionesTemporales _srvTransaccionesTemporales;
        private readonly IRepository_HojasDeRuta _repHojaDeRuta;
        private readonly IRepository_Envases _repEnvases;
        private readonly IRepository_TransaccionesTemporales _repTransaccionesTemporales;
        private readonly IRepository_Liquidaciones _repLiquidaciones;
        /// <summary>
        /// Whoever builds the controller must supply all fifteen dependencies. Four of them
        /// (repUsuarios, srvSecurity, srvMenu, srvGeneral) go into fields this class does not
        /// declare and inherits from BaseController; _srvGeneral is later used by
        /// ObtenerLiquidacionDeHojaDeRuta.
        /// </summary>
        public HojasDeRutaController(IRepository_Usuarios repUsuarios,
            IService_Security srvSecurity, IService_Menu srvMenu,
            IService_General srvGeneral,IService_Cliente srvCliente,
            IService_Usuario srvUsuario,IService_Reparto srvReparto,
            IService_HojasDeRutas srvHojasDeRuta, 
            IService_TransaccionesTemporales srvTransaccionesTemporales,
            IRepository_HojasDeRuta repHojaDeRuta, IRepository_Envases repEnvases,
            IRepository_TransaccionesTemporales repTransaccionesTemporales,
            IRepository_Moviles repMoviles, IRepository_Vehiculos repVehiculos,
            IRepository_Liquidaciones repLiquidaciones)
        {
            // These four assignments fill inherited fields, so removing them leaves the base class
            // members unset for every action.
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvCliente = srvCliente;
            _srvUsuario = srvUsuario;
            _srvReparto = srvReparto;
            _srvHojasDeRuta = srvHojasDeRuta;
            _srvTransaccionesTemporales = srvTransaccionesTemporales;
            _repHojaDeRuta = repHojaDeRuta;
            _repEnvases = repEnvases;
            _repTransaccionesTemporales = repTransaccionesTemporales;
            _repMoviles = repMoviles;
            _repVehiculos = repVehiculos;
            _repLiquidaciones = repLiquidaciones;
            _repUsuarios = repUsuarios;
        }

        /// <summary>
        /// Each page action is tagged with an option code through TokenValidation, accepts only
        /// GET, and returns its view with no model except DetallesDeClientes; the data arrives
        /// later through the JSON actions below.
        /// </summary>
        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public ActionResult Index()
        {
            // Both properties are set before View() is returned. Every page action repeats the
            // same pair of values, except OrdenarClientes, which uses a shorter navigation path.
            CodigoOpcionSeleccionada = "REPARTOS_HDR";
            CodigosOpcionNavegacion = new string[] { "HOME", "REPARTOS", "REPARTOS_HDR" };
            return View();
        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]

        public ActionResult LiquidacionHojaDeRuta()
        {
            CodigoOpcionSeleccionada = "REPARTOS_HDR";
            CodigosOpcionNavegacion = new string[] { "HOME", "REPARTOS", "REPARTOS_HDR" };

            return View();
        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public ActionResult MapaHojaDeRuta()
        {
            CodigoOpcionSeleccionada = "REPARTOS_HDR";
            CodigosOpcionNavegacion = new string[] { "HOME", "REPARTOS", "REPARTOS_HDR" };

            return View();
        }

        /// <summary>
        /// Builds the view model with the same ObtenerHojaDeRutaExportable call that
        /// ObtenerDetallesDeClientes returns as JSON, so the page and the JSON endpoint show the
        /// same data for a given hojaDeRutaId.
        /// </summary>
        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public ActionResult DetallesDeClientes(long hojaDeRutaId)
        {
            CodigoOpcionSeleccionada = "REPARTOS_HDR";
            CodigosOpcionNavegacion = new string[] { "HOME", "REPARTOS", "REPARTOS_HDR" };
            var detalleDeCliente = _srvHojasDeRuta.ObtenerHojaDeRutaExportable(hojaDeRutaId, CurrentSession);
            return View(detalleDeCliente);
        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public ActionResult MapaDeRecorridoReal()
        {
            CodigoOpcionSeleccionada = "REPARTOS_HDR";
            CodigosOpcionNavegacion = new string[] { "HOME", "REPARTOS", "REPARTOS_HDR" };

            return View();
        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public ActionResult UbicacionesDeRepartos()
        {
            CodigoOpcionSeleccionada = "REPARTOS_HDR";
            CodigosOpcionNavegacion = new string[] { "HOME", "REPARTOS", "REPARTOS_HDR" };

            return View();
        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public ActionResult MigracionDeVentas()
        {
            CodigoOpcionSeleccionada = "REPARTOS_HDR";
            CodigosOpcionNavegacion = new string[] { "HOME", "REPARTOS", "REPARTOS_HDR" };

            return View();
        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public ActionResult OrdenarClientes()
        {
            CodigoOpcionSeleccionada = "REPARTOS_HDR";
            // The navigation path here ends at REPARTO_HOJA_RUTA, while the action is still tagged
            // with REPARTOS_HDR like the other pages.
            CodigosOpcionNavegacion = new string[] { "HOME", "REPARTO_HOJA_RUTA" };

            return View();
        }

        /// <summary>
        /// Generates route sheets for every delivery route on one date through a GET request.
        /// GenerarHojaDeRuta below does the same for a single repartoId through POST.
        /// </summary>
        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public JsonResult GenerarHojasDeRutas(string fechaGeneracion)
        {
            GenerarLayout = false;
            try
            {
                // The date is parsed inside the try block, so an unparsable fechaGeneracion comes
                // back as codigo 1 with the parser's message instead of an unhandled error.
                DateTime date = Misc.ConverToDateTime(fechaGeneracion);
                _srvHojasDeRuta.GenerarHojasDeRuta(date, CurrentSession);
                return Json(new { codigo = 0, mensaje = "Resultado existoso" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {

                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }
            
        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpPost]
        public JsonResult GenerarHojaDeRuta(string fechaGeneracion,int repartoId)
        {
            GenerarLayout = false;
            try
            {
                DateTime date = Misc.ConverToDateTime(fechaGeneracion);
                // Same flow as GenerarHojasDeRutas, limited to one delivery route. The literal
                // true is passed through to the service unchanged.
                _srvHojasDeRuta.GenerarHojaDeRuta(date, repartoId,true ,CurrentSession);
                return Json(new { codigo = 0, mensaje = "Resultado existoso" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {

                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }

        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public JsonResult ObtenerHojaDeRutaYClientes(string fecha, int? reparto)
        {
            GenerarLayout = false;
            try
            {
                DateTime date = Misc.ConverToDateTime(fecha);
                // A null reparto is passed straight to the service. On success the response is the
                // service result itself, not wrapped in codigo, so the caller has to tell success
                // from the codigo 1 error object by its shape.
                var hojasDeRutas = _srvHojasDeRuta.BuscarHojasDeRutas(date, reparto, CurrentSession);
                return Json(hojasDeRutas, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }

        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public JsonResult ObtenerClientesDeHojaDeRuta(long hojaDeRutaId)
        {
            GenerarLayout = false;
            try
            {
                // Shares the service call with ObtenerHojaDetalleDeRuta, but sends back only the
                // Clientes collection instead of the whole detail object.
                var hojasDeRutasPorCliente = _srvHojasDeRuta.ObtenerDetallesHojaDeRuta(hojaDeRutaId, CurrentSession);
                return Json(new { codigo = 0, clientes = hojasDeRutasPorCliente.Clientes }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }

        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public JsonResult ObtenerHojaDetalleDeRuta(long hojaDeRutaId)
        {
            GenerarLayout = false;
            try
            {
                var hojasDeRutasPorCliente = _srvHojasDeRuta.ObtenerDetallesHojaDeRuta(hojaDeRutaId, CurrentSession);
                return Json(new { codigo = 0, hojaDeRuta = hojasDeRutasPorCliente }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }

        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public JsonResult ObtenerHojaDeRutaYClientesPorId(long hojaDeRuta_id)
        {
            GenerarLayout = false;
            try
            {
                // Two steps: load the sheet by id, then repeat the date-and-route search with that
                // sheet's own fechaRuta and reparto_id. The response therefore matches what
                // ObtenerHojaDeRutaYClientes returns for those values. If the lookup yields null,
                // reading fechaRuta throws and the catch returns codigo 1.
                var hojaHojasDeRuta = _srvHojasDeRuta.ObtenerHojaDeRuta(hojaDeRuta_id, CurrentSession);
                var hojasDeRutas = _srvHojasDeRuta.BuscarHojasDeRutas(hojaHojasDeRuta.fechaRuta, hojaHojasDeRuta.reparto_id, CurrentSession);
                return Json(hojasDeRutas, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }

        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public JsonResult ObtenerHojaDeRutaDetalle(long hojaDeRuta_id)
        {
            GenerarLayout = false;
            try
            {
                var hojaDeRuta= _srvHojasDeRuta.ObtenerHojaDeRuta(hojaDeRuta_id, CurrentSession);
                return Json(new { codigo = 0, hojaDeRuta }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }

        }


        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public JsonResult ObtenerClienteDeHojaDeRuta(long hojaDeRuta_id, int posicion)
        {
            GenerarLayout = false;
            try
            {
                var hojaHojasDeRuta = _srvHojasDeRuta.ObtenerHojaDeRuta(hojaDeRuta_id, CurrentSession);
                // Accepts posicion only below Clientes.Count. For example, with 3 clients, Count -
                // 1 is 2, so positions 0 to 2 pass and 3 fails because 2 < 3. A missing sheet or a
                // null client list produces the same message.
                if (hojaHojasDeRuta == null || hojaHojasDeRuta.Clientes == null || hojaHojasDeRuta.Clientes.Count - 1 < posicion)
                    throw new Exception("La hoja de ruta o posición ingresadas no existen");

                var cliente = hojaHojasDeRuta.Clientes[posicion];
                // CantidadMaxima carries the client count, and posicion is echoed back, so the
                // caller can step through clients one at a time and know when to stop.
                return Json(new { codigo = 0, cliente, CantidadMaxima = hojaHojasDeRuta.Clientes.Count, posicion, mensaje = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }

        }
        /// <summary>
        /// Records one declared amount for a delivery person and sheet with the session.
        /// RegistrarDeclaracionBilletes calls an overload that takes a list of declarations and no
        /// session.
        /// </summary>
        [TokenValidation("REPARTOS_HDR")]
        [HttpPost]
        public JsonResult RegistrarMontoDeclarado(decimal montoDeclarado,int repartidor_id, long hojaDeRuta_id)
        {
            GenerarLayout = false;
            try
            {
                _srvHojasDeRuta.RegistrarDineroDeclarado(montoDeclarado,repartidor_id,hojaDeRuta_id,CurrentSession);
                return Json(new { codigo = 0, retorno = true }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }

        }
        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public JsonResult ObtenerLiquidacionDeHojaDeRuta(long hojaDeRuta_id)
        {
            GenerarLayout = false;
            try
            {
                var liquidacion = _srvHojasDeRuta.ObtenerLiquidacionDeHojaDeRuta(hojaDeRuta_id, CurrentSession);
                // The liquidation, the users with role ROL_Repartidor (queried with CurrentToken,
                // not CurrentSession) and the list of banknotes come back in one response. If any
                // of the three calls throws, none of them are returned.
                var repartidores = _srvUsuario.ObtenerUsuariosPorRol(ROL_Repartidor, CurrentToken);
                var lstBilletes = _srvGeneral.ObtenerBilletes();

                return Json(new { codigo = 0, liquidacion, repartidores, lstBilletes }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }


        }
        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public JsonResult ObtenerGestionDeEnvases(long hojaDeRuta_id)
        {
            GenerarLayout = false;
            try
            {
                // Reads from the liquidations repository with only the id; no session is passed on
                // this path.
                var gestionDeEnvases = _repLiquidaciones.ObtenerGestionDeEnvases(hojaDeRuta_id);
                return Json(new { codigo = 0, gestionDeEnvases}, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }


        }

        /// <summary>
        /// This read-only lookup is bound to POST, so GET requests to it are not matched.
        /// </summary>
        [TokenValidation("REPARTOS_HDR")]
        [HttpPost]
        public JsonResult ObtenerOperacionesConCliente(int cliente_id,long hojaDeRuta_id)
        {
            GenerarLayout = false;
            try
            {
                var operacionesDeCliente = _srvHojasDeRuta.ObtenerOperacionesConCliente_HojaDeRuta(cliente_id, hojaDeRuta_id, CurrentSession);
                return Json(new { codigo = 0, operaciones= operacionesDeCliente }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }


        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpPost]
        public JsonResult ObtenerOperacionesTempConCliente(int cliente_id, long hojaDeRuta_id)
        {
            GenerarLayout = false;
            try
            {
                // Same shape as ObtenerOperacionesConCliente, but asks the service for the
                // temporary operations of that client on the sheet.
                var operacionesDeCliente = _srvHojasDeRuta.ObtenerOperacionesTemporalesConCliente_HojaDeRuta(cliente_id, hojaDeRuta_id, CurrentSession);
                return Json(new { codigo = 0, operaciones= operacionesDeCliente }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }


        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpPost]
        public JsonResult AgregarClienteAHojaDeRuta(int cliente_id, long hojaDeRuta_id)
        {
            GenerarLayout = false;
            try
            {
                // The literal arguments (false, true, null, null, "") are passed unchanged. On
                // success the client and sheet ids are echoed back, so the caller can update the
                // matching row.
                _srvHojasDeRuta.AgregarClienteAHojaDeRuta(cliente_id, hojaDeRuta_id, false, true, null, null, "", CurrentSession);
                return Json(new { codigo = 0, clienteId = cliente_id, hojaDeRutaId = hojaDeRuta_id }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }


        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpPost]
        public JsonResult EliminarClienteDeHojaDeRuta(int cliente_id, long hojaDeRuta_id)
        {
            GenerarLayout = false;
            try
            {
                // Mirrors AgregarClienteAHojaDeRuta and echoes the same two ids on success.
                _srvHojasDeRuta.EliminarClienteDeHojaDeRuta(cliente_id, hojaDeRuta_id, CurrentSession);
                return Json(new { codigo = 0, clienteId = cliente_id, hojaDeRutaId = hojaDeRuta_id }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }


        }


        [TokenValidation("REPARTOS_HDR")]
        [HttpPost]
        public JsonResult ConfirmarCierreDeHojaDeRuta(long hojaDeRuta_id)
        {
            GenerarLayout = false;
            try
            {
                // Runs only the closing confirmation. CambiarDeEstadoHojaDeRuta also calls this
                // method for the Finalizada state, and then writes the state change afterwards.
                _srvHojasDeRuta.ConfirmarCierreHojaDeRuta(hojaDeRuta_id, CurrentSession);
                return Json(new { codigo = 0, hojaDeRutaId = hojaDeRuta_id}, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }


        }

        /// <summary>
        /// Applies one target state to many sheets and returns one result entry per id, in input
        /// order, instead of a single codigo.
        /// </summary>
        [TokenValidation("REPARTOS_HDR")]
        [HttpPost]
        public JsonResult CambiarDeEstadoHojaDeRuta(List<long> hojasDeRutas_ids, int nuevoEstado)
        {
            GenerarLayout = false;
            try
            {
                var resultado = new List<object>();
                // A null hojasDeRutas_ids makes this loop throw, and the outer catch then answers
                // with a single codigo 1 object instead of a list.
                foreach (var hojaDeRutaId in hojasDeRutas_ids)
                {
                    // Each id has its own try/catch, so a failure on one sheet is recorded and the
                    // loop moves on to the remaining ids.
                    try
                    {
                        // Cargada, Descargada and Finalizada first run their specific service
                        // step. Any other value of nuevoEstado matches no branch and goes straight
                        // to the generic state change below.
                        switch (nuevoEstado)
                        {
                            case (int)EnumEstadosHojasDeRutas.Cargada:
                                _srvHojasDeRuta.CargarHojaDeRutaMobile(hojaDeRutaId, CurrentSession);
                                break;
                            case (int)EnumEstadosHojasDeRutas.Descargada:
                                _srvHojasDeRuta.DescargarHojaDeRutaMobile(hojaDeRutaId, CurrentSession);
                                break;
                            case (int)EnumEstadosHojasDeRutas.Finalizada:
                                _srvHojasDeRuta.ConfirmarCierreHojaDeRuta(hojaDeRutaId, CurrentSession);
                                break;
                            case (int)EnumEstadosHojasDeRutas.Liquidada:
                                var url = string.Format("{0}://{1}/",Request.Url.Scheme,Request.Url.Authority);                                
                                break;
                        }
                        // The generic state change runs only after the specific step succeeds. If
                        // that step throws, control jumps to the catch and the state is not
                        // written. For Liquidada no state is written by this action.
                        if (nuevoEstado != (int)EnumEstadosHojasDeRutas.Liquidada)
                        {
                            _srvHojasDeRuta.CambiarDeEstadoHojaDeRuta(hojaDeRutaId, nuevoEstado,CurrentSession);
                        }

                        // On success the id is placed in mensaje; on failure it goes in
                        // hojaMensaje and mensaje holds the error. Callers must read different
                        // fields depending on codigo.
                        resultado.Add(new { codigo = 0, mensaje = hojaDeRutaId });
                    }
                    catch (Exception err)
                    {
                        resultado.Add(new { codigo = 1, mensaje = err.Message, hojaMensaje = hojaDeRutaId });
                    }
                }
                return Json(resultado, JsonRequestBehavior.AllowGet);

            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }


        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpPost]
        public JsonResult CargarHojaDeRutaMobile(long hojaDeRuta_id)
        {
            GenerarLayout = false;
            // The id is captured before the call, so the error text names the sheet. For example,
            // id 42 gives "hojaDeRuta_id:42. Exception:" followed by the exception message.
            string mensajeDeError = "hojaDeRuta_id:" + hojaDeRuta_id;
            try
            {
                _srvHojasDeRuta.CargarHojaDeRutaMobile(hojaDeRuta_id, CurrentSession);

                return Json(new { codigo = 0, hojaDeRutaId = hojaDeRuta_id }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = mensajeDeError + ". Exception:" + err.Message }, JsonRequestBehavior.AllowGet);
            }


        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpPost]
        public JsonResult DescargarHojaDeRutaMobile(long hojaDeRuta_id)
        {
            // Unlike CargarHojaDeRutaMobile, the error message here does not include the sheet id.
            GenerarLayout = false;
            try
            {
                _srvHojasDeRuta.DescargarHojaDeRutaMobile(hojaDeRuta_id, CurrentSession);


                return Json(new { codigo = 0, hojaDeRutaId = hojaDeRuta_id }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }


        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public JsonResult ObtenerOperacionesEnHojaDeRuta(int? reparto, string fecha)
        {
            GenerarLayout = false;
            try
            {
                DateTime date = Misc.ConverToDateTime(fecha);
                // The parsed date is sent to the service, but the response echoes the raw reparto
                // and fecha values exactly as received, so the caller can match the answer to its
                // own request.
                var operaciones = _srvTransaccionesTemporales.ObtenerOpercionesEnHojaDeRuta(reparto, date, CurrentSession);
                return Json(new { codigo = 0, operaciones, reparto, fecha }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpPost]
        public JsonResult RegistrarDeclaracionBilletes(List<DeclaracionesEfectivo_DTO> billetes, long hojaDeRuta_id)
        {
            GenerarLayout = false;
            try
            {
                // This overload is given no CurrentSession, unlike the single-amount version in
                // RegistrarMontoDeclarado.
                _srvHojasDeRuta.RegistrarDineroDeclarado(billetes, hojaDeRuta_id);
                return Json(new { codigo = 0, retorno = true }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        [TokenValidation("REPARTOS_HDR")]
        [HttpPost]
        public JsonResult AsignarMovil(long hojasDeRutasId, int movilAsignadoId)
        {
            GenerarLayout = false;
            try
            {
                // Goes straight to the repository with the session. AsignarMovilYVehiculo below
                // also sets the vehicle and delivery person, and is tagged with the
                // ASIGNAR_REP_HDR code instead.
                _repHojaDeRuta.AsignarMovil(hojasDeRutasId, movilAsignadoId, CurrentSession);
                return Json(new { codigo = 0, retorno = true }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }


        }

        [TokenValidation("ASIGNAR_REP_HDR")]
        [HttpPost]
        public JsonResult AsignarMovilYVehiculo(long hojasDeRutasId, int movilAsignadoId, int vehiculoId, int repartidorId)
        {
            GenerarLayout = false;
            try
            {
                _repHojaDeRuta.AsignarMovilYVehiculo(hojasDeRutasId, movilAsignadoId, vehiculoId, repartidorId, CurrentSession);
                return Json(new { codigo = 0, retorno = true }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }


        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public JsonResult ObtenerDetallesDeClientes(long hojaDeRutaId)
        {
            GenerarLayout = false;
            try
            {
                // Returns the same exportable model that DetallesDeClientes renders, wrapped in
                // codigo 0 under hojaDeRuta.
                var detalleDeCliente = _srvHojasDeRuta.ObtenerHojaDeRutaExportable(hojaDeRutaId, CurrentSession);
                return Json(new { codigo = 0, hojaDeRuta= detalleDeCliente }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }


        }

        [TokenValidation("REPARTOS_HDR")]
        [HttpGet]
        public JsonResult ObtenerUbicacionesDeRepartoActual()
        {
            GenerarLayout = false;
            try
            {
                // The time part is dropped, so the repository is asked for the current day's
                // locations whatever the hour of the request.
                var fechaActual = Misc.DateNow().Date;
                var hojasDeRutas = _repHojaDeRuta.ObtenerUbicacionesDeRepartos(fechaActual, CurrentSession);
                return Json(new { codigo = 0, lstUbicaciones= hojasDeRutas }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }


        }

        /// <summary>
        /// This action and the three after it are tagged with REPARTO_HOJA_RUTA instead of
        /// REPARTOS_HDR.
        /// </summary>
        [TokenValidation("REPARTO_HOJA_RUTA")]
        [HttpGet]
        public JsonResult ObtenerAlarmas(long hojaDeRutaId)
        {
            GenerarLayout = false;
            try
            {
                var alarmas = _repEnvases.ObtenerPrestamosPendientesDeHojaDeRuta(hojaDeRutaId, CurrentSession);
                return Json(new { codigo = 0, alarmas }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }


        }

        [TokenValidation("REPARTO_HOJA_RUTA")]
        [HttpGet]
        public JsonResult ObtenerAlarmasDeCliente(long hojaDeRutaId, int clienteId)
        {
            GenerarLayout = false;
            try
            {
                // Unlike ObtenerAlarmas, this repository call receives no session.
                var prestamosDeCliente = _repHojaDeRuta.ObtenerAlarmasDelCliente(hojaDeRutaId, clienteId);
                return Json(new { codigo = 0, prestamosPendientesDeCliente = prestamosDeCliente }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("REPARTO_HOJA_RUTA")]
        [HttpPost]
        public JsonResult OrdenarClientesDeHojaDeRuta(List<OrdenDeClienteDeHojaDeRutaDto> clientes)
        {
            GenerarLayout = false;
            try
            {
                // The whole ordering list is handed to the repository in one call, and codigo 0
                // carries no data, so the caller must reload to see the stored order.
                _repHojaDeRuta.OrdenarClientes(clientes, CurrentSession);
                return Json(new { codigo = 0 }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }
            
        }

        [TokenValidation("REPARTO_HOJA_RUTA")]
        [HttpGet]
        public JsonResult ObtenerLiquidacionDeServicioTecnico(long hojaDeRutaId)
        {
            GenerarLayout = false;
            try
            {
                var liquidacionDeServiciosTecnicos = _repLiquidaciones.ObtenerLiquidacionDeServicioTecnico(hojaDeRutaId, CurrentSession);
                return Json(new { liquidacionDeServicioTecnico = liquidacionDeServiciosTecnicos,codigo = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("ASIGNAR_REP_HDR")]
        [HttpGet]
        public JsonResult GetDataForAsignarHojaDeRuta()
        {
            GenerarLayout = false;
            try
            {
                // Collects the three lists needed to assign a device, vehicle and delivery person
                // in one response. The failure of any one of them returns codigo 1 with no lists.
                var lstMoviles = _repMoviles.ObtenerMoviles(CurrentSession);
                var lstVehiculos = _repVehiculos.ObtenerVehiculosActivos();
                var lstRepartidores = _srvUsuario.ObtenerUsuariosPorRol(ROL_Repartidor, CurrentToken);
                return Json(new { codigo = 0, lstMoviles, lstVehiculos, lstRepartidores }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("ASIGNAR_REP_HDR")]
        [HttpGet]
        public JsonResult CapturarLiquidaciones(string desde, string hasta)
        {
            GenerarLayout = false;
            try
            {
                // Both bounds are parsed before the repository call, so a bad desde or hasta fails
                // before any liquidation is captured.
                DateTime dateDesde = Misc.ConverToDateTime(desde);
                DateTime dateHasta = Misc.ConverToDateTime(hasta);
                _repLiquidaciones.CapturarLiquidaciones(dateDesde, dateHasta);
                return Json(new { codigo = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Returns a stored SQLite file for one device and date. There is no TokenValidation tag or
        /// try/catch, so errors surface as unhandled exceptions. fecha is read by position as
        /// yyyyMMdd: characters 0 to 3 are the year, 4 and 5 the month, 6 and 7 the day. A string
        /// shorter than 8 characters makes Substring throw, and non-digits make Convert.ToInt16
        /// throw.
        /// </summary>
        public FileResult DescargarBaseDeDatos(string fecha, string codigoIdentificacionMovil)
        {
            GenerarLayout = false;
            //20180125
            short year = Convert.ToInt16(fecha.Substring(0,4));
            short month = Convert.ToInt16(fecha.Substring(4,2));
            short day = Convert.ToInt16(fecha.Substring(6, 2));
            // An out-of-range month or day, such as month 13, makes the DateTime constructor throw
            // here.
            DateTime fechaDeHojaDeRuta = new DateTime(year,month,day);

            // The sheet is found by the device identification code plus the date. Its reparto_id
            // then selects the delivery route whose code names the file.
            var hojaDeRuta = _repHojaDeRuta.ObtenerHojaDeRuta(codigoIdentificacionMovil,fechaDeHojaDeRuta);
            var reparto = _srvReparto.ObtenerReparto(hojaDeRuta.reparto_id);

            //20180125_CERVEZAS.sqlite
            string nombreArchivo =  String.Format("{0}_{1}.sqlite", hojaDeRuta.fechaRuta.ToString("yyyyMMdd"), reparto.codigoReparto);

            //Permite exportar una copia del original
            byte[] fileBytes = System.IO.File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Archivos", "BasesDeDatos", "HojasDeRutas", "Carga",
                nombreArchivo));

            // Whatever stored file is read, the client always receives it under this fixed name.
            string fileName = "db_dalvedor.sqlite";
            return File(fileBytes, System.Net.Mime.MediaTypeNames.Application.Octet, fileName);
        }

        /// <summary>
        /// Receives a database as the raw request body, not as a multipart form. There is no
        /// TokenValidation tag, and ValidateInput(false) turns off ASP.NET request validation for
        /// this action.
        /// </summary>
        [HttpPost]
        [ValidateInput(false)]
        public JsonResult SubirBaseDeDatos(long hojaDeRutaId)
        {
            // Placeholders are filled as year-month-day_route code. For example, route code R1
            // gives db_dalvedor.sqlite_YYYY-MM-DD_R1 built from the sheet's fechaRuta.
            string fileName = @"db_dalvedor.sqlite_{0}-{1}-{2}_{3}";
            try
            {
                // The whole body length is cast to int and read into one buffer, so the full
                // upload sits in memory before it is written.
                int length = (int)Request.InputStream.Length;
                byte[] bytes = new byte[length];
                Request.InputStream.Read(bytes, 0, length);
                // The sheet lookup is made with a null session, unlike the other service calls in
                // this controller.
                var hojaDeRuta = _srvHojasDeRuta.ObtenerHojaDeRuta(hojaDeRutaId, null);
                var reparto = _srvReparto.ObtenerReparto(hojaDeRuta.reparto_id);
                fileName = string.Format(fileName, hojaDeRuta.fechaRuta.ToString("yyyy"), hojaDeRuta.fechaRuta.ToString("MM"), hojaDeRuta.fechaRuta.ToString("dd"), reparto.codigoReparto);
                // WriteAllBytes replaces any existing file with the same name, so a second upload
                // for the same route and date overwrites the first.
                System.IO.File.WriteAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Archivos", "BasesDeDatos", "HojasDeRutas", "Descargas",
                    fileName), bytes);
                return Json(new { codigo = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }

        }

        /// <summary>
        /// Saves every non-empty uploaded file to ~/Archivos/Temp, then passes all the saved paths
        /// together to the sales import. The import's returned text is sent back as resultado.
        /// </summary>
        [HttpPost]
        [TokenValidation("REPARTOS_HDR")]
        public ActionResult MigrarVentasTemporales()
        {
            try
            {
                var fileNames = new List<string>();
                string mensaje = "";
                // Enumerating Request.Files yields the form keys, which are then used to fetch
                // each posted file.
                foreach (string file in this.Request.Files)
                {
                    var tFile = Request.Files[file];
                    // Missing or zero-length uploads are skipped. If every upload is skipped, the
                    // import still runs with an empty path list.
                    if (tFile != null && tFile.ContentLength > 0)
                    {
                        var tInputStream = tFile.InputStream;
                        // A new Guid prefix keeps two uploads with the same name from overwriting
                        // each other. Path.GetFileName keeps only the file name from whatever the
                        // client sent.
                        var newFileName = Guid.NewGuid() + "_" + Path.GetFileName(tFile.FileName);
                        var path = Path.Combine(Server.MapPath("~/Archivos/Temp"), newFileName);

                        using (var fileStream = System.IO.File.Create(path))
                        {
                            tInputStream.CopyTo(fileStream);
                            fileNames.Add(path);
                        }
                    }

                }
                // The import receives the route-sheet repository along with the paths. Any
                // exception from saving or importing becomes codigo 1, even if some files were
                // already written.
                mensaje = _repTransaccionesTemporales.ImportarVentasDesdeExcel(fileNames, _repHojaDeRuta);
                return Json(new { codigo = 0, resultado = mensaje }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Has no HttpGet or HttpPost attribute, so any verb reaches it. The bounds come from
        /// Misc.GetStartDate and Misc.GetEndtDate instead of the ConverToDateTime parser used by
        /// the other actions.
        /// </summary>
        [TokenValidation("REPARTOS_HDR")]
        public JsonResult CerrarHojasDeRutas(string desde, string hasta)
        {
            GenerarLayout = false;
            try
            {
                DateTime dateDesde = Misc.GetStartDate(desde);
                DateTime dateHasta = Misc.GetEndtDate(hasta);
                _repHojaDeRuta.CerrarHojasDeRutas(dateDesde,dateHasta,CurrentSession);
                return Json(new { codigo = 0}, JsonRequestBehavior.AllowGet);
            }
            catch (Exception err)
            {
                return Json(new { codigo = 1, mensaje = err.Message }, JsonRequestBehavior.AllowGet);
            }
        }

    }
}
