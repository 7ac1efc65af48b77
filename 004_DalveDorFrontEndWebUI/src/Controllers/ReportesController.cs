/*
 * Serves the reporting section of an ASP.NET MVC web front end. Page actions set the selected menu
 * option and breadcrumb codes, then return a view; Index also groups the user's reports by company
 * area. Data actions clear GenerarLayout, pass the request's filters, usually with CurrentSession,
 * to a report repository or service, and wrap the result in a JSON envelope: code 0 with the data,
 * or code 1 with the exception message. File actions hand repository output to File as a download
 * and have no try/catch, so their exceptions reach the MVC pipeline instead of a JSON envelope.
 * Every action is guarded by TokenValidation with a view code that decides which permission it
 * needs.
 */
namespace DalveDor.FrontEnd.WebUI.Controllers
{
    using Common.Utilities;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Web.Mvc;
    using DalveDor.BackEnd.Common.Utilities;
    using DalveDor.BackEnd.DataRepository.Implementations;
    using DalveDor.BackEnd.DataRepository.Interfaces;
    using DalveDor.Common.Entities.DTOs;
    using DalveDor.Common.Entities.Reportes;
    using DalveDor.FrontEnd.WebCore.Services.Interfaces;


    /// <summary>
    /// Controller for report pages, report data and report downloads. All collaborators arrive
    /// through the constructor, and each action reads them without further setup.
    /// </summary>
    public class ReportesController : BaseController
    {
        /// <summary>
        /// Stores every injected dependency as given. No argument is null-checked, so a missing
        /// registration shows up only when an action uses that dependency.
        /// </summary>
        public ReportesController(IRepository_Usuarios repUsuarios,
            IService_Security srvSecurity,
            IService_Menu srvMenu,
            IService_General srvGeneral,

            IService_Articulos srvArticulo,
            IService_Usuario srvUsuario,
            IService_Reportes srvReportes,
            IRepository_Reportes repReportes,
            IRepository_Facturas repFacturas,
            IRepository_ComprobantesFiscales repComprobantes,
            IRepository_AgenciasDeCobros repAgenciasDeCobros,
            IRepository_CentrosDeFacturacion repoCentros
        )
        {
            // These three targets, and _repUsuarios below, are not declared in this class, so they
            // are members inherited from BaseController and set here for the base to use.
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;


            _srvArticulo = srvArticulo;
            _srvUsuario = srvUsuario;
            _srvReportes = srvReportes;
            _repReportes = repReportes;
            _repFacturas = repFacturas;
            _repComprobantes = repComprobantes;
            _repAgenciasDeCobros = repAgenciasDeCobros;
            _repUsuarios = repUsuarios;
            _repoCentros = repoCentros;
        }

        // Fields
        private IService_Articulos _srvArticulo;

        private IService_Usuario _srvUsuario;

        private IService_Reparto _srvReparto;

        private IService_Reportes _srvReportes;

        /// <summary>
        /// Backs most JSON, Excel and PDF actions in this controller; nearly every report query
        /// goes through it.
        /// </summary>
        private IRepository_Reportes _repReportes;

        /// <summary>
        /// Used only by the two PDF-generation actions, which return a zip file name built from the
        /// path it gives back.
        /// </summary>
        private IRepository_Facturas _repFacturas;

        /// <summary>
        /// Used for the duplicate-PDF actions and the fiscal-voucher export, all keyed by a period
        /// string and a billing-center id.
        /// </summary>
        private IRepository_ComprobantesFiscales _repComprobantes;

        /// <summary>
        /// Supplies the bytes of the payment-agency file exported by
        /// ObtenerFacturasParaPagoMisCuentaParaExportar.
        /// </summary>
        private IRepository_AgenciasDeCobros _repAgenciasDeCobros;

        /// <summary>
        /// Source of the billing centers that GetDataForLibroIva returns to fill the Libro IVA
        /// page.
        /// </summary>
        private IRepository_CentrosDeFacturacion _repoCentros;

        // Methods

        // GET: /Reportes/
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public ActionResult Index()
        {
            // Marks REPORTES as the highlighted menu option; the base class reads this and the
            // trail below.
            CodigoOpcionSeleccionada = "REPORTES";
            // Breadcrumb codes in display order, from HOME to the current section.
            CodigosOpcionNavegacion = new string[]
            {
            "HOME",
            "REPORTES"
            };
            // Only the reports the session user can see, so areas with no visible report drop out
            // below.
            var reportesDelUsuario = _srvReportes.ObtenerReportesDelUsuario(CurrentSession);
            // Loads the satellite values of the company-areas table; each value's valor_ids is
            // matched against a report's areaEmpresa_ids.
            var areas = _srvGeneral.ObtenerValoresSatelites(new List<int>
            {
                TABLA_AreasEmpresa
            }, CurrentToken);
            // Maps each area to its visible reports. Example: areas A (valor_ids 1) and B (2),
            // reports with areaEmpresa_ids 1, 1 and 3 give {A: [r1, r2]}. B is left out because it
            // has no reports, and the report in area 3 is shown under no area.
            var dictionary = new Dictionary<ValoresTablasSateliteDTO, List<Reporte_DTO>>();
            // Manual enumerator loop with the same effect as foreach; the using block disposes the
            // enumerator even if the filter throws.
            using (var enumerator = areas.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Copied into a local on each pass so the filter delegate below compares
                    // against this area only.
                    var area = enumerator.Current;
                    // ToList runs the filter right away, so the list stored in the dictionary is
                    // fixed for this area.
                    var reportesDelArea = reportesDelUsuario.Where(delegate (Reporte_DTO x)
                    {
                        return x.areaEmpresa_ids == area.valor_ids;
                    }).ToList();
                    // Areas with no matching report are skipped, so the view receives only areas
                    // that have something to list.
                    if (reportesDelArea.Any())
                    {
                        dictionary.Add(area, reportesDelArea);
                    }
                }
            }
            // The view receives the grouped dictionary as its model; an empty dictionary means the
            // user has no report in any known area.
            return View(dictionary);
        }

        // GET: /Reportes/
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public ActionResult LibroIVA()
        {
            // Plain page action: the view loads its data later through the JSON actions below. The
            // pages that follow repeat the same two assignments.
            CodigoOpcionSeleccionada = "REPORTES";
            CodigosOpcionNavegacion = new string[]
            {
            "HOME",
            "REPORTES"
            };
            return View();
        }

        // GET: /Reportes/
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public ActionResult ArticulosEntregados()
        {
            CodigoOpcionSeleccionada = "REPORTES";
            CodigosOpcionNavegacion = new string[]
            {
            "HOME",
            "REPORTES"
            };
            return View();
        }

        // GET: /Reportes/
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public ActionResult HistorialMantenimiento()
        {
            CodigoOpcionSeleccionada = "REPORTES";
            CodigosOpcionNavegacion = new string[]
            {
            "HOME",
            "REPORTES"
            };
            return View();
        }

        // GET: /Reportes/
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public ActionResult Facturas()
        {
            CodigoOpcionSeleccionada = "REPORTES";
            CodigosOpcionNavegacion = new string[]
            {
            "HOME",
            "REPORTES"
            };
            return View();
        }

        // GET: /Reportes/
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public ActionResult Clientes()
        {
            CodigoOpcionSeleccionada = "REPORTES";
            CodigosOpcionNavegacion = new string[]
            {
            "HOME",
            "REPORTES"
            };
            return View();
        }

        // GET: /Reportes/
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public ActionResult CobrosFacturacion()
        {
            CodigoOpcionSeleccionada = "REPORTES";
            CodigosOpcionNavegacion = new string[]
            {
            "HOME",
            "REPORTES"
            };
            return View();
        }

        // GET: /Reportes/
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public ActionResult CobrosCuentaCorriente()
        {
            CodigoOpcionSeleccionada = "REPORTES";
            CodigosOpcionNavegacion = new string[]
            {
            "HOME",
            "REPORTES"
            };
            return View();
        }

        /// <summary>
        /// Needs the REPORTES_CAJADIARIA permission rather than REPORTES. Its trail repeats
        /// REPORTES as the third element, unlike the plain pages above.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.REPORTES_CAJADIARIA)]
        public ActionResult CajaDiaria()
        {
            CodigoOpcionSeleccionada = "REPORTES";
            CodigosOpcionNavegacion = new string[]
            {
            "HOME",
            "REPORTES",
            "REPORTES"
            };
            return View();
        }


        /// <summary>
        /// Shares the REPORTES_CAJADIARIA permission and the three-element trail with CajaDiaria.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.REPORTES_CAJADIARIA)]
        public ActionResult ArticulosEntregadosPorHojaDeRuta()
        {
            CodigoOpcionSeleccionada = "REPORTES";
            CodigosOpcionNavegacion = new string[] { "HOME", "REPORTES", "REPORTES" };

            return View();
        }

        /// <summary>
        /// Same permission and trail as CajaDiaria; its data comes from
        /// ObtenerEnvasesPorHojaDeRuta.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.REPORTES_CAJADIARIA)]
        public ActionResult EnvasesPorHojaDeRuta()
        {
            CodigoOpcionSeleccionada = "REPORTES";
            CodigosOpcionNavegacion = new string[] { "HOME", "REPORTES", "REPORTES" };
            return View();
        }

        /// <summary>
        /// Same permission and trail as CajaDiaria; its data comes from
        /// ObtenerGestionesPorHojaDeRuta.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.REPORTES_CAJADIARIA)]
        public ActionResult GestionesPorHojaDeRuta()
        {
            CodigoOpcionSeleccionada = "REPORTES";
            CodigosOpcionNavegacion = new string[] { "HOME", "REPORTES", "REPORTES" };
            return View();
        }

        /// <summary>
        /// Uses the VistasNavegacion constants instead of literals. The highlighted option stays
        /// REPORTES while the trail ends at REPORTES_EMAILS.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.REPORTES_EMAILS)]
        public ActionResult EmailsConError()
        {
            CodigoOpcionSeleccionada = VistasNavegacion.REPORTES;
            CodigosOpcionNavegacion = new string[]
            {
                VistasNavegacion.HOME,
                VistasNavegacion.REPORTES,
                VistasNavegacion.REPORTES_EMAILS
            };
            return View();
        }

        /// <summary>
        /// Here the highlighted option is the specific view, REPORTES_ESTADO_CC, not the general
        /// REPORTES section; the pages below follow this pattern.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.REPORTES_ESTADO_CC)]
        public ActionResult EstadosDeCuentasClientes()
        {
            CodigoOpcionSeleccionada = VistasNavegacion.REPORTES_ESTADO_CC;
            CodigosOpcionNavegacion = new string[]
            {
                VistasNavegacion.HOME,
                VistasNavegacion.REPORTES,
                VistasNavegacion.REPORTES_ESTADO_CC
            };
            return View();
        }


        /// <summary>
        /// Guarded by REPORTES_COMISIONES, the same code the two commission data actions require.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.REPORTES_COMISIONES)]
        public ActionResult Comisiones()
        {
            CodigoOpcionSeleccionada = VistasNavegacion.REPORTES_COMISIONES;
            CodigosOpcionNavegacion = new string[]
            {
                VistasNavegacion.HOME,
                VistasNavegacion.REPORTES,
                VistasNavegacion.REPORTES_COMISIONES
            };
            return View();
        }


        /// <summary>
        /// Guarded by REPORTES_LIQUIDA, matching the liquidation JSON and Excel actions.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.REPORTES_LIQUIDA)]
        public ActionResult LiquidacionesArticulosEnvases()
        {
            CodigoOpcionSeleccionada = VistasNavegacion.REPORTES_LIQUIDA;
            CodigosOpcionNavegacion = new string[]
            {
                VistasNavegacion.HOME,
                VistasNavegacion.REPORTES,
                VistasNavegacion.REPORTES_LIQUIDA
            };
            return View();
        }



        /// <summary>
        /// Guarded by REPORTES_VC_REP, matching ObtenerVentasYCobrosPorRepartos and its Excel
        /// variant.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.REPORTES_VC_REP)]
        public ActionResult VentasCobrosPorRepartos()
        {
            CodigoOpcionSeleccionada = VistasNavegacion.REPORTES_VC_REP;
            CodigosOpcionNavegacion = new string[]
            {
                VistasNavegacion.HOME,
                VistasNavegacion.REPORTES,
                VistasNavegacion.REPORTES_VC_REP
            };
            return View();
        }


        /// <summary>
        /// Guarded by REPORTES_ANT_DEU, matching the debt-age dashboard and Excel actions.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.REPORTES_ANT_DEU)]
        public ActionResult AntiguedadDeDeuda()
        {
            CodigoOpcionSeleccionada = VistasNavegacion.REPORTES_ANT_DEU;
            CodigosOpcionNavegacion = new string[]
            {
                VistasNavegacion.HOME,
                VistasNavegacion.REPORTES,
                VistasNavegacion.REPORTES_ANT_DEU
            };
            return View();
        }
        /// <summary>
        /// Obtiene los datos para llenar el libro de iva
        /// </summary>
        [HttpGet]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult GetDataForLibroIva()
        {
            // Cleared first, as in every data and file action below, so the response is not built
            // around the page layout.
            GenerarLayout = false;
            try
            {
                // Billing centers scoped by the current session; the true flag is passed through
                // to the repository unchanged.
                var result = this._repoCentros.ObtenerCentrosDeFacturacion(CurrentSession, true);
                return Json(new { code = 0, centros = result }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {
                // The failure envelope keeps HTTP status 200, so the client must test code to tell
                // success from failure.
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Obtiene los comprobantes para el libro IVA
        /// </summary>
        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerComprobantesAfip(DateTime fechaDesde, DateTime fechaHasta, int? clienteId)
        {
            GenerarLayout = false;
            try
            {
                // Rows of the Libro IVA for the date range; clienteId may be null and is passed
                // through as given.
                var comprobantes = this._repReportes.ObtenerLibroIVA(fechaDesde, fechaHasta, clienteId, CurrentSession);

                // This query and the four below group the same rows by comprobanteAFIPCodigo and
                // sum one amount per group. Example: rows (X, 100), (X, 50), (Y, 20) give [{X,
                // 150}, {Y, 20}]. The queries are deferred: they run when the JSON result is
                // serialized after this method returns, and each one walks comprobantes again.
                var totalPorComprobante = from b in comprobantes
                                          group b by b.comprobanteAFIPCodigo into c
                                          select new { descripcion = c.Key, cantidad = c.Sum(z => z.montoTotal) };

                var totalNetoPorComprobante = from b in comprobantes
                                              group b by b.comprobanteAFIPCodigo into c
                                              select new { descripcion = c.Key, cantidad = c.Sum(z => z.neto) };

                var totalMontoExentoPorComprobante = from b in comprobantes
                                                     group b by b.comprobanteAFIPCodigo into c
                                                     select new { descripcion = c.Key, cantidad = c.Sum(z => z.montoExento) };

                var totalMontoGravadoPorComprobante = from b in comprobantes
                                                      group b by b.comprobanteAFIPCodigo into c
                                                      select new { descripcion = c.Key, cantidad = c.Sum(z => z.montoGravado) };

                var totalIvaPorComprobante = from b in comprobantes
                                             group b by b.comprobanteAFIPCodigo into c
                                             select new { descripcion = c.Key, cantidad = c.Sum(z => z.iva) };



                // Sends the raw rows plus the five per-code totals under total. The client reads
                // these property names, so renaming any of them changes the API.
                return Json(new { code = 0, desc = "Resultado existoso", comprobantes = comprobantes, total = new { totalPorComprobante = totalPorComprobante, totalNetoPorComprobante = totalNetoPorComprobante, totalIvaPorComprobante = totalIvaPorComprobante, totalMontoExentoPorComprobante = totalMontoExentoPorComprobante, totalMontoGravadoPorComprobante = totalMontoGravadoPorComprobante } }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Obtiene los datos del dasboard de ventas por rubro
        /// </summary>
        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerVentasPorRubro(DateTime? fechaDesde, DateTime? fechaHasta, int? repartidorId, int? repartoId)
        {
            GenerarLayout = false;
            try
            {
                // All four filters are nullable and go to the repository as received, with the
                // session appended.
                var comprobantes = this._repReportes.ObtenerVentasPorRubro(fechaDesde, fechaHasta, repartidorId, repartoId, CurrentSession);
                return Json(new { code = 0, desc = "Resultado existoso", ventasPorRubro = comprobantes }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {
                // Same failure envelope as the other JSON actions: code 1 and the exception's
                // message only.
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        /// <summary>
        /// Obtiene los datos del dasboard de ventas por articulo
        /// </summary>
        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerVentasPorArticulo(DateTime? fechaDesde, DateTime? fechaHasta, int? repartidorId, int? repartoId, int rubroId)
        {
            GenerarLayout = false;
            try
            {
                // rubroId is a non-nullable int, so the request must supply it for the action to
                // bind at all; the other filters may be omitted.
                var comprobantes = this._repReportes.ObtenerVentasPorArituclo(fechaDesde, fechaHasta, repartidorId, repartoId, rubroId, CurrentSession);
                return Json(new { code = 0, desc = "Resultado existoso", ventasPorArticulo = comprobantes }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Obtiene los datos de los articulos entregados
        /// </summary>
        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerArticulosEntregados(DateTime? fechaDesde, DateTime? fechaHasta, int? repartidorId, int? repartoId, int rubroId)
        {
            GenerarLayout = false;
            try
            {
                // Takes the same filter set as ObtenerVentasPorArticulo, rubroId included, and
                // returns the rows under articulosEntregados.
                var articulosEntregados = this._repReportes.ObtenerArticulosEntregados(fechaDesde, fechaHasta, repartidorId, repartoId, rubroId, CurrentSession);
                return Json(new { code = 0, desc = "Resultado existoso", articulosEntregados = articulosEntregados }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        /// <summary>
        /// Obtiene los datos del dasboard de facturas
        /// </summary>
        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerFacturas(DateTime? fechaCreacionDesde, DateTime? fechaCreacionHasta, DateTime? fechaVencimientoDesde, DateTime? fechaVencimientoHasta, int? clienteId, int? estadoFactura, bool esFacturaElectronica)
        {
            GenerarLayout = false;
            try
            {
                // Two independent date ranges, one for creation and one for due date, plus a
                // required electronic-invoice flag, all forwarded in this order with the session
                // last.
                var facturas = this._repReportes.ObtenerFacturas(fechaCreacionDesde, fechaCreacionHasta, fechaVencimientoDesde, fechaVencimientoHasta, clienteId, estadoFactura, esFacturaElectronica, CurrentSession);
                return Json(new { code = 0, desc = "Resultado existoso", facturas = facturas }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerCobrosCuentaCorriente(DateTime? fechaDesde, DateTime? fechaHasta, int? clienteId, int? formaDePago)
        {
            GenerarLayout = false;
            try
            {
                string facturas = "";
                return Json(new { code = 0, desc = "Resultado existoso", cobros = facturas }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerCobrosFacturacion(DateTime? fechaDesde, DateTime? fechaHasta, int? clienteId, int? formaDePago)
        {
            GenerarLayout = false;
            try
            {
                string facturas = "";
                return Json(new { code = 0, desc = "Resultado existoso", cobros = facturas }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerClientes()
        {
            GenerarLayout = false;
            try
            {
                string facturas = "";
                return Json(new { code = 0, desc = "Resultado existoso", clientes = facturas }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerCajasDeRepartosPorDia(DateTime fechaDesde, DateTime fechaHasta, int? repartidorId, int? repartoId)
        {
            GenerarLayout = false;

            try
            {

                // The repository takes repartoId before repartidorId and the ids before the dates,
                // which is the reverse of this action's signature. The arguments are positional,
                // so keep this order when editing.
                var result = this._repReportes.ObtenerCajaDiariaDeRepartosPorDia(repartoId, repartidorId, fechaDesde, fechaHasta, CurrentSession);
                // Flattens the three parts of the repository result into the envelope alongside
                // code 0.
                return Json(new { cajasDiarias = result.cajasDiarias, cajasMensuales = result.cajasMensuales, totales = result.totales, code = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        [HttpGet]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerDetallesDeCaja(long hojaDeRutaId)
        {
            GenerarLayout = false;

            try
            {

                // A GET keyed by one route-sheet id; the client calls it to open the detail of a
                // single cash box.
                var result = this._repReportes.ObtenerDetalleDeCajaDeReparto(hojaDeRutaId, CurrentSession);
                return Json(new { detalle = result, code = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }



        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult ObtenerCajasDeRepartosPorDiaExcel(DateTime fechaDesde, DateTime fechaHasta, int? repartidorId, int? repartoId)
        {
            GenerarLayout = false;

            // Same argument order as ObtenerCajasDeRepartosPorDia. The result goes straight to
            // File, so a failure surfaces as a server error, not a code 1 envelope.
            var result = this._repReportes.ObtenerCajaDiariaDeRepartosPorDiaExcel(repartoId, repartidorId, fechaDesde, fechaHasta, CurrentSession);
            return File(result, "application/octet-stream", "ObtenerCajasDeRepartosPorDia.xlsx"); ;
        }


        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerArticulosEntregadosPorHojaDeRuta(DateTime fechaDesde, DateTime fechaHasta, int? repartidorId, int? repartoId)
        {
            GenerarLayout = false;

            try
            {
                // This call takes the dates first, then repartoId, then repartidorId, and no
                // session, which differs from the Excel counterpart below.
                var result = this._repReportes.ObtenerArticulosEntregadosPorHojaDeRuta(fechaDesde, fechaHasta, repartoId, repartidorId);
                // Built by hand rather than with Json() to raise MaxJsonLength to Int32.MaxValue;
                // the helper keeps the serializer's default limit, and large route-sheet results
                // would fail to serialize under it.
                return new JsonResult()
                {
                    Data = new { value = result, code = 0 },
                    JsonRequestBehavior = JsonRequestBehavior.AllowGet,
                    MaxJsonLength = Int32.MaxValue
                };
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult ObtenerArticulosEntregadosPorHojaDeRutaExcel(DateTime fechaDesde, DateTime fechaHasta, int? repartidorId, int? repartoId)
        {
            GenerarLayout = false;

            // Unlike the JSON variant, this call takes ids first and passes the session.
            var result = this._repReportes.ObtenerArticulosEntregadosPorHojaDeRutaExcel(repartoId, repartidorId, fechaDesde, fechaHasta, CurrentSession);
            return File(result, "application/octet-stream", "ArticulosEntregadosPorHojaDeRuta.xlsx"); ;
        }


        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerEnvasesPorHojaDeRuta(DateTime fechaDesde, DateTime fechaHasta, int? repartidorId, int? repartoId)
        {
            GenerarLayout = false;

            try
            {
                // Ids first, then dates and session, with the same unlimited JSON length as the
                // articles endpoint.
                var result = this._repReportes.ObtenerEnvasesPorHojaDeRuta(repartoId, repartidorId, fechaDesde, fechaHasta, CurrentSession);
                return new JsonResult()
                {
                    Data = new { value = result, code = 0 },
                    JsonRequestBehavior = JsonRequestBehavior.AllowGet,
                    MaxJsonLength = Int32.MaxValue
                };
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult ObtenerEnvasesPorHojaDeRutaExcel(DateTime fechaDesde, DateTime fechaHasta, int? repartidorId, int? repartoId)
        {
            GenerarLayout = false;

            // The Excel twin of ObtenerEnvasesPorHojaDeRuta, taking the same arguments in the same
            // order.
            var result = this._repReportes.ObtenerEnvasesPorHojaDeRutaExcel(repartoId, repartidorId, fechaDesde, fechaHasta, CurrentSession);
            return File(result, "application/octet-stream", "EnvasesPorHojaDeRuta.xlsx"); ;
        }



        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerGestionesPorHojaDeRuta(DateTime fechaDesde, DateTime fechaHasta, int? repartidorId, int? repartoId)
        {
            GenerarLayout = false;

            try
            {
                // Filter-based overload of ObtenerGestionesPorHojaDeRuta;
                // ObtenerGestionesPorHojaDeRutaId below calls the single-id overload.
                var result = this._repReportes.ObtenerGestionesPorHojaDeRuta(repartoId, repartidorId, fechaDesde, fechaHasta, CurrentSession);
                return new JsonResult()
                {
                    Data = new { value = result, code = 0 },
                    JsonRequestBehavior = JsonRequestBehavior.AllowGet,
                    MaxJsonLength = Int32.MaxValue
                };
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult ObtenerGestionesPorHojaDeRutaExcel(DateTime fechaDesde, DateTime fechaHasta, int? repartidorId, int? repartoId)
        {
            GenerarLayout = false;

            var result = this._repReportes.ObtenerGestionesPorHojaDeRutaExcel(repartoId, repartidorId, fechaDesde, fechaHasta, CurrentSession);
            return File(result, "application/octet-stream", "GestionesPorHojaDeRuta.xlsx");
        }
        [HttpGet]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerGestionesPorHojaDeRutaId(long hojaDeRutaId)
        {
            GenerarLayout = false;

            try
            {
                // Looks up the actions of one route sheet by its id instead of a date range.
                var result = this._repReportes.ObtenerGestionesPorHojaDeRuta(hojaDeRutaId, CurrentSession);
                return new JsonResult()
                {
                    Data = new { value = result, code = 0 },
                    JsonRequestBehavior = JsonRequestBehavior.AllowGet,
                    MaxJsonLength = Int32.MaxValue
                };
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        /// <summary>
        /// Needs the REPORTES_EMAILS permission, the same code that guards the EmailsConError page.
        /// </summary>
        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES_EMAILS)]
        public JsonResult ObtenerErroresDeEmail(DateTime fechaDesde, DateTime fechaHasta)
        {
            GenerarLayout = false;
            try
            {
                // Email-sending errors in the date range, scoped by the session.
                var comprobantes = this._repReportes.ObtenerErroresDeEnviosDeEmails(fechaDesde, fechaHasta, CurrentSession);
                return Json(new { code = 0, value = comprobantes}, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation(Vista = VistasNavegacion.REPORTES_ESTADO_CC)]
        public JsonResult ObtenerEstadosDeCuentasClientes(List<int> idsRepartos, List<int> idsTiposClientes, List<int> idsDiasDeSemana, List<int> idsEstados, int? diasUltimaEntrega, int? diasUltimoCobro)
        {
            GenerarLayout = false;
            try
            {
                // A zero from the form means no filter, so it becomes null before the query.
                // Example: 0 becomes null, while 30 is passed as 30.
                if (diasUltimaEntrega.HasValue && diasUltimaEntrega.Value == 0)
                {
                    diasUltimaEntrega = null;
                }
                if (diasUltimoCobro.HasValue && diasUltimoCobro.Value == 0)
                {
                    diasUltimoCobro = null;
                }
                // No session is passed here, and the last argument is false, while the Excel
                // variant passes null in that position.
                var comprobantes = this._repReportes.ObtenerEstadosDeCuentas(idsRepartos, idsTiposClientes, idsDiasDeSemana, idsEstados, diasUltimaEntrega, diasUltimoCobro, false);
                return Json(new { code = 0, value = comprobantes }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES_ESTADO_CC)]
        public FileResult ObtenerEstadosDeCuentasClientesExcel(List<int> idsRepartos, List<int> idsTiposClientes, List<int> idsDiasDeSemana, List<int> idsEstados, int? diasUltimaEntrega, int? diasUltimoCobro)
        {
            GenerarLayout = false;

            // Same zero-to-null rule as the JSON action, so both outputs apply the same filters.
            if (diasUltimaEntrega.HasValue && diasUltimaEntrega.Value == 0)
            {
                diasUltimaEntrega = null;
            }
            if (diasUltimoCobro.HasValue && diasUltimoCobro.Value == 0)
            {
                diasUltimoCobro = null;
            }

            var excel = this._repReportes.ObtenerEstadosDeCuentasExcel(idsRepartos, idsTiposClientes, idsDiasDeSemana, idsEstados, diasUltimaEntrega, diasUltimoCobro, null);
            return File(excel, "application/octet-stream", "ObtenerEstadosDeCuentasClientes.xlsx");
        }

        [HttpGet]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult DescargarLibroIva(string periodo, string libro, int folio, int centroDeFacturacionId)
        {
            GenerarLayout = false;

            // The repository takes periodo, folio, then libro, which is not the order of this
            // action's parameters.
            var duplicadosPath = this._repReportes.ObtenerLibroIvaPdf(periodo, folio, libro, centroDeFacturacionId);

            // periodo goes into the file name unchanged, unlike the Excel variant below.
            return File(duplicadosPath, "application/octet-stream", "LibroIva_" + periodo + ".pdf");
        }
        [HttpGet]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult ObtenerLibroIvaExcel(string periodo, int centroDeFacturacionId)
        {
            GenerarLayout = false;

            var excel = this._repReportes.ObtenerLibroIvaExcel(periodo, centroDeFacturacionId);
            // Slashes in periodo become dashes so the browser does not read them as path
            // separators. Example: "x/y" gives LibroIva_x-y.xlsx.
            return File(excel, "application/octet-stream", "LibroIva_" + periodo.Replace("/", "-") + ".xlsx");
        }

        [HttpGet]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerPathPdfsDuplicados(string periodo, int centroDeFacturacionId)
        {
            GenerarLayout = false;

            try
            {
                // The repository returns a file name, which is sent as a relative URL under
                // /Archivos/Temp/ for the client to open.
                var result = this._repComprobantes.ObtenerDuplicadoDeComprobantes(periodo, centroDeFacturacionId, CurrentSession);
                return Json(new { value = "/Archivos/Temp/" + result, code = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult ObtenerZipPdfsDuplicados(string periodo, int centroDeFacturacionId)
        {
            GenerarLayout = false;

            var duplicadosPath = this._repComprobantes.ObtenerDuplicadoDeComprobantes(periodo, centroDeFacturacionId, CurrentSession);

            // Uses the same repository result as ObtenerPathPdfsDuplicados but resolves it on disk
            // under the application's Archivos/Temp folder, so File streams the zip from that
            // path.
            var path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Archivos", "Temp", duplicadosPath);

            return File(path, "application/octet-stream", "duplicados_" + periodo + ".zip");
        }

        [HttpGet]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerLibroIva(string periodo, int centroDeFacturacionId)
        {
            GenerarLayout = false;
            try
            {
                // Returns Libro IVA data for one period and billing center without passing the
                // session.
                var result = this._repReportes.ObtenerLibroIva(periodo, centroDeFacturacionId);
                return Json(new { value = result, code = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES_COMISIONES)]
        public JsonResult ObtenerComisiones(DateTime desde, DateTime hasta, List<int> idsRepartos, List<int> idsRepartidores, decimal porcentajeDeduccion)
        {
            GenerarLayout = false;
            try
            {
                // The range bounds go through the GetStartDate and GetEndtDate extensions before
                // the query, as in every DateTime range action below; porcentajeDeduccion is
                // forwarded unchanged.
                var result = this._repReportes.ObtenerComisiones(desde.GetStartDate(), hasta.GetEndtDate(), idsRepartos, idsRepartidores, porcentajeDeduccion);
                return Json(new { value = result, code = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES_COMISIONES)]
        public FileResult ObtenerComisionesExcel(DateTime desde, DateTime hasta, List<int> idsRepartos, List<int> idsRepartidores, decimal porcentajeDeduccion)
        {
            GenerarLayout = false;

            // Same normalized range and filters as ObtenerComisiones, so the file matches the
            // dashboard.
            var excel = this._repReportes.ObtenerComisionesExcel(desde.GetStartDate(), hasta.GetEndtDate(), idsRepartos, idsRepartidores, porcentajeDeduccion);
            return File(excel, "application/octet-stream", "Comisiones.xlsx");
        }

        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES_LIQUIDA)]
        public JsonResult ObtenerLiquidacionesDeArticulosEnvases(DateTime desde, DateTime hasta, List<int> idsRepartidores)
        {
            GenerarLayout = false;
            try
            {
                // Range normalized the same way; only the delivery-person ids filter the result.
                var result = this._repReportes.ObtenerLiquidacionDeArticulosEnvases(desde.GetStartDate(), hasta.GetEndtDate(), idsRepartidores);
                return Json(new { value = result, code = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        
        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES_LIQUIDA)]
        public FileResult ObtenerLiquidacionesDeArticulosEnvasesExcel(DateTime desde, DateTime hasta, List<int> idsRepartos, List<int> idsRepartidores, decimal porcentajeDeduccion)
        {
            GenerarLayout = false;

            var excel = this._repReportes.ObtenerLiquidacionDeArticulosEnvasesExcel(desde.GetStartDate(), hasta.GetEndtDate(), idsRepartidores);
            return File(excel, "application/octet-stream", "LiquidacionesArticulosEnvases.xlsx");
        }



        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES_VC_REP)]
        public JsonResult ObtenerVentasYCobrosPorRepartos(DateTime desde, DateTime hasta, List<int> idsRepartos)
        {
            GenerarLayout = false;
            try
            {
                // Range normalized the same way, filtered by route ids only.
                var result = this._repReportes.ObtenerVentasYCobrosPorRepartos(desde.GetStartDate(), hasta.GetEndtDate(), idsRepartos);
                return Json(new { value = result, code = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }




        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES_VC_REP)]
        public FileResult ObtenerVentasYCobrosPorRepartosExcel(DateTime desde, DateTime hasta, List<int> idsRepartos)
        {
            GenerarLayout = false;

            var excel = this._repReportes.ObtenerVentasYCobrosPorRepartosExcel(desde.GetStartDate(), hasta.GetEndtDate(), idsRepartos);
            return File(excel, "application/octet-stream", "VentasPorRepartos.xlsx");
        }


        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES_ANT_DEU)]
        public JsonResult ObtenerAntiguedadDeDeudaDashboard(List<int> idsRepartos, List<int> idsDiasDeVisitas, List<int>idsTipos, List<int> idsEstados)
        {
            GenerarLayout = false;
            try
            {
                // Filters are lists of ids; binding leaves a list null when the request omits it,
                // and it is passed on as null.
                var result = this._repReportes.ObtenerRepAntiguedadDeDeudaDashboard(idsRepartos, idsDiasDeVisitas, idsTipos, idsEstados);
                return Json(new { value = result, code = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
       

        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES_ANT_DEU)]
        public FileResult ObtenerAntiguedadDeDeudaExcel(List<int> idsRepartos, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados )
        {
            GenerarLayout = false;

            var excel = this._repReportes.ObtenerRepAntiguedadDeDeudaExcel(idsRepartos, idsDiasDeVisitas, idsTipos, idsEstados);
            return File(excel, "application/octet-stream", "antiguedadDeDeuda.xlsx");
        }


        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public JsonResult ObtenerClientesDashboard(List<int> idsRepartos, List<int> idsPromotores, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados, List<int> idsZonas, List<int> idsCiudades, List<int> idsCondicionesIva, DateTime? fechaAltaDesde, DateTime? fechaAltaHasta, DateTime? fechaBajaDesde, DateTime? fechaBajaHasta, bool incluirLista)
        {
            GenerarLayout = false;
            try
            {
                // The true argument is fixed by this action; incluirLista comes from the client
                // and follows it.
                var result = this._repReportes.ObtenerClientes(idsRepartos, idsPromotores, idsDiasDeVisitas, idsTipos, idsEstados, idsZonas, idsCiudades, idsCondicionesIva, fechaAltaDesde, fechaAltaHasta, fechaBajaDesde, fechaBajaHasta, true, incluirLista);
                return Json(new { value = result, code = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        [HttpPost]
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult ObtenerClientesExcel(List<int> idsRepartos, List<int> idsPromotores, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados, List<int> idsZonas, List<int> idsCiudades, List<int> idsCondicionesIva, DateTime? fechaAltaDesde, DateTime? fechaAltaHasta, DateTime? fechaBajaDesde, DateTime? fechaBajaHasta)
        {
            GenerarLayout = false;

            // Same twelve filters as the dashboard, without the two flags.
            var excel = this._repReportes.ObtenerClientesExcel(idsRepartos, idsPromotores, idsDiasDeVisitas, idsTipos, idsEstados, idsZonas, idsCiudades, idsCondicionesIva, fechaAltaDesde, fechaAltaHasta, fechaBajaDesde, fechaBajaHasta);
            return File(excel, "application/octet-stream", "clientes.xlsx");
        }




        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult Reporte(string fechaDesde, String fechaHasta, int clienteId)
        {
            GenerarLayout = false;

            // Here the dates arrive as strings and the string extensions produce the range bounds.
            var desde = fechaDesde.GetStartDate();
            var hasta = fechaHasta.GetEndtDate();

            // Goes through the reports service rather than the repository; its output is the
            // account-statement PDF.
            var cliente = _srvReportes.ObtenerReporteDeCuentaCorriente(clienteId, desde, hasta, this.CurrentSession);

            return File(cliente, "application/octet-stream", "cuentaCorriente.pdf");
        }

        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        [HttpPost]
        public JsonResult GenerarResumenesDeCuenta(DateTime fechaDesde, DateTime fechaHasta, List<int> clientesIds)
        {
            GenerarLayout = false;
            try
            {
                var fechaDesdeFinal = fechaDesde.GetStartDate();
                var fechaHastaFinal = fechaHasta.GetEndtDate();
                // The repository returns a full path to the generated zip of statements for the
                // listed clients.
                string zipPath = this._repReportes.GenerarResumenesDeCuenta(clientesIds, fechaDesdeFinal, fechaHastaFinal, this.CurrentSession);

                // Keeps the text after the last backslash as the file name. Example: a path ending
                // in \ResumenesDeCuenta\r.zip gives r.zip, returned as
                // Archivos/ResumenesDeCuenta/r.zip. A path with no backslash is used whole.
                var nombreArchivoZip = zipPath.Split('\\')[zipPath.Split('\\').Length - 1];
                var result = new { code = 0, fileName = string.Format("Archivos/ResumenesDeCuenta/{0}", nombreArchivoZip) };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        [HttpPost]
        public JsonResult GenerarPDFDeFacturasDeHojaDeRuta(long hojaDeRutaId)
        {
            // Generar pdf de facturas
            GenerarLayout = false;
            try
            {
                // Named arguments include both electronic and manual invoices; the unnamed false
                // is passed as is.
                var facturas = this._repFacturas.generarPDFDeFacturasParaHojaDeRuta(hojaDeRutaId, false,  incluirElectronicas: true, incluirManuales: true, session: CurrentSession);

                // Same last-segment extraction as GenerarResumenesDeCuenta, placed under
                // Archivos/Facturas.
                var nombreArchivoZip = facturas.Split('\\')[facturas.Split('\\').Length - 1];
                var result = new { code = 0, fileName = string.Format("Archivos/Facturas/{0}", nombreArchivoZip) };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Permission differs from the rest of this controller: view FACTURAS with action
        /// GENERAR_PDFS.
        /// </summary>
        [TokenValidation(Vista = "FACTURAS", Accion = "GENERAR_PDFS")]
        [HttpGet]
        public JsonResult GenerarPDFDeComprobantes(String desde, String hasta)
        {
            // Generar pdf de facturas
            GenerarLayout = false;
            try
            {
                // The query strings are converted with ConverToDateTime, and the session goes
                // first in this repository call.
                var facturas = this._repFacturas.generarPDFDeFacturas(CurrentSession, desde.ConverToDateTime(), hasta.ConverToDateTime());

                var nombreArchivoZip = facturas.Split('\\')[facturas.Split('\\').Length - 1];
                var result = new { code = 0, fileName = string.Format("Archivos/Facturas/{0}", nombreArchivoZip) };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { code = 1, msg = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// The client posts the rows back, and they are serialized to CSV as received; no
        /// repository is consulted.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult GetLivroIVACSV(List<VIEW_LibroAfip_DTO> comprobantes)
        {
            GenerarLayout = false;

            byte[] bytes = comprobantes.SerializeAsCsv();

            return File(bytes, "text/csv", "export.csv");
        }
        /// <summary>
        /// Same echo-to-CSV pattern, for delivered-article rows.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult GetArticulosEntregadosCSV(List<REP_ArticulosEntregados_DTO> articulosEntregados)
        {
            GenerarLayout = false;

            byte[] bytes = articulosEntregados.SerializeAsCsv();

            return File(bytes, "text/csv", "export.csv");
        }
        /// <summary>
        /// Same echo-to-CSV pattern, for invoice rows; all three downloads are named export.csv.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult GetFacturasCSV(List<REP_Facturas_DTO> facturas)
        {
            GenerarLayout = false;

            byte[] bytes = facturas.SerializeAsCsv();

            return File(bytes, "text/csv", "export.csv");
        }

        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult ObtenerComprobantesParaExportar(string periodo, int centroDeFacturacionId )
        {
            GenerarLayout = false;

            // Bytes of the fiscal-voucher files for one period and billing center, downloaded
            // under the name comprobantes_ followed by the period and .zip.
            byte[] bytes = this._repComprobantes.ObtenerArchivosDeComprobantesFiscales(periodo, centroDeFacturacionId, CurrentSession);

            return File(bytes, "text/csv", "comprobantes_" + periodo + ".zip");
        }

        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult ObtenerFacturasParaPagoMisCuentaParaExportar()
        {
            GenerarLayout = false;

            // The repository builds the whole file; this action only picks the download name.
            byte[] bytes = this._repAgenciasDeCobros.ObtenerArchivoParaPagoMisCuentas();
            // A company code from the context configuration goes into the file name.
            var empresa = ValoresDeContexto.ObtenerValorDeConfiguracion("PAGOMISCUENTAS_EMPRESA", "5866");
            // Name pattern is FAC, the company code, a dot, then a six-digit day-month-year stamp
            // from Misc.DateNow.
            return File(bytes, "text/csv", "FAC" + empresa + "." + Misc.DateNow().ToString("ddMMyy"));
        }



        /// <summary>
        /// Genera el pdf con las alertas de fallas de los clientes asociados a la ruta
        /// </summary>
        /// <param name="hojaDeRutaId"></param>
        [TokenValidation(Vista = VistasNavegacion.REPORTES)]
        public FileResult ObtenerPdfAlertasClientesHojaDeRutas(long hojaDeRutaId)
        {
            GenerarLayout = false;

            // PDF of alerts for the clients on one route sheet.
            var duplicadosPath = this._repReportes.ObtenerPdfAlertasClientesHojaDeRuta(hojaDeRutaId, CurrentSession);

            // Served as application/pdf, unlike the octet-stream downloads, and named alertas_
            // followed by the route-sheet id.
            return File(duplicadosPath, "application/pdf", "alertas_" + hojaDeRutaId + ".pdf");
        }

        /// <summary>
        /// Guarded by the CLIENTES view rather than REPORTES, so it is reachable from the client
        /// screens.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.CLIENTES)]
        public FileResult ReporteConsumosCobros(int clienteId, string desde, string hasta)
        {
            GenerarLayout = false;

            var desdeDate = desde.ConverToDateTime();
            var hastaDate = hasta.ConverToDateTime();

            var duplicadosPath = this._repReportes.ObtenerResumenDeCuentaConsumosCobros(clienteId, desdeDate, hastaDate, CurrentSession);

            // The dates are formatted with dashes so the file name holds no slashes; it carries
            // the client id and both dates.
            return File(duplicadosPath, "application/pdf", $"resumen_{clienteId}_{desdeDate.ToString("dd-MM-yyyy")}_{hastaDate.ToString("dd-MM-yyyy")}.pdf");
        }

        /// <summary>
        /// Also guarded by CLIENTES, with the same string-date handling as ReporteConsumosCobros.
        /// </summary>
        [TokenValidation(Vista = VistasNavegacion.CLIENTES)]
        public FileResult ReporteFacturasYCobros(int clienteId, string desde, string hasta)
        {
            GenerarLayout = false;

            var desdeDate = desde.ConverToDateTime();
            var hastaDate = hasta.ConverToDateTime();

            var duplicadosPath = this._repReportes.ObtenerReporteDeFacturasYCobros(clienteId, desdeDate, hastaDate, CurrentSession);

            // Same naming scheme as the consumption summary, with a facturas_cobros_ prefix.
            return File(duplicadosPath, "application/pdf", $"facturas_cobros_{clienteId}_{desdeDate.ToString("dd-MM-yyyy")}_{hastaDate.ToString("dd-MM-yyyy")}.pdf");
        }
    }
}
