/*
 * Serves the technical-service screens of an ASP.NET MVC front end. HttpGet page actions set the
 * selected menu option and navigation codes and then return a view. JSON actions give the pages
 * their lookup data and carry out searching, planning, visit ordering, closing, sanitization,
 * maintenance, cost transfer and dispenser-state changes. Lookup actions fetch several satellite
 * tables in one call and split the rows in memory by tablaSatelites_id, alongside technician lists
 * by role, delivery routes and articles. Write and search actions parse date strings and then call
 * either the technical-service service or its repository directly, passing the current session.
 * Every JSON action clears GenerarLayout and turns any exception into a result_error payload
 * carrying the message, so callers must check the success field rather than the HTTP status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.BackEnd.DataRepository.Implementations;
using DalveDor.BackEnd.Security.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using System.Transactions;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// Gets every collaborator through its constructor. The security, menu, general-service and
    /// user-repository fields it sets are not declared in this class, so they come from
    /// BaseController; the other five are declared below.
    /// </summary>
    public class ServiciosTecnicosController : BaseController
    {
        #region Atributos

        /// <summary>
        /// Source of user lists filtered by role. Most actions use it for the technician dropdowns,
        /// and GetDataForReplanificacion uses it for the telephonist list.
        /// </summary>
        private IService_Usuario _srvUsuarios;
        /// <summary>
        /// Service layer for technical orders: reading one order, searching, planning, removing
        /// planning, ordering visits, editing, sanitization lists and create-and-close go through
        /// it.
        /// </summary>
        private IService_ServicioTecnico _srvServicioTecnico;
        /// <summary>
        /// Repository that several actions call directly, without the service layer: closing,
        /// creating, cancelling, maintenance, workshop data, measurements, cost transfer and
        /// dispenser-state changes.
        /// </summary>
        private IRepository_ServicioTecnico _repServicioTecnico;
        /// <summary>
        /// Supplies the full list of delivery routes, with no filter, to the index and replanning
        /// lookups.
        /// </summary>
        private IRepository_Repartos _repRepartos;
        /// <summary>
        /// Queried only by article type for the maintenance form: type 3 fills the spare-parts list
        /// and type 4 the modalities list.
        /// </summary>
        private IRepository_Articulos _repArticulos;

        #endregion

        #region Constructores

        /// <summary>
        /// Stores each dependency exactly as given, with no null checks. A null collaborator only
        /// shows up when an action first calls it, and that action's catch then returns it as an
        /// error payload.
        /// </summary>
        public ServiciosTecnicosController(IService_Security srvSecurity, IRepository_Usuarios repUsuarios, IService_Menu srvMenu, IService_General srvGeneral, IService_Usuario srvUsuarios, IService_ServicioTecnico srvServicioTecnico, IRepository_ServicioTecnico repServicioTecnico, IRepository_Repartos repRepartos, IRepository_Articulos repArticulos)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvUsuarios = srvUsuarios;
            _srvServicioTecnico = srvServicioTecnico;
            _repServicioTecnico = repServicioTecnico;
            _repRepartos = repRepartos;
            _repArticulos = repArticulos;
            _repUsuarios = repUsuarios;
        }

        #endregion

        #region Acciones

        /// <summary>
        /// Page actions like this one only record the highlighted option and the navigation trail
        /// and return the view. The data a page displays is fetched separately from the JSON
        /// actions further down.
        /// </summary>
        [HttpGet]
        [TokenValidation("SER_TEC_ORDENES")]
        public ActionResult Index()
        {
            this.CodigoOpcionSeleccionada = "SER_TEC_ORDENES";
            this.CodigosOpcionNavegacion = new string[] { "HOME", "SER_TEC_ORDENES" };
            return View();
        }

        /// <summary>
        /// Shares its name with the POST OrdenarVisitas below, and the HttpGet and HttpPost
        /// attributes decide which one a request reaches. The selected option is HOME, while the
        /// token code is SER_TEC_ORDENES.
        /// </summary>
        [HttpGet]
        [TokenValidation("SER_TEC_ORDENES")]
        public ActionResult OrdenarVisitas()
        {
            this.CodigoOpcionSeleccionada = "HOME";
            this.CodigosOpcionNavegacion = new string[] { "HOME", "SER_TEC_ORDENES" };
            return View();
        }

        [HttpGet]
        [TokenValidation("SER_TEC_ORDENES")]
        public ActionResult Sanitizaciones()
        {
            this.CodigoOpcionSeleccionada = "SER_TEC_ORDENES";
            this.CodigosOpcionNavegacion = new string[] { "HOME", "SER_TEC_ORDENES" };
            return View();
        }

        /// <summary>
        /// The edit, view, close, create and new-maintenance pages from here down all validate
        /// against HOME and put only HOME in the navigation trail.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public ActionResult Editar()
        {
            this.CodigoOpcionSeleccionada = "HOME";
            this.CodigosOpcionNavegacion = new string[] { "HOME" };
            return View();
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public ActionResult Ver()
        {
            this.CodigoOpcionSeleccionada = "HOME";
            this.CodigosOpcionNavegacion = new string[] { "HOME" };
            return View();
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public ActionResult Cerrar()
        {
            this.CodigoOpcionSeleccionada = "HOME";
            this.CodigosOpcionNavegacion = new string[] { "HOME" };
            return View();
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public ActionResult Crear()
        {
            this.CodigoOpcionSeleccionada = "HOME";
            this.CodigosOpcionNavegacion = new string[] { "HOME" };
            return View();
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public ActionResult NuevoMantenimiento()
        {
            this.CodigoOpcionSeleccionada = "HOME";
            this.CodigosOpcionNavegacion = new string[] { "HOME" };
            return View();
        }

        /// <summary>
        /// Builds a three-level trail in which the workshop option sits under the orders option.
        /// </summary>
        [HttpGet]
        [TokenValidation("SER_TEC_TALLER")]
        public ActionResult DashboardTaller()
        {
            this.CodigoOpcionSeleccionada = "SER_TEC_TALLER";
            this.CodigosOpcionNavegacion = new string[] { "HOME", "SER_TEC_ORDENES", "SER_TEC_TALLER" };
            return View();
        }

        /// <summary>
        /// GET twin of the POST BuscarMantenimientos search. The token code is the workshop one,
        /// while the selected option and the trail use the orders code, with SER_TEC_ORDENES listed
        /// twice.
        /// </summary>
        [HttpGet]
        [TokenValidation("SER_TEC_TALLER")]
        public ActionResult BuscarMantenimientos()
        {
            this.CodigoOpcionSeleccionada = "SER_TEC_ORDENES";
            this.CodigosOpcionNavegacion = new string[] { "HOME", "SER_TEC_ORDENES", "SER_TEC_ORDENES" };
            return View();
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult GetDataForIndex()
        {
            // Every JSON action clears GenerarLayout as its first step, before anything inside the
            // try can throw.
            GenerarLayout = false;

            try
            {
                List<RepartoDTO> repartos = _repRepartos.ObtenerRepartos();

                // A single lookup call fetches all three satellite tables, and the rows come back
                // mixed. The lines below split them by tablaSatelites_id, so a table with no rows
                // simply gives an empty list.
                List<ValoresTablasSateliteDTO> valores = _srvGeneral.ObtenerValoresSatelites(new List<int> { TABLA_Sintomas_Serv_Tec, TABLA_Soluciones_Serv_Tec, TABLA_Estados_Serv_Tec }, CurrentToken);
                List<ValoresTablasSateliteDTO> sintomas = valores.Where(x => x.tablaSatelites_id == TABLA_Sintomas_Serv_Tec).ToList();
                List<ValoresTablasSateliteDTO> soluciones = valores.Where(x => x.tablaSatelites_id == TABLA_Soluciones_Serv_Tec).ToList();
                List<ValoresTablasSateliteDTO> estados = valores.Where(x => x.tablaSatelites_id == TABLA_Estados_Serv_Tec).ToList();

                // AllowGet is required for a JsonResult answering a GET request, because ASP.NET
                // MVC otherwise refuses to send it; the POST actions pass it too. The property
                // names of the anonymous object become the JSON keys the page reads.
                return Json(new { success = result_ok, repartos, sintomas, soluciones, estados }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Any failure, whether in a lookup or in the filtering, comes back as an ordinary
                // JSON response with success set to result_error and the exception message. Every
                // JSON action in this controller follows the same pattern.
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult GetDataForOrdenarVisitas()
        {
            GenerarLayout = false;

            try
            {
                // The technician list is made of the users holding ROL_Tecnico. Role and satellite
                // lookups take CurrentToken, while calls about technical orders take
                // CurrentSession.
                List<View_UsuariosXRol_DTO> tecnicos = _srvUsuarios.ObtenerUsuariosPorRol(ROL_Tecnico, CurrentToken);
                return Json(new { success = result_ok, tecnicos = tecnicos }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult GetDataForSanitizaciones()
        {
            GenerarLayout = false;

            try
            {
                // Only the dispenser-condition table is requested, yet the rows are still filtered
                // by table id, the same way the multi-table lookups do.
                List<ValoresTablasSateliteDTO> valores = _srvGeneral.ObtenerValoresSatelites(new List<int> { TABLA_CondicionesDispensers }, CurrentToken);
                List<ValoresTablasSateliteDTO> condiciones = valores.Where(x => x.tablaSatelites_id == TABLA_CondicionesDispensers).ToList();

                List<View_UsuariosXRol_DTO> tecnicos = _srvUsuarios.ObtenerUsuariosPorRol(ROL_Tecnico, CurrentToken);

                return Json(new { success = result_ok, condiciones = condiciones, tecnicos = tecnicos }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult GetDataForEditar(long servicioTecnicoId)
        {
            GenerarLayout = false;

            try
            {
                // Reads the order through the service with CurrentSession, while the symptom list
                // beside it is fetched with CurrentToken.
                var servicioTecnico = _srvServicioTecnico.ObtenerServicioTecnico(servicioTecnicoId, CurrentSession);

                // Only one table is requested here, so the list is returned as it comes, without
                // the split by table id that the other lookups do.
                List<ValoresTablasSateliteDTO> sintomas = _srvGeneral.ObtenerValoresSatelites(new List<int> { TABLA_Sintomas_Serv_Tec }, CurrentToken);

                return Json(new { success = result_ok, servicioTecnico, sintomas }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult GetDataForCreate()
        {
            GenerarLayout = false;

            try
            {
                // Fetches four tables in one call: symptoms, priorities, assignment reasons and
                // time slots.
                List<ValoresTablasSateliteDTO> valores = _srvGeneral.ObtenerValoresSatelites(new List<int>
                {
                    TABLA_Sintomas_Serv_Tec, TABLA_PrioridadesDeServiciosTecnico, TABLA_MotivosDeAsignacion, TABLA_FranjasHorarias
                }, CurrentToken);

                List<ValoresTablasSateliteDTO> sintomas = valores.Where(x => x.tablaSatelites_id == TABLA_Sintomas_Serv_Tec).ToList();
                List<ValoresTablasSateliteDTO> prioridades = valores.Where(x => x.tablaSatelites_id == TABLA_PrioridadesDeServiciosTecnico).ToList();
                List<ValoresTablasSateliteDTO> motivosAsignacion = valores.Where(x => x.tablaSatelites_id == TABLA_MotivosDeAsignacion).ToList();
                List<ValoresTablasSateliteDTO> FranjasHorarias = valores.Where(x => x.tablaSatelites_id == TABLA_FranjasHorarias).ToList();

                // The time-slot list goes out under the key FranjasHorarias, capitalised unlike
                // the other keys, so the page must read that exact name.
                return Json(new { success = result_ok, sintomas = sintomas, prioridades = prioridades, motivosAsignacion = motivosAsignacion, FranjasHorarias= FranjasHorarias }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult GetDataForCerrar(long servicioTecnicoId)
        {
            GenerarLayout = false;

            try
            {
                // The close form needs the order itself, the technician list, and the solution and
                // closing-reason tables.
                var servicioTecnico = _srvServicioTecnico.ObtenerServicioTecnico(servicioTecnicoId, CurrentSession);
                List<View_UsuariosXRol_DTO> tecnicos = _srvUsuarios.ObtenerUsuariosPorRol(ROL_Tecnico, CurrentToken);

                List<ValoresTablasSateliteDTO> valores = _srvGeneral.ObtenerValoresSatelites(new List<int> { TABLA_Soluciones_Serv_Tec, TABLA_Motivos_Cierre_Serv_Tec }, CurrentToken);
                List<ValoresTablasSateliteDTO> soluciones = valores.Where(x => x.tablaSatelites_id == TABLA_Soluciones_Serv_Tec).ToList();
                List<ValoresTablasSateliteDTO> motivos = valores.Where(x => x.tablaSatelites_id == TABLA_Motivos_Cierre_Serv_Tec).ToList();

                // The closing reasons are sent under the key motivosCierre, not under the name of
                // the local variable.
                return Json(new { success = result_ok, servicioTecnico, soluciones = soluciones, motivosCierre = motivos, tecnicos = tecnicos }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// esTaller is nullable. A missing or false value returns the full lists, and only true
        /// narrows them for the workshop.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult GetDataForNuevoMantenimiento(bool? esTaller)
        {
            GenerarLayout = false;

            try
            {
                List<View_UsuariosXRol_DTO> tecnicos = _srvUsuarios.ObtenerUsuariosPorRol(ROL_Tecnico, CurrentToken);
                List<VIEW_Articulos_DTO> repuestos = _repArticulos.ObtenerArticulosPorTipo(3);
                List<VIEW_Articulos_DTO> modalidades = _repArticulos.ObtenerArticulosPorTipo(4);
                // Each of the four article ids comes from configuration with "0" as the fallback.
                // Convert.ToInt32 throws on a non-numeric setting, and the catch turns that into
                // an error response. All four ids are also sent to the page.
                var articuloIdInstalacion = Convert.ToInt32(ValoresDeContexto.ObtenerValorDeConfiguracion("ART_ID_INSTALACION", "0"));
                var articuloIdDesistalacion = Convert.ToInt32(ValoresDeContexto.ObtenerValorDeConfiguracion("ART_ID_DESINSTALACION", "0"));
                var articuloIdReubicacion = Convert.ToInt32(ValoresDeContexto.ObtenerValorDeConfiguracion("ART_ID_REUBICACION", "0"));
                var articuloIdSanitizacion = Convert.ToInt32(ValoresDeContexto.ObtenerValorDeConfiguracion("ART_ID_SANITIZACION", "0"));

                List<ValoresTablasSateliteDTO> valores = _srvGeneral.ObtenerValoresSatelites(new List<int> { TABLA_Sintomas_Serv_Tec, TABLA_AccionesSobreDispensers }, CurrentToken);
                List<ValoresTablasSateliteDTO> sintomas = valores.Where(x => x.tablaSatelites_id == TABLA_Sintomas_Serv_Tec).ToList();
                List<ValoresTablasSateliteDTO> acciones = valores.Where(x => x.tablaSatelites_id == TABLA_AccionesSobreDispensers).ToList();

                // Worked example of the workshop filter: with symptom valor_ids 1 to 7, only 3, 4
                // and 7 remain. Actions lose ids 1, 2 and 5. Modalities lose the installation,
                // uninstallation and relocation articles but keep the sanitization one. An id that
                // resolves to 0 removes only an article whose id is 0.
                if (esTaller.HasValue && esTaller.Value)
                {
                    sintomas = sintomas.Where(x => x.valor_ids != 1 && x.valor_ids != 2 && x.valor_ids != 6 && x.valor_ids != 5).ToList();

                    modalidades = modalidades.Where(x => x.id != articuloIdInstalacion && x.id != articuloIdDesistalacion && x.id != articuloIdReubicacion).ToList();

                    // The exclusion list is built once and then checked for each action with
                    // Contains.
                    var excluir = new List<int> { 1, 2, 5 };
                    acciones = acciones.Where(x => !excluir.Contains(x.valor_ids)).ToList();
                }

                return Json(new { success = result_ok, tecnicos, sintomas, acciones, repuestos, modalidades, articuloIdInstalacion, articuloIdDesistalacion, articuloIdReubicacion, articuloIdSanitizacion }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Lookups for the maintenance list: technicians plus four tables fetched in one call and
        /// split by table id.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult GetDataForMantenimientoIndex()
        {
            GenerarLayout = false;

            try
            {
                List<View_UsuariosXRol_DTO> tecnicos = _srvUsuarios.ObtenerUsuariosPorRol(ROL_Tecnico, CurrentToken);
                List<ValoresTablasSateliteDTO> valores = _srvGeneral.ObtenerValoresSatelites(new List<int> { TABLA_Sintomas_Serv_Tec, TABLA_Soluciones_Serv_Tec, TABLA_CondicionesDispensers, TABLA_UbicacionesDispensers }, CurrentToken);
                List<ValoresTablasSateliteDTO> sintomas = valores.Where(x => x.tablaSatelites_id == TABLA_Sintomas_Serv_Tec).ToList();
                List<ValoresTablasSateliteDTO> soluciones = valores.Where(x => x.tablaSatelites_id == TABLA_Soluciones_Serv_Tec).ToList();
                List<ValoresTablasSateliteDTO> condiciones = valores.Where(x => x.tablaSatelites_id == TABLA_CondicionesDispensers).ToList();
                List<ValoresTablasSateliteDTO> ubicaciones = valores.Where(x => x.tablaSatelites_id == TABLA_UbicacionesDispensers).ToList();

                return Json(new { success = result_ok, tecnicos, sintomas, soluciones, condiciones, ubicaciones }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult GetDataForReplanificacion()
        {
            GenerarLayout = false;

            try
            {
                // This list uses the telephonists' role, while the technician lists elsewhere in
                // this controller use the technicians' role.
                List<View_UsuariosXRol_DTO> usuarios = _srvUsuarios.ObtenerUsuariosPorRol(ROL_Telefonistas, CurrentToken);
                // Routes come unfiltered from the route repository, and time slots are sent under
                // FranjasHorarias, as in GetDataForCreate.
                List<RepartoDTO> repartos = _repRepartos.ObtenerRepartos();
                List<ValoresTablasSateliteDTO> valores = _srvGeneral.ObtenerValoresSatelites(new List<int> { TABLA_FranjasHorarias }, CurrentToken);
                List<ValoresTablasSateliteDTO> FranjasHorarias = valores.Where(x => x.tablaSatelites_id == TABLA_FranjasHorarias).ToList();

                return Json(new { success = result_ok, usuarios, FranjasHorarias, repartos }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// The payload holds only the technician list, the same shape GetDataForOrdenarVisitas
        /// returns.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult GetDataForBuscarMantenimientos()
        {
            GenerarLayout = false;

            try
            {
                List<View_UsuariosXRol_DTO> tecnicos = _srvUsuarios.ObtenerUsuariosPorRol(ROL_Tecnico, CurrentToken);
                return Json(new { success = result_ok, tecnicos = tecnicos }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// sintomasIds, repartoId and estadoId are passed on as bound, so the service sees null for
        /// any that the page leaves out. The service takes the two flags before estadoId, which is
        /// a different order from this signature.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult BuscarServiciosTecnicos(List<int> sintomasIds, int? repartoId, string fechaPlanificadoDesde, string fechaPlanificadoHasta, string fechaCreadoDesde, string fechaCreadoHasta, int? estadoId, bool soloAbiertos, bool soloNoPlanificados)
        {
            GenerarLayout = false;

            try
            {

                // Empty planned-date strings become null, which leaves that bound open. The planned
                // range runs from the start of "desde" to the end of "hasta", as the sanitization and
                // maintenance searches do. The creation dates are passed through ConverToDateTime
                // whether or not they are empty.
                var serviciosTecnicos = _srvServicioTecnico.BuscarServiciosTecnicos(sintomasIds, repartoId,
                    !string.IsNullOrEmpty(fechaPlanificadoDesde) ? (DateTime?)fechaPlanificadoDesde.GetStartDate() : null,
                    !string.IsNullOrEmpty(fechaPlanificadoHasta) ? (DateTime?)fechaPlanificadoHasta.GetEndtDate() : null,
                    fechaCreadoDesde.ConverToDateTime(), fechaCreadoHasta.ConverToDateTime(), soloAbiertos, soloNoPlanificados, estadoId, CurrentSession);
                return Json(new { success = result_ok, serviciosTecnicos }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Assigns the selected orders to a route and a date in one service call. An empty fecha
        /// plans with a null date, and the fourth argument is always null from here.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult Planificar(List<long> serviciosTecnicosIds, int repartoId, string fecha)
        {
            GenerarLayout = false;

            try
            {
                DateTime? fch = !string.IsNullOrEmpty(fecha) ? (DateTime?)fecha.ConverToDateTime() : null;
                _srvServicioTecnico.PlanificarServiciosTecnicos(serviciosTecnicosIds, repartoId, fch, null, CurrentSession);
                // Echoes the request values back rather than reloading the orders.
                return Json(new { success = result_ok, serviciosTecnicosIds, repartoId, fecha }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Removes planning from the listed orders in one service call, and the response only
        /// echoes the ids.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult QuitarPlanificacion(List<long> serviciosTecnicosIds)
        {
            GenerarLayout = false;

            try
            {
                _srvServicioTecnico.QuitarPlanificacionServiciosTecnicos(serviciosTecnicosIds, CurrentSession);
                return Json(new { success = result_ok, serviciosTecnicosIds }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// fecha goes through ConverToDateTime with no empty check, unlike Planificar, and the
        /// results are sent under the key clientes.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult ObtenerServiciosTecnicosParaOrdenar(int tecnicoId, string fecha)
        {
            GenerarLayout = false;

            try
            {
                var serviciosTecnicos = _srvServicioTecnico.ObtenerServiciosTecnicosParaOrdenar(tecnicoId, fecha.ConverToDateTime(), CurrentSession);
                return Json(new { success = result_ok, clientes = serviciosTecnicos }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Saves the visit order of one technician for one day, after the loop below has stamped
        /// every posted item.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult OrdenarVisitas(List<OrdenClienteServicioTecnico_DTO> clientes, int tecnicoId, string fechaVisita)
        {
            GenerarLayout = false;

            try
            {
                // Every posted item gets the same planned date and technician before saving. The
                // objects are changed in place and then echoed back. A null clientes list makes
                // the loop throw, which ends in the error payload.
                foreach (var item in clientes)
                {
                    // The date string is converted again on each pass, always to the same value.
                    item.FechaPlanificada = fechaVisita.ConverToDateTime();
                    item.TecnicoId = tecnicoId;
                }

                _srvServicioTecnico.OrdenarVisitasServiciosTecnicos(clientes, CurrentSession);
                return Json(new { success = result_ok, clientes, tecnicoId, fechaVisita }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// The search window runs from the start of fechaDesde to the end of fechaHasta, and both
        /// strings are converted even if empty. This search goes through the service, while the
        /// per-client version below goes straight to the repository.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult ObtenerDispensersParaSanitizar(string fechaDesde, string fechaHasta, bool soloSinPlanificar, int? condicion, int? cliente)
        {
            GenerarLayout = false;

            try
            {
                var dispensers = _srvServicioTecnico.ObtenerDispenserParaSanitizacion(fechaDesde.GetStartDate(), fechaHasta.GetEndtDate(), condicion, soloSinPlanificar, cliente, CurrentSession);
                return Json(new { success = result_ok, dispensers }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Takes the same five filters as the dispenser search but returns clients that have
        /// dispensers to sanitize, read directly from the repository.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult ObtenerClientesParaSanitizar(string fechaDesde, string fechaHasta, bool soloSinPlanificar, int? condicion, int? cliente)
        {
            GenerarLayout = false;

            try
            {
                var clientes = _repServicioTecnico.ObtenerClientesConDispensersParaSanitizacion(fechaDesde.GetStartDate(), fechaHasta.GetEndtDate(), condicion, soloSinPlanificar, cliente, CurrentSession);
                return Json(new { success = result_ok, clientes }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Closes an order in the repository with the chosen solutions, the closing reason and the
        /// optional installed and removed dispensers. tecnicoId is passed after motivoDeCierreIds,
        /// not in the order of this signature, and the returned order is sent back.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult CerrarServicioTecnico(long servicioTecnicoId, List<int> solucionesIds, int tecnicoId, int? dispenserInstaladoId, int? dispenserQuitadoId, string comentarios, int motivoDeCierreIds)
        {
            GenerarLayout = false;

            try
            {
                var servicioTecnico = _repServicioTecnico.CerrarServicioTecnico(servicioTecnicoId, solucionesIds, dispenserInstaladoId, dispenserQuitadoId, comentarios, motivoDeCierreIds, tecnicoId, CurrentSession);
                return Json(new { success = result_ok, servicioTecnico }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Creates and closes an order for a client and dispenser in one service call. It takes the
        /// same closing data as CerrarServicioTecnico except the closing reason, with
        /// usuarioTecnicoId as the technician.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult CrearYCerrarServicioTecnico(int clienteId, int dispenserId, List<int> solucionesIds, int? dispenserInstaladoId, int? dispenserQuitadoId, string comentarios, int usuarioTecnicoId)
        {
            GenerarLayout = false;

            try
            {
                var servicioTecnico = _srvServicioTecnico.CrearYCerrarServicioTecnico(clienteId, dispenserId, solucionesIds, dispenserInstaladoId, dispenserQuitadoId, comentarios, usuarioTecnicoId, CurrentSession);
                return Json(new { success = result_ok, servicioTecnico }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Here fecha and tecnicoId are bound as nullable values and passed to the service as they
        /// arrive, while the per-client variant below requires a date.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult GenerarServiciosTecnicosParaSanitizaciones(List<int> dispensersIds, DateTime? fecha, int? tecnicoId)
        {
            GenerarLayout = false;

            try
            {
                var dispensers = _srvServicioTecnico.GenerarServiciosTecnicosParaSanitizaciones(dispensersIds, fecha, tecnicoId, CurrentSession);
                return Json(new { success = result_ok, dispensers }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult GenerarServiciosTecnicosParaSanitizacionesPorClientes(List<ClienteParaSanitizacion_DTO> clientes, DateTime? fecha)
        {
            GenerarLayout = false;

            try
            {
                // The date check throws inside the try, so its message reaches the page through
                // the same error payload as any other failure, and the repository is never called.
                if (!fecha.HasValue)
                {
                    throw new Exception("Debe seleccionar una fecha válida");
                }

                _repServicioTecnico.GenerarServiciosTecnicosParaSanitizaciones(clientes, fecha.Value, CurrentSession);
                return Json(new { success = result_ok }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Saves the edited order through the service and echoes the posted object back.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult EditarServicioTecnico(ServicioTecnico_DTO servicioTecnico)
        {
            GenerarLayout = false;

            try
            {
                _srvServicioTecnico.EditarServicioTecnico(servicioTecnico, CurrentSession);
                return Json(new { success = result_ok, servicioTecnico }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult CrearServicioTecnico(ServicioTecnico_DTO servicioTecnico, List<DispensersAsociadosAServiciosTecnicos_DTO> dispensersAsociados)
        {
            GenerarLayout = false;

            try
            {
                // The model binder leaves this list null when no associated dispensers are posted.
                // An empty list is substituted, so the repository always receives a list.
                if (dispensersAsociados == null)
                {
                    dispensersAsociados = new List<DispensersAsociadosAServiciosTecnicos_DTO>();
                }

                // The fourth argument is null here, as it is in the maintenance and cancel calls
                // below.
                _repServicioTecnico.Create_ServicioTecnico(servicioTecnico, dispensersAsociados, null, CurrentSession);
                return Json(new { success = result_ok, servicioTecnico }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// POST action that returns only the order, whereas the GET ObtenerServicioTecnico below
        /// also adds its associated dispensers.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult ObtenerDetalleServicioTecnico(long servicioTecnicoId)
        {
            GenerarLayout = false;

            try
            {
                var servicioTecnico = _srvServicioTecnico.ObtenerServicioTecnico(servicioTecnicoId, CurrentSession);
                return Json(new { success = result_ok, servicioTecnico }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerServicioTecnico(long servicioTecnicoId)
        {
            GenerarLayout = false;

            try
            {
                var servicioTecnico = _srvServicioTecnico.ObtenerServicioTecnico(servicioTecnicoId, CurrentSession);
                // Makes two separate reads with the same id, and both results go out together in
                // one payload.
                var dispensersAsociados = _repServicioTecnico.ObtenerDispensersAsociadosDeServicioTecnico(servicioTecnicoId, CurrentSession);

                return Json(new { success = result_ok, servicioTecnico, dispensersAsociados }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// servicioTecnicoId and pasarAObservacion are nullable, so the repository receives null
        /// when the page omits them; the posted maintenance is echoed back.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult CrearMantenimiento(MantenimientoDeDispensers_DTO mantenimiento, long? servicioTecnicoId, bool? pasarAObservacion)
        {
            GenerarLayout = false;

            try
            {
                _repServicioTecnico.Create_Mantenimiento(mantenimiento, servicioTecnicoId, pasarAObservacion, null, CurrentSession);
                return Json(new { success = result_ok, mantenimiento }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Cancels the order in the repository, with null as the third argument, and echoes the
        /// posted order.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult CancelarServicioTecnico(ServicioTecnico_DTO servicioTecnico)
        {
            GenerarLayout = false;

            try
            {
                _repServicioTecnico.CancelarServicioTecnico(servicioTecnico, null, CurrentSession);
                return Json(new { success = result_ok, servicioTecnico }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// dispenserId is a long here, while the workshop dispenser actions further down take an
        /// int.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerMantenimientosPorDispenser(long dispenserId)
        {
            GenerarLayout = false;

            try
            {
                var mantenimientos = _repServicioTecnico.ObtenerMantenimientosPorDispenser(dispenserId, null, CurrentSession);
                return Json(new { success = result_ok, mantenimientos }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Counts the day's orders per time slot.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerCantidadServiciosTecnicosPorFecha(string fecha)
        {
            GenerarLayout = false;

            try
            {
                // Worked example: five orders on the day, three in slot 1 and two in slot 2, give
                // two entries with cantidad 3 and 2. Each slot name is taken from the first order
                // of its group, and slots with no orders do not appear.
                var resultado = _repServicioTecnico.ObtenerServiciosTecnicosPorFecha(fecha.GetStartDate()).GroupBy(x => x.franjaHoraria_ids)
                    .Select(s => new { franjaHoraria_ids = s.Key, franjaHoraria = s.First().franjaHoraria, cantidad = s.Count() }).ToList();

                return Json(new { success = result_ok, serviciosTecnicos = resultado }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// fecha is converted directly to a non-nullable DateTime with no empty check. The time
        /// slot is required and the telephonist id is optional, and the repository's returned order
        /// is sent under the key servicioTecnico.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult ReplanificarServicioTecnico(long servicioTecnicoId, int repartoId, string fecha, int franjaHoraria_ids, int? usuarioTelefonistaId)
        {
            GenerarLayout = false;

            try
            {
                System.DateTime fechaPlanificar = fecha.ConverToDateTime();
                var resultado = _repServicioTecnico.RePlanificarServiciosTecnico(servicioTecnicoId, repartoId, fechaPlanificar, franjaHoraria_ids, usuarioTelefonistaId, CurrentSession);
                return Json(new { success = result_ok, servicioTecnico = resultado }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Reads one maintenance record with its detail by id. This repository call receives
        /// neither the session nor the token.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerMantenimientoDeDispenser(long mantenimientoId)
        {
            GenerarLayout = false;

            try
            {
                var mantenimiento = _repServicioTecnico.ObtenerDetalleDeMantenimiento(mantenimientoId);
                return Json(new { success = result_ok, mantenimiento }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Workshop dashboard data, guarded by the workshop token code and read with no session or
        /// token argument.
        /// </summary>
        [HttpGet]
        [TokenValidation("SER_TEC_TALLER")]
        public JsonResult ObtenerDatosDeTaller()
        {
            GenerarLayout = false;

            try
            {
                var data = _repServicioTecnico.ObtenerDatosDeTaller();
                return Json(new { data, success = result_ok }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Returns the measurement-parameter table as one list under data, without splitting it by
        /// table id.
        /// </summary>
        [HttpGet]
        [TokenValidation("SER_TEC_TALLER")]
        public JsonResult ObtenerParametrosParaMediciones()
        {
            GenerarLayout = false;

            try
            {
                var valorData = _srvGeneral.ObtenerValoresSatelites(new List<int> { TABLA_ParametrosMedicionesDispenser }, CurrentToken);

                return Json(new { data = valorData, success = result_ok }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Stores the posted measurements for one dispenser. The third argument is always true from
        /// this action.
        /// </summary>
        [HttpPost]
        [TokenValidation("SER_TEC_TALLER")]
        public JsonResult GuardarMedicionesDeDispenser(List<MedicionesDeMantenimiento_DTO> mediciones, int dispenserId)
        {
            GenerarLayout = false;

            try
            {
                _repServicioTecnico.GuardarMedicionesDeDispenser(mediciones, dispenserId, true, CurrentSession);
                return Json(new { success = result_ok }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// The date strings become a full-day range. tecnicoId may be null and is passed on as is,
        /// together with the two flags, and the repository's sixth argument is null.
        /// </summary>
        [HttpPost]
        [TokenValidation("SER_TEC_ORDENES")]
        public JsonResult BuscarMantenimientos(string fechaDesde, string fechaHasta, int? tecnicoId, bool soloPendientes, bool soloConDañosDelCliente)
        {
            GenerarLayout = false;

            try
            {
                DateTime fechaD = fechaDesde.GetStartDate();
                DateTime fechaH = fechaHasta.GetEndtDate();

                var data = _repServicioTecnico.BuscarMantenimientos(fechaD, fechaH, tecnicoId, soloPendientes, soloConDañosDelCliente, null, CurrentSession);
                return Json(new { data, success = result_ok }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Runs the repository check on the chosen maintenances. The response carries only success,
        /// or the message of whatever the check throws.
        /// </summary>
        [HttpPost]
        [TokenValidation("SER_TEC_ORDENES")]
        public JsonResult ValidarMantenimientosParaTransferenciaDeCostos(List<long> idsMantenimientos)
        {
            GenerarLayout = false;

            try
            {
                _repServicioTecnico.ValidarMantenimientosParaTransferenciaDeCostos(idsMantenimientos);
                return Json(new { success = result_ok }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// A GET that binds a list of ids from the query string and returns the cost-transfer data
        /// for those maintenances.
        /// </summary>
        [HttpGet]
        [TokenValidation("SER_TEC_ORDENES")]
        public JsonResult GetDataForTransferenciaDeCostos(List<long> idsMantenimientos)
        {
            GenerarLayout = false;

            try
            {
                var data = _repServicioTecnico.GetDataForTransferenciaDeCostos(idsMantenimientos);
                return Json(new { data, success = result_ok }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// tipo arrives as an int and is cast to TiposDePreciosDeTransferencias, a C# cast that
        /// accepts any int value. Each null price becomes 0; for example, with precioManoDeObra
        /// null and precioRepuestos 150 the repository receives 0 and 150.
        /// </summary>
        [HttpPost]
        [TokenValidation("SER_TEC_ORDENES")]
        public JsonResult ConfirmarTransferenciaDeCostos(List<long> idsMantenimientos, int tipo, int clienteId, List<long> idsDetallesMantenimientosSeleccionados, string leyendaPersonalizada, decimal? precioTotalPersonalizado, decimal? precioManoDeObra, decimal? precioRepuestos)
        {
            GenerarLayout = false;

            try
            {
                _repServicioTecnico.ConfirmarTransferenciaDeCostos(idsMantenimientos, (TiposDePreciosDeTransferencias)tipo, clienteId, idsDetallesMantenimientosSeleccionados, leyendaPersonalizada,
                    precioTotalPersonalizado.HasValue ? precioTotalPersonalizado.Value : 0,
                    precioManoDeObra.HasValue ? precioManoDeObra.Value : 0,
                    precioRepuestos.HasValue ? precioRepuestos.Value : 0,
                    CurrentSession);
                return Json(new { success = result_ok }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// The three dispenser-state actions from here on each take only the dispenser id and the
        /// session and return success alone.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult IniciarReparacion(int dispenserId)
        {
            GenerarLayout = false;

            try
            {
                _repServicioTecnico.IniciarReparacion(dispenserId, CurrentSession);
                return Json(new { success = result_ok }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult TransferirDispenser(int dispenserId)
        {
            GenerarLayout = false;

            try
            {
                // Hands the dispenser id to the repository's transfer call and returns nothing
                // else on success.
                _repServicioTecnico.TransferirDispenser(dispenserId, CurrentSession);
                return Json(new { success = result_ok }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// The action name differs from the repository method it calls, EstablecerComoNoFuncional.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult MoverANoFuncional(int dispenserId)
        {
            GenerarLayout = false;

            try
            {
                _repServicioTecnico.EstablecerComoNoFuncional(dispenserId, CurrentSession);
                return Json(new { success = result_ok }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = result_error, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion
    }
}
