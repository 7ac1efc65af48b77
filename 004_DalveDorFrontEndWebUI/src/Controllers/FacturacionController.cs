/*
 * Exposes the billing area of the web UI as MVC actions: a few page views and many JSON endpoints.
 * Each endpoint parses its string arguments, makes one or a few calls to injected billing services
 * or repositories with the current session, and wraps the outcome in a JSON object. Most JSON
 * actions catch any exception and answer an error payload instead of failing the request. The
 * payload shape varies from action to action (a string or numeric "error", an "errorCode" with
 * "description", or a bare false), so clients must follow each action's own shape. The static
 * PDF-run flag is the only state shared between requests; the long billing run is started on a
 * background task whose progress is read through a separate action.
 */
using Microsoft.Reporting.WebForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Implementations;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.Afip;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Utilities;
using DalveDor.FrontEnd.WebCore.Services.Implementations;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// Every dependency comes in through the constructor. Some of the members assigned there
    /// (_srvSecurity, _srvMenu, _srvGeneral, _repUsuarios) are not declared in this class, so they
    /// come from BaseController.
    /// </summary>
    public class FacturacionController : BaseController
    {
        private IServiceTransacciones _srvTransacciones;
        private IService_Cliente _srvCliente;
        private IService_Articulos _srvArticulos;
        private IService_Facturas _srvFacturas;
        private IService_Reparto _srvReparto;
        private DalveDor.Common.Utilities.Providers.IProgressProvider _proProgressProvider;
        private IRepository_Facturas _repFacturas;
        private IRepository_Transacciones _repTransacciones;
        private IRepository_ComprobantesFiscales _repComprobantesFiscales;
        private IRepository_AgenciasDeCobros _repAgenciasDeCobros;
        private IRepository_ProcesoDeFacturacion _repProcesoFacturacion;
        private IRepository_NotasDeCredito _repNotasDeCredito;
        /// <summary>
        /// Static, so one flag is shared by every request and every controller instance in the
        /// application domain. GenerarFacturasPdfPendientes sets it while a run is in progress and
        /// clears it on both success and failure.
        /// </summary>
        private static bool procesoGenerarPDFsEjecundo;

        /// <summary>
        /// Only stores the injected references; no service or repository is called here, so a
        /// backend error cannot surface during construction.
        /// </summary>
        public FacturacionController(IRepository_Usuarios repUsuarios,
                                        IService_Security srvSecurity,
                                        IService_Menu srvMenu,
                                        IService_General srvGeneral,
                                        IService_Cliente srvCliente,
                                        IServiceTransacciones srvTransacciones,
                                        IService_Facturas srvFacturas,
                                        DalveDor.Common.Utilities.Providers.IProgressProvider proProgressProvider,
                                        IService_Articulos srvArticulos,
                                        IService_Reparto srvReparto,
                                        IRepository_Facturas repFacturas,
                                        IRepository_Transacciones repTransacciones,
                                        IRepository_ComprobantesFiscales repComprobantesFiscales,
                                        IRepository_AgenciasDeCobros repAgenciasDeCobros,
                                        IRepository_ProcesoDeFacturacion repProcesoFacturacion,
                                        IRepository_NotasDeCredito repNotasDeCredito)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvTransacciones = srvTransacciones;
            _srvCliente = srvCliente;
            _srvFacturas = srvFacturas;
            _proProgressProvider = proProgressProvider;
            _srvArticulos = srvArticulos;
            _srvReparto = srvReparto;
            _repFacturas = repFacturas;
            _repTransacciones = repTransacciones;
            _repComprobantesFiscales = repComprobantesFiscales;
            _repAgenciasDeCobros = repAgenciasDeCobros;
            _repUsuarios = repUsuarios;
            _repProcesoFacturacion = repProcesoFacturacion;
            _repNotasDeCredito = repNotasDeCredito;
        }

        #region views
        [HttpGet]
        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_PROCESOS)]
        public ActionResult Procesos()
        {
            // Both navigation properties are set before View() so they are in place when the page
            // renders; the path runs HOME, then FACTURACION, then the processes section.
            CodigoOpcionSeleccionada = "FACTURACION";
            CodigosOpcionNavegacion = new[] {"HOME", "FACTURACION", Common.Utilities.Constants.Secciones.FACTURACION_PROCESOS};

            return View();
        }

        [HttpPost]
        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_NDC)]
        public ActionResult BuscarNotasDeCreditoCliente(int cliente_id, string fechaDesde, string fechaHasta)
        {
            // Renders a partial result view, not a full page. There is no try/catch here, so a
            // malformed date or a service error fails the request instead of producing an error
            // payload as the JSON actions below do.
            GenerarLayout = false;

            var _fechaDesde = fechaDesde.ConverToDateTime();
            var _fechaHasta = fechaHasta.ConverToDateTime();

            var notasDeCredito = _srvFacturas.ObtenerNotasDeCreditoDeCliente(cliente_id, _fechaDesde, _fechaHasta, CurrentSession);

            return View("_BuscarNotasDeCreditoClienteResult", notasDeCredito);
        }

        [HttpGet]
        [TokenValidation(Common.Utilities.Constants.Secciones.CLIENTES_FAC_AJU)]
        public ActionResult NuevoAjusteFacturacion()
        {
            CodigoOpcionSeleccionada = "FACTURACION";
            // The navigation path goes through the client search and client billing sections,
            // while the token check names the billing-adjustment section.
            CodigosOpcionNavegacion = new[] { "HOME", "CLIENTES_BUSCAR", Common.Utilities.Constants.Secciones.CLIENTES_FACTURACION };

            return View();
        }

        // Configurar la facturacion
        [HttpGet]
        [TokenValidation(Common.Utilities.Constants.Secciones.CLIENTES_FACTURACION)]
        public ActionResult ConfiruguracionFacturaElectronica(int centroDeFacturacionId)
        {
            CodigoOpcionSeleccionada = "HOME";
            CodigosOpcionNavegacion = new[] { "HOME" };

            // The electronic-invoice configuration of the given billing centre, read with the
            // current session, becomes the view model as returned.
            var configuracion = _srvFacturas.ObtenerConfiguracionFacturaElectronica(CurrentSession, centroDeFacturacionId);

            return View(configuracion);
        }

        #region verFamilia
        [HttpGet]
        [TokenValidation(Common.Utilities.Constants.Secciones.CLIENTES_FACTURACION)]
        public ActionResult IniciarClientesFamilia(int? clienteId)
        {
            CodigoOpcionSeleccionada = "HOME";
            CodigosOpcionNavegacion = new[] { "HOME" };
            // clienteId may be null and is passed to the repository unchanged; whatever the
            // repository returns is the view model.
            var familia = _repFacturas.IniciarClientesFamilia(clienteId, CurrentSession);

            return View(familia);
        }
        #endregion

        [HttpGet]
        [TokenValidation(Common.Utilities.Constants.Secciones.FAC_IMPORTAR_COB)]
        public ActionResult ImportarCobros()
        {
            // The selected option here is the import section code itself, and the path climbs
            // HOME, then FACTURACION, then the import section.
            CodigoOpcionSeleccionada = "FAC_IMPORTAR_COB";
            CodigosOpcionNavegacion = new[] { "HOME", Common.Utilities.Constants.Secciones.FACTURACION, Common.Utilities.Constants.Secciones.FAC_IMPORTAR_COB };

            return View();
        }
        #endregion

        #region getData

        [TokenValidation(Common.Utilities.Constants.Secciones.CLIENTES_FAC_AJU)]
        [HttpGet]
        public JsonResult GetDataForCrearNuevoAjuste(long facturaId)
        {
            // Gathers everything the new-adjustment form needs in one response: the invoice with
            // its details, its client, the article list and two satellite tables.
            GenerarLayout = false;

            try
            {
                var factura = _srvFacturas.ObtenerFacturaDetalles(facturaId, CurrentSession);
                // The client is looked up from the invoice's cliente_id. If the invoice lookup
                // returns null, reading that field throws, and the catch answers error 1.
                var cliente = _srvCliente.BuscarCliente(factura.cliente_id);
                var articulos = _srvArticulos.BuscarArticulos(null, null, null, null, null);
                // One call fetches both satellite tables, and the result is split below by
                // tablaSatelites_id into adjustment types and adjustment reasons.
                var satelites = _srvGeneral.ObtenerValoresSatelites(new List<int>()
                {
                    TABLA_TiposAjustes,
                    TABLA_MotivosAjustes
                }, CurrentToken);

                // facturaA is true only when the client's condicionIva_ids equals
                // CondicionesIva.ResponsableInscripto; any other VAT condition gives false.
                return Json(new
                {
                    error = 0,
                    cliente = cliente,
                    factura = factura,
                    articulos = articulos,
                    tiposAjustes = satelites.Where(x => x.tablaSatelites_id == TABLA_TiposAjustes),
                    motivosAjustes = satelites.Where(x => x.tablaSatelites_id == TABLA_MotivosAjustes),
                    facturaA = cliente.condicionIva_ids == (int)CondicionesIva.ResponsableInscripto
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Error codes in these two data actions are numbers (0 and 1), while the process
                // actions further down send them as the strings "0" and "1".
                return Json(new { error = 1, descripcion = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpGet]
        public JsonResult GetDataForProcesos()
        {
            GenerarLayout = false;

            try
            {
                // All route details are returned unfiltered, next to the day values; any failure
                // in either call answers error 1 with the exception message.
                var allReparto = _srvReparto.ObtenerRepartosDetalles(CurrentSession);
                // The days table supplies the day options for the daily billing run filters.
                var satelites = _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_Dias }, CurrentToken);
                return Json(new
                {
                    error = 0,
                    allReparto = allReparto,
                    dias = satelites.Where(x => x.tablaSatelites_id == TABLA_Dias),
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { error = 1, descripcion = ex.Message }, JsonRequestBehavior.AllowGet);
            }

        }

        #endregion

        #region post

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpGet]
        public JsonResult GenerarProcesosFacturacionHoy()
        {
            GenerarLayout = false;

            try
            {
                // The success text is fixed, so the response carries no count or ids of the
                // processes that were generated.
                _srvTransacciones.GenerarProcesosDeFacturacion_HOY(CurrentSession);

                var result = new { error = "0", descripcion = "Los procesos se han generado correctamente" };

                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { error = "1", descripcion = ex.Message };

                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpGet]
        public JsonResult ImputarAbonosDeClienteHoy()
        {
            GenerarLayout = false;

            try
            {
                // Unlike ImputarAbonosDeCliente below, this takes no date argument; both answer
                // error "0" or "1" with a description.
                _srvTransacciones.ImputarAbonosDeCliente_Hoy(CurrentSession);

                var result = new { error = "0", descripcion = "Los abonos se han imputado" };

                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { error = "1", descripcion = ex.Message };

                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpGet]
        public JsonResult ImputarAbonosDeCliente(string fecha)
        {
            GenerarLayout = false;

            try
            {
                // The date is converted inside the try, so a malformed string also lands in the
                // catch as error "1".
                var _fecha = fecha.ConverToDateTime();

                _srvTransacciones.ImputarAbonosDeCliente(_fecha, CurrentSession);

                var result = new { error = "0", descripcion = "Los abonos se han imputado" };

                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { error = "1", descripcion = ex.Message };

                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpGet]
        public JsonResult EjecutarProcesoDiario(string fecha, long procesoId, int? repartoId, int? diaId)
        {
            GenerarLayout = false;

            try
            {
                var _fecha = fecha.ConverToDateTime();
                // repartoId and diaId are nullable and passed through unchanged; the service
                // result is serialized exactly as returned.
                var result = _srvTransacciones.EjecutarProcesoDiario(_fecha, procesoId, repartoId, diaId, CurrentSession);
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                // Any exception, including a malformed date, answers a bare false and drops the
                // message, so callers cannot tell one cause from another.
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpGet]
        public JsonResult SolicitarFacturaElectronica(long facturaId)
        {
            GenerarLayout = false;

            try
            {
                // 0 is an authorized invoice; AFIP's rejection answers false, as a failure does
                if (_srvFacturas.GenerarFacturaElectronica(facturaId, CurrentSession) != 0)
                {
                    return Json(false, JsonRequestBehavior.AllowGet);
                }
                // On success the response is the invoice id itself, which the caller can tell
                // apart from the false sent on every failure path.
                return Json(facturaId, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpPost]
        public JsonResult SolicitarFacturaElectronicaAjuste(long ajusteId)
        {
            GenerarLayout = false;

            try
            {
                // The PDF is built only when the electronic invoice request reports true; a
                // false result answers errorCode 1.
                if (_repComprobantesFiscales.GenerarFacturaElectronicaDeAjuste(ajusteId, CurrentSession))
                {
                    _repComprobantesFiscales.GenerarPdfDeAjuste(ajusteId, CurrentSession);
                    return Json(new { errorCode = 0, id = ajusteId }, JsonRequestBehavior.AllowGet);
                }
                return Json(new { errorCode = 1, id = ajusteId }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                // The catch sends a bare false rather than the errorCode object of the two normal
                // paths, so callers see three possible shapes here.
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpGet]
        public JsonResult GenerarFacturasElectronicasPendientes()
        {
            GenerarLayout = false;

            try
            {
                // The whole pending set is handled in one service call; the answer is only true or
                // false, with no count of invoices processed.
                _srvFacturas.GenerarFacturasElectronicasPendientes(CurrentSession);
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_PROCESOS)]
        public JsonResult ObtenerProcesos(string fecha, int estadoProceso, int? repartoId, int? diaId, int tipoClienteId)
        {
            GenerarLayout = false;

            try
            {
                var _fecha = fecha.ConverToDateTime();

                // estadoProceso becomes a nullable filter: 0 leaves it null, 1 gives true, and any
                // other value gives false. For example, estadoProceso 4 passes false to the
                // service, and that list is then narrowed below.
                bool? _estadoDeProceso = null;

                if (estadoProceso != 0)
                {
                    _estadoDeProceso = estadoProceso == 1;
                }


                var listadoDeProcesos = _srvTransacciones.ObtenerProcesosDeFacturacionPendientes(_fecha, _estadoDeProceso, repartoId, diaId, tipoClienteId, CurrentSession);

                if (estadoProceso == 4)
                {
                    // Only for estadoProceso 4 is the returned list filtered again in memory,
                    // keeping entries whose estadoProcesoFacturacion_ids is 4. Values such as 2 or
                    // 3 keep the whole false-filtered list.
                    listadoDeProcesos = listadoDeProcesos.Where(x => x.estadoProcesoFacturacion_ids == 4).ToList();
                }

                // On success the list is sent bare, with no error field; failures send an object
                // with error "1" and the message.
                return Json(listadoDeProcesos, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { error = "1", descripcion = ex.Message };

                return Json(result, JsonRequestBehavior.AllowGet);
            }

        }

        [HttpPost]
        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_PROCESOS)]
        public JsonResult InicarProcesoDeFacturacion(string fecha, string fechaFacturacion)
        {
            GenerarLayout = false;

            try
            {
                // Both dates are parsed on the request thread, so a malformed string fails here
                // and reaches the catch before any billing work starts.
                DateTime _fecha = fecha.ConverToDateTime();
                DateTime _fechaFacturacion = fechaFacturacion.ConverToDateTime();
                // The billing run executes on a separate task that is started and not awaited. The
                // action answers error 0 at once, which only means the run was launched.
                Task task = new Task(delegate
                {

                    _repProcesoFacturacion.IniciarProcesoDeFacturacion(_fecha, _fechaFacturacion, CurrentSession);

                });
                task.Start();
                return Json(new { error = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { error = "1", descripcion = ex.Message };

                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_PROCESOS)]
        public JsonResult DetenerProcesoDeFacturacion()
        {
            GenerarLayout = false;

            try
            {
                return Json(new { error = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { error = "1", descripcion = ex.Message };

                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_PROCESOS)]
        public JsonResult ObtenerAvanceDeProcesoDeFacturacion()
        {
            GenerarLayout = false;

            try
            {
                // A run started by InicarProcesoDeFacturacion returns nothing through its own
                // response, so this progress read is how its state is seen.
                var avance = _repProcesoFacturacion.ObtenerAvanceDeProcesoDeFacturacion(CurrentSession);
                return Json(new { error = 0, avance = avance }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { error = "1", descripcion = ex.Message };

                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_PROCESOS)]
        public JsonResult ProcesarFacturacion(long procesoId, string fecha)
        {
            GenerarLayout = false;
            try
            {
                // A null or empty fecha passes a null date to FacturarProceso; any other string is
                // converted first.
                DateTime? _fecha = !string.IsNullOrEmpty(fecha) ? fecha.ConverToDateTime() : (DateTime?)null;

                var result = _srvTransacciones.FacturarProceso(procesoId, _fecha, CurrentSession);

                // Every field is a string, and facturas carries result.id as text. procesoId is
                // echoed in both the success and the error payload, so each answer can be matched
                // to its process.
                var data = new { error = "0", procesoId = procesoId.ToString(), descripcion = "Existoso", facturas = result.id.ToString() };

                return Json(data, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { error = "1", descripcion = ex.Message, procesoId = procesoId.ToString() };

                return Json(result, JsonRequestBehavior.AllowGet);
            }

        }

        [HttpPost]
        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_PROCESOS)]
        public JsonResult ObtenerItemsAFacturar(long procesoId)
        {
            GenerarLayout = false;
            try
            {
                // The items for one process are returned inside an object with string error "0",
                // and the process id is echoed as text, as in ProcesarFacturacion.
                var items = _srvTransacciones.ObtenerItemsAFacturar(procesoId, CurrentSession);

                var data = new { error = "0", procesoId = procesoId.ToString(), items = items, descripcion = "Existoso" };
                return Json(data, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { error = "1", descripcion = ex.Message, procesoId = procesoId.ToString() };

                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_NDC)]
        public ActionResult BuscarFacturas(bool soloConErrores, string fechaDesde, string fechaHasta)
        {
            GenerarLayout = false;

            try
            {
                var fechaDesdeParsed = fechaDesde.ConverToDateTime();
                var fechaHastaParsed = fechaHasta.ConverToDateTime();

                // Both parsed bounds and soloConErrores feed two queries, one for invoices and one
                // for billing adjustments. The two service calls take these arguments in different
                // orders.
                var facturas = _srvFacturas.ObtenerFacturas(soloConErrores, fechaDesdeParsed, fechaHastaParsed, CurrentSession);
                var ajustesFacturacion = _srvFacturas.ObtenerAjustesFacturacion(fechaDesdeParsed, fechaHastaParsed, soloConErrores, CurrentSession, null);

                return Json(new { error = 0, facturas = facturas, ajustesFacturacion = ajustesFacturacion }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { error = 1, descripcion = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpGet]
        public JsonResult GenerarFacturaPdf(long facturaId)
        {
            GenerarLayout = false;

            try
            {
                // Generates the PDF of one invoice; success answers the invoice id, and any
                // failure answers a bare false.
                _srvTransacciones.GenerarFacturaPdf(facturaId, CurrentSession);
                return Json(facturaId, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpGet]
        public JsonResult GenerarFacturasPdfPendientes()
        {
            GenerarLayout = false;

            try
            {
                // If a run is already marked in progress for the application, this call returns
                // false at once without generating anything.
                if (procesoGenerarPDFsEjecundo)
                {
                    return Json(false, JsonRequestBehavior.AllowGet);
                }

                procesoGenerarPDFsEjecundo = true;

                _srvTransacciones.GenerarFacturasPdfPendientes(CurrentSession);

                // The flag is cleared both here and in the catch, so a run that throws does not
                // block later calls.
                procesoGenerarPDFsEjecundo = false;

                return Json(true, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                procesoGenerarPDFsEjecundo = false;
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpGet]
        public JsonResult GenerarPDFPendientesDeLiquidaciones(string desde, string hasta)
        {
            GenerarLayout = false;

            try
            {
                // The range bounds come from Misc.GetStartDate and Misc.GetEndtDate applied to the
                // raw strings, and no session is passed to this repository call.
                _repFacturas.GenerarPDFLiquidacionesMensualPendientes(Misc.GetStartDate(desde), Misc.GetEndtDate(hasta));

                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Constants.Secciones.CLIENTES_FAC_AJU)]
        [HttpPost]
        public JsonResult CrearNuevoAjusteFacturacion(AjustesFacturacion_DTO ajuste)
        {
            GenerarLayout = false;

            try
            {
                // The adjustment returned by the service replaces the posted DTO and is sent back
                // as fila, so the caller receives the saved version.
                ajuste = _srvFacturas.GuardarAjusteFacturacion(ajuste, CurrentSession);
                return Json(new { errorCode = 0, fila = ajuste }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpGet]
        public JsonResult ObtenerComprobanteAfipEmitidoEnAfip(long facturaId)
        {
            GenerarLayout = false;

            try
            {
                // The voucher is queried by invoice id without the session; the service result is
                // serialized as returned, and any failure answers false.
                var result = _srvFacturas.ConsultarComprobanteElectronicoPorIdFactra(facturaId);
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.CLIENTES_FAC_VEN)]
        [HttpPost]
        public JsonResult FacturarVentas(List<long> ventasIds, int clienteId)
        {
            GenerarLayout = false;

            try
            {
                // All listed sales are billed for one client in a single call, and the response
                // carries only errorCode.
                _srvFacturas.FacturarVentas(ventasIds, clienteId, CurrentSession);
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.CLIENTES_FAC_ART)]
        [HttpPost]
        public JsonResult FacturarArticulosVendidos(List<long> articulosVendidosIds, int clienteId, string fecha)
        {
            GenerarLayout = false;
            // A null or empty fecha gives a null date, which is passed to the repository
            // unchanged.
            DateTime? _fecha = !string.IsNullOrEmpty(fecha) ? fecha.ConverToDateTime() : (DateTime?)null;

            try
            {
                _repProcesoFacturacion.FacturarArticulosVendidos(articulosVendidosIds, clienteId, _fecha, CurrentSession);
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Constants.Secciones.MOVIMIENTOS_CONSUMOS)]
        [HttpPost]
        public JsonResult ObtenerHistorialDeFacturas(int cliente_id, string fechaDesde, string fechaHasta)
        {
            GenerarLayout = false;

            try
            {
                var desde = fechaDesde.ConverToDateTime();
                var hasta = fechaHasta.ConverToDateTime();

                // Invoices and adjustments for the client are loaded separately. Each list is
                // sorted ascending before serializing, invoices by fechaFactura and adjustments by
                // fechaCreacion.
                var facturas = _repFacturas.ObtenerFacturasDelCliente(cliente_id, desde, hasta);
                var ajustesFacturacion = _repFacturas.ObtenerAjustesFacturacionDeCliente(cliente_id, desde, hasta, CurrentSession);


                return Json(
                    new
                    {
                        errorCode = 0,
                        facturas = facturas.OrderBy(x => x.fechaFactura).ToList(),
                        ajustesFacturacion = ajustesFacturacion.OrderBy(x => x.fechaCreacion).ToList()
                    }
                    , JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Constants.Secciones.MOVIMIENTOS_CONSUMOS)]
        [HttpGet]
        public JsonResult ObtenerCobrosDeFacturas(long facturaId)
        {
            GenerarLayout = false;

            try
            {
                // The payments recorded against a single invoice are returned under cobros.
                List<VIEW_CobrosFacturas_DTO> result = _repFacturas.ObtenerCobrosPorFactura(facturaId, CurrentSession);
                return Json(new { errorCode = 0, cobros = result }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Constants.Secciones.MOVIMIENTOS_CONSUMOS)]
        [HttpPost]
        public JsonResult ImputarNotasDeCreditos(int cliente_id)
        {
            GenerarLayout = false;

            try
            {
                // Only the client id reaches the repository; no session is passed for applying the
                // credit notes.
                _repNotasDeCredito.ImputarNotasDeCredito(cliente_id);
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerEstadosFacturas()
        {
            GenerarLayout = false;
            try
            {
                // Only the invoice-state table is requested, and the result is filtered again to
                // that table id before use.
                List<ValoresTablasSateliteDTO> result =
                _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_Estados_Factura }, CurrentToken).Where(x => x.tablaSatelites_id == TABLA_Estados_Factura).ToList();
                result.Insert(0, new ValoresTablasSateliteDTO() { valor_ids = 0, valorTexto = "--Todos--" });
                return Json(new { errorCode = 0, resultado = result }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerFormasDePago()
        {
            GenerarLayout = false;
            try
            {
                List<ValoresTablasSateliteDTO> result =
                _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_FORMASDEPAGO }, CurrentToken).Where(x => x.tablaSatelites_id == TABLA_FORMASDEPAGO).ToList();
                result.Insert(0, new ValoresTablasSateliteDTO() { valor_ids = 0, valorTexto = "--Todos--" });
                return Json(new { errorCode = 0, resultado = result }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpPost]
        public JsonResult RegenerarComprobanteDeFactura(long facturaId)
        {
            GenerarLayout = false;

            try
            {
                // The third argument is true here and false in
                // ConvertirLiquidacionMensualAFactura; otherwise the two actions make the same
                // call.
                _repComprobantesFiscales.ProcesarFactura(facturaId, CurrentSession, true);
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpPost]
        public JsonResult RegenerarComprobanteDeAjusteDeFacturacion(long ajusteId)
        {
            GenerarLayout = false;

            try
            {
                // The adjustment's own voucher: asked of AFIP when it has none yet, then its PDF.
                if (!_repComprobantesFiscales.GenerarFacturaElectronicaDeAjuste(ajusteId, CurrentSession))
                {
                    // A false answer is raised as an exception so the shared catch reports
                    // errorCode 1 with a message naming the adjustment id; in that case the PDF
                    // step is skipped.
                    throw new Exception("AFIP rechazó el ajuste " + ajusteId);
                }
                _repComprobantesFiscales.GenerarPdfDeAjuste(ajusteId, CurrentSession);
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpPost]
        public JsonResult EliminarPdfDeFactura(long facturaId)
        {
            GenerarLayout = false;

            try
            {
                // Removes the stored PDF of one invoice; any failure reaching the catch answers
                // errorCode 1 with its message.
                _repComprobantesFiscales.EliminarArchivoPdfDeFactura(facturaId, CurrentSession);
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpPost]
        public JsonResult EliminarPdfDeAjuste(long ajusteId)
        {
            GenerarLayout = false;

            try
            {
                // Removes the stored PDF of one billing adjustment; it answers in the same
                // errorCode shape as the invoice version above.
                _repComprobantesFiscales.EliminarArchivoPdfDeAjusteDeFacturacion(ajusteId, CurrentSession);
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        public JsonResult VerificarFechaDeFacturacion(string fecha)
        {
            GenerarLayout = false;

            try
            {

                // A failed check is turned into an exception, so the shared catch answers
                // errorCode 1 with the message asking for a later date. A malformed fecha also
                // ends there.
                if (!_repFacturas.VerificarFechaDeFacturacion(fecha.ConverToDateTime(), CurrentSession))
                {
                    throw new Exception("No es posible facturar en la fecha seleccionada. Seleccione una fecha superior.");
                }

                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation(Common.Utilities.Constants.Secciones.FAC_IMPORTAR_COB)]
        public ActionResult BuscarCobranzas(string desde, string hasta, int idAgencia)
        {
            try
            {
                // Values of idAgencia other than PagoMisCuentas and Rapipago reach the default
                // case, whose ArgumentOutOfRangeException the catch turns into errorCode 1.
                switch ((AgenciasDeCobros)idAgencia)
                {
                        /* PagoMisCuentas */
                    case AgenciasDeCobros.PagoMisCuentas:
                        // idAgencia is echoed next to Resumen, so the response names whose summary
                        // it holds; the date strings become range bounds through GetStartDate and
                        // GetEndtDate.
                        return Json(new
                        {
                            errorCode = 0,
                            idAgencia,
                            Resumen = _repAgenciasDeCobros.ObtenerCobranzasPagoMisCuentas(desde.GetStartDate(), hasta.GetEndtDate(), CurrentSession)
                        }, JsonRequestBehavior.AllowGet);
                        /* Rapipago  */
                    case AgenciasDeCobros.Rapipago:
                        return Json(new
                        {
                            errorCode = 0,
                            idAgencia,
                            Resumen = _repAgenciasDeCobros.ObtenerCobranzasRapipago(desde.GetStartDate(), hasta.GetEndtDate(), CurrentSession)
                        }, JsonRequestBehavior.AllowGet);
                        /* Por Defecto  */
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception ex)
            {
                // The catch returns errorCode 1 with a description, as the payment-network
                // actions below do.
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION_EJEPROC)]
        [HttpPost]
        public JsonResult ConvertirLiquidacionMensualAFactura(long facturaId)
        {
            GenerarLayout = false;

            try
            {
                // This is the same repository call as RegenerarComprobanteDeFactura, with the
                // final argument false instead of true.
                _repComprobantesFiscales.ProcesarFactura(facturaId, CurrentSession, false);
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.FACTURACION)]
        [HttpPost]
        public JsonResult EnviarFacturaPorMail(long facturaId)
        {
            GenerarLayout = false;

            try
            {
                // The second argument is false, and no session is passed to the mail call.
                _repFacturas.EnviarMailDeFactura(facturaId, false);
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation(Common.Utilities.Constants.Secciones.FAC_IMPORTAR_COB)]
        public ActionResult ImputarCobranzaPagoMisCuentas(long idCobranza)
        {
            try
            {
                // Each action in this group passes one id with the session to the matching agency
                // repository method and answers errorCode 0, or errorCode 1 with the message.
                _repAgenciasDeCobros.ImputarCobranzaPagoMisCuentas(idCobranza, CurrentSession);
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }

        }

        [HttpPost]
        [TokenValidation(Common.Utilities.Constants.Secciones.FAC_IMPORTAR_COB)]
        public ActionResult ImputarDetalleDeCobranzaPagoMisCuentas(long idDetalleCobranza)
        {
            try
            {
                // Works on a single detail line of a collection rather than on the whole
                // collection, as ImputarCobranzaPagoMisCuentas does.
                _repAgenciasDeCobros.ImputarDetalleDeCobranzaPagoMisCuentas(idDetalleCobranza, CurrentSession);
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation(Common.Utilities.Constants.Secciones.FAC_IMPORTAR_COB)]
        public ActionResult EliminarCobranzaPagoMisCuentas(long idCobranza)
        {
            try
            {
                // Deletes one imported PagoMisCuentas collection by id through the repository.
                _repAgenciasDeCobros.EliminarCobranzaPagoMisCuentas(idCobranza, CurrentSession);
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }

        }

        [HttpPost]
        [TokenValidation(Common.Utilities.Constants.Secciones.FAC_IMPORTAR_COB)]
        public ActionResult ImputarCobranzaRapipago(long idCobranza)
        {
            try
            {
                // Same as the PagoMisCuentas imputation above, but through the Rapipago repository
                // method.
                _repAgenciasDeCobros.ImputarCobranzaRapipago(idCobranza, CurrentSession);
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation(Common.Utilities.Constants.Secciones.FAC_IMPORTAR_COB)]
        public ActionResult ImputarDetalleDeCobranzaRapipago(long idDetalleCobranza)
        {
            try
            {
                _repAgenciasDeCobros.ImputarDetalleDeCobranzaRapipago(idDetalleCobranza, CurrentSession);
                return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation(Common.Utilities.Constants.Secciones.FAC_IMPORTAR_COB)]
        public ActionResult SubirArchivoDeCobranzas(Importacion importacion)
        {
            try
            {
                // The agency picks the subfolder first, so an unknown agency throws before the
                // upload is touched and answers errorCode 1.
                var agencia = (AgenciasDeCobros)importacion.idAgencia;
                var directorio = "";
                switch (agencia)
                {
                    case AgenciasDeCobros.PagoMisCuentas:
                        directorio = "PagoMisCuentas";
                        break;
                    case AgenciasDeCobros.Rapipago:
                        directorio = "Rapipago";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                // Only the first uploaded file is read; a null file or an empty one (ContentLength
                // 0) falls through to the "no files" exception below.
                var file = Request.Files[0];
                if (file != null && file.ContentLength > 0)
                {
                    var stream = file.InputStream;
                    // A new GUID and "_" are put in front of the bare file name, so two uploads
                    // with the same name do not overwrite each other. Path.GetFileName drops any
                    // folder part sent by the client.
                    var fileName = Guid.NewGuid() + "_" + Path.GetFileName(file.FileName);
                    // The target is BaseDirectory\Archivos\Cobranza\<agency folder>\<name>.
                    // File.Create does not create folders, so that directory must already exist,
                    // or the call throws and the action answers errorCode 1.
                    using (var fileStream = System.IO.File.Create(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Archivos", "Cobranza", directorio, fileName)))
                    {
                        stream.CopyTo(fileStream);
                    }
                    // The file is fully written and closed before this call, and only its
                    // generated name and the agency are passed on.
                    _repAgenciasDeCobros.SubirArchivoDeCobranza(fileName, agencia, CurrentSession);
                    return Json(new { errorCode = 0 }, JsonRequestBehavior.AllowGet);
                }
                throw new Exception("No se han encontrado archivos subidos");
            }
            catch (Exception ex)
            {
                return Json(new { errorCode = 1, description = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Common.Utilities.Constants.Secciones.REPORTES)]
        public FileResult ObtenerFacturasParaPagoMisCuentaParaExportar()
        {
            GenerarLayout = false;
            // There is no try/catch here, so a repository failure propagates out of the action
            // instead of becoming an error payload.
            byte[] linesFile = _repAgenciasDeCobros.ObtenerArchivoParaPagoMisCuentas();
            var cod = ValoresDeContexto.ObtenerValorDeConfiguracion("PAGOMISCUENTAS_EMPRESA", "5866");
            // The download name is "FAC", then the configured company code, a dot, and today's
            // date as ddMMyy (two digits each for day, month and year). The content type is
            // text/csv.
            return File(linesFile, "text/csv", "FAC"+ cod + "." + Misc.DateNow().ToString("ddMMyy"));
        }

        #endregion
    }
}
