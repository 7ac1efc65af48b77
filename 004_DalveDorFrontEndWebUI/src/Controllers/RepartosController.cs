/*
 * Serves the pages and JSON endpoints for managing "repartos": ordering the clients on a reparto's
 * route sheet for one day, showing them on a map, comparing or moving clients between repartos,
 * bulk-reassigning clients, maintaining reparto records and planning clients for a date.
 * Query-string ids are read through the private nullable properties, and most views fall back to
 * reparto 1 and day 1 when no id is given. Read actions gather data from the reparto, client, user
 * and general services and pass it to views or return it as JSON. Write actions hand posted data
 * to a service or repository and report the outcome as a Status plus an optional Message instead
 * of letting the exception escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebUI.Models.Pages;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class RepartosController : BaseController
    {
        /// <summary>
        /// Services are used by the route, map and transfer screens; the repository fields are
        /// called directly by the back-office, save, delete and planning endpoints.
        /// </summary>
        private IService_Reparto _srvReparto;
        private IRepository_Repartos _repReparto;
        private IService_Cliente _srvCliente;
        private IService_Usuario _srvUsuario;
        private IRepository_Moviles _repMoviles;
        private IRepository_Vehiculos _repVehiculos;

        /// <summary>
        /// A missing key gives Convert.ToInt32 a null string and so 0, which becomes null; a
        /// non-numeric or out-of-range value throws and is also turned into null. So
        /// "?reparto_id=abc", "?reparto_id=0" and no key all read as null. The query string is
        /// parsed again on every access.
        /// </summary>
        private int? Reparto_Id
        {
            get
            {
                try
                {
                    var value = Convert.ToInt32(Request.QueryString["reparto_id"]);
                    return value == 0 ? (int?)null : value;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same parsing as Reparto_Id: absent, zero or unparsable "dia_id" all yield null.
        /// </summary>
        private int? Dia_Id
        {
            get
            {
                try
                {
                    var value = Convert.ToInt32(Request.QueryString["dia_id"]);
                    return value == 0 ? (int?)null : value;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same parsing for "cliente_id"; a null here means no client is highlighted in the route
        /// or map views.
        /// </summary>
        private int? Cliente_Id
        {
            get
            {
                try
                {
                    var value = Convert.ToInt32(Request.QueryString["cliente_id"]);
                    return value == 0 ? (int?)null : value;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same parsing for "origen_reparto_id", used only by the transfer screen.
        /// </summary>
        private int? Origen_Reparto_Id
        {
            get
            {
                try
                {
                    var value = Convert.ToInt32(Request.QueryString["origen_reparto_id"]);
                    return value == 0 ? (int?)null : value;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same parsing for "origen_dia_id", used only by the transfer screen.
        /// </summary>
        private int? Origen_Dia_Id
        {
            get
            {
                try
                {
                    var value = Convert.ToInt32(Request.QueryString["origen_dia_id"]);
                    return value == 0 ? (int?)null : value;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same parsing for "destino_reparto_id"; the map view needs it together with
        /// Destino_Dia_Id.
        /// </summary>
        private int? Destino_Reparto_Id
        {
            get
            {
                try
                {
                    var value = Convert.ToInt32(Request.QueryString["destino_reparto_id"]);
                    return value == 0 ? (int?)null : value;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same parsing for "destino_dia_id"; it is checked first when the map view decides whether
        /// to load a comparison reparto.
        /// </summary>
        private int? Destino_Dia_Id
        {
            get
            {
                try
                {
                    var value = Convert.ToInt32(Request.QueryString["destino_dia_id"]);
                    return value == 0 ? (int?)null : value;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Dependencies arrive by constructor injection; the security, menu, general and
        /// user-repository instances are stored in fields declared on BaseController, the rest in
        /// this class's own fields.
        /// </summary>
        public RepartosController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral,
                                  IService_Cliente srvCliente, IService_Usuario srvUsuario, IService_Reparto srvReparto,
                                  IRepository_Repartos repReparto, IRepository_Moviles repMoviles, IRepository_Vehiculos repVehiculos)
            : base()
        {
            this._srvSecurity = srvSecurity;
            this._srvMenu = srvMenu;
            this._srvGeneral = srvGeneral;
            this._srvCliente = srvCliente;
            this._srvUsuario = srvUsuario;
            this._srvReparto = srvReparto;
            this._repReparto = repReparto;
            this._repMoviles = repMoviles;
            this._repVehiculos = repVehiculos;
            this._repUsuarios = repUsuarios;
        }

        /// <summary>
        /// Sets only the selected option and navigation codes; the view gets no model.
        /// </summary>
        [HttpGet]
        [TokenValidation("REPARTOS")]
        public ActionResult Index()
        {
            this.CodigoOpcionSeleccionada = "REPARTOS";
            CodigosOpcionNavegacion = new[] { "HOME", "REPARTOS" };

            return View();
        }

        /// <summary>
        /// The full detail list comes from the service with the current session and is then
        /// narrowed in memory.
        /// </summary>
        [TokenValidation("REPARTOS")]
        public ActionResult OrdenClientes()
        {
            var vm = new Repartos_OrdenClientes();

            vm.Repartos = this._srvReparto.ObtenerRepartosDetalles(this.CurrentSession);
            // Without the "REPARTOS_VER_TODOS" permission the user sees only the repartos whose
            // repartidor_id equals their own usuario_id.
            if (!this.CurrentSession.PermisosActuales.Any(x => x == "REPARTOS_VER_TODOS"))
            {
                vm.Repartos = vm.Repartos.Where(x => x.repartidor_id == this.CurrentSession.User.usuario_id).ToList();
            }

            return View(vm);
        }

        [TokenValidation("REPARTOS_ORDEN")]
        public ActionResult ConfigurarRuta()
        {
            // The properties never return 0, so any missing or invalid id ends up as the default:
            // for example "?reparto_id=xyz&dia_id=3" loads reparto 1 on day 3.
            var repaId = Reparto_Id.HasValue && Reparto_Id.Value != 0 ? Reparto_Id.Value : 1;
            var diaId = Dia_Id.HasValue && Dia_Id.Value != 0 ? Dia_Id.Value : 1;
            var vm = new Repartos_ConfigurarRuta();

            vm.DiaId = diaId;
            var datosClientes = this._srvReparto.ObtenerClientesDeReparto(repaId, diaId, this.CurrentToken);
            // An orden of 0 marks a client not yet placed on the route sheet; every other value
            // keeps it in the ordered list. The two lists split the same fetched data.
            vm.ClientesHojaDeRuta = datosClientes.Where(x => x.orden != 0).ToList();
            vm.ClientesSinAsignar = datosClientes.Where(x => x.orden == 0).ToList();
            vm.RepartoModelo = this._srvReparto.ObtenerReparto(repaId, this.CurrentToken);

            // When a client id is given, that client (or null if it is not in this reparto) is
            // exposed as ViewBag.ClienteActual, and the unassigned list is cut down to that single
            // client if it is unplaced. The ordered list stays complete.
            if (this.Cliente_Id.HasValue)
            {
                if (this.Cliente_Id.Value != 0)
                {
                    var itemDestSearch = datosClientes.Where(e => e.cliente_id == this.Cliente_Id.Value).FirstOrDefault();
                    ViewBag.ClienteActual = itemDestSearch;
                    vm.ClientesSinAsignar = datosClientes.Where(x => x.orden == 0 && x.cliente_id == this.Cliente_Id.Value).ToList();
                }
            }

            vm.Repartos = this._srvReparto.ObtenerRepartos(this.CurrentToken);

            return View(vm);
        }

        /// <summary>
        /// Receives the edited route sheet and saves only the rows the page flagged as changed. The
        /// Status values here are the strings "0" for success and "1" for failure.
        /// </summary>
        [TokenValidation("REPARTOS_ORDEN")]
        [HttpPost]
        public JsonResult ConfigurarRuta(Repartos_ConfigurarRuta modelo)
        {
            try
            {
                this.GenerarLayout = false;

                // Model binding leaves a list null when the form posts no rows for it; empty lists
                // keep AddRange and the filter from throwing.
                if (modelo.ClientesHojaDeRuta == null)
                {
                    modelo.ClientesHojaDeRuta = new List<VIEW_ClientesXRepartos_DTO>();
                }
                if (modelo.ClientesSinAsignar == null)
                {
                    modelo.ClientesSinAsignar = new List<VIEW_ClientesXRepartos_DTO>();
                }

                // info is the same list object as modelo.ClientesHojaDeRuta, so AddRange appends
                // the unassigned rows to the bound model itself before the filter builds a new
                // list.
                var info = modelo.ClientesHojaDeRuta;
                info.AddRange(modelo.ClientesSinAsignar);
                // Only rows with haCambiado == 1 are passed on. For example, 10 ordered rows and 4
                // unassigned rows with 3 flagged send just those 3 to GuardarCambiosHojaDeRuta.
                info = info.Where(e => e.haCambiado == 1).ToList();
                this._srvReparto.GuardarCambiosHojaDeRuta(info);

                return Json(new { Status = "0", Message = "La hoja de ruta se ha guardo correctamente" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Status = "1", Message = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Loads every client of the chosen reparto and day, whatever its orden, for the map, with
        /// the same defaults of reparto 1 and day 1 as ConfigurarRuta.
        /// </summary>
        [TokenValidation("REPARTOS_MAP_CLI")]
        public ActionResult MapaReparto()
        {
            var repaId = Reparto_Id.HasValue && Reparto_Id.Value != 0 ? Reparto_Id.Value : 1;
            var diaId = Dia_Id.HasValue && Dia_Id.Value != 0 ? Dia_Id.Value : 1;
            var vm = new Repartos_MapaClientes();

            vm.DiaId = diaId;
            var clientes = this._srvReparto.ObtenerClientesDeReparto(repaId, diaId, this.CurrentToken);
            vm.ClientesHojaDeRuta = clientes;
            vm.RepartoModelo = this._srvReparto.ObtenerReparto(repaId, this.CurrentToken);

            if (this.Cliente_Id.HasValue)
            {
                if (this.Cliente_Id.Value != 0)
                {
                    var itemDestSearch = clientes.Where(e => e.cliente_id == this.Cliente_Id.Value).FirstOrDefault();
                    ViewBag.ClienteActual = itemDestSearch;
                }
            }

            // A second reparto is loaded for side-by-side comparison only when both destino_dia_id
            // and destino_reparto_id are present; either one alone is ignored.
            if (this.Destino_Dia_Id.HasValue)
            {
                if (this.Destino_Reparto_Id.HasValue)
                {
                    vm.ClientesHojaDeRuta_Comparacion = this._srvReparto.ObtenerClientesDeReparto(this.Destino_Reparto_Id.Value, this.Destino_Dia_Id.Value, this.CurrentToken);
                    vm.RepartoModelo_Comparacion = this._srvReparto.ObtenerReparto(this.Destino_Reparto_Id.Value, this.CurrentToken);
                    vm.DiaId_Comparacion = this.Destino_Dia_Id.Value;
                    // The label joins the reparto name and the result of Misc.ObtenerDiaDeSemana
                    // with " - " between them.
                    ViewBag.RepartoDia_Comparacion = vm.RepartoModelo_Comparacion.nombreReparto + " - " + Misc.ObtenerDiaDeSemana(this.Destino_Dia_Id.Value);
                }
            }

            vm.Repartos = this._srvReparto.ObtenerRepartos(this.CurrentToken);
            // RepartoModelo must not be null here, or reading nombreReparto throws.
            ViewBag.RepartoDia = vm.RepartoModelo.nombreReparto + " - " + Misc.ObtenerDiaDeSemana(diaId);
            return View(vm);
        }

        /// <summary>
        /// The reparto list is always filled. The origin and destination client lists, models and
        /// day labels are loaded only when all four origen/destino ids are present; otherwise the
        /// view gets just the list.
        /// </summary>
        [TokenValidation("REPARTOS_CAMBIOS")]
        [HttpGet]
        public ActionResult CambiosEntreRepartos()
        {
            var vm = new Repartos_Traspasos();

            vm.Repartos = this._srvReparto.ObtenerRepartos(this.CurrentToken);

            if (Origen_Dia_Id != null && Origen_Reparto_Id != null && Destino_Dia_Id != null && Destino_Reparto_Id != null)
            {
                vm.Reparto_Origen = this._srvReparto.ObtenerClientesDeReparto(Origen_Reparto_Id.Value, Origen_Dia_Id.Value, this.CurrentToken);
                vm.Reparto_Destino = this._srvReparto.ObtenerClientesDeReparto(Destino_Reparto_Id.Value, Destino_Dia_Id.Value, this.CurrentToken);
                vm.RepartoOrigenModelo = this._srvReparto.ObtenerReparto(Origen_Reparto_Id.Value, this.CurrentToken);
                vm.RepartoDestinoModelo = this._srvReparto.ObtenerReparto(Destino_Reparto_Id.Value, this.CurrentToken);
                vm.Dia_Origen = Misc.ObtenerDiaDeSemana(Origen_Dia_Id.Value);
                vm.Dia_Destino = Misc.ObtenerDiaDeSemana(Destino_Dia_Id.Value);
            }

            return View(vm);
        }

        /// <summary>
        /// Builds the filter screen for bulk changes. The zero and 99 entries added at the top are
        /// sentinels that BuscarClientes reads back.
        /// </summary>
        [TokenValidation("REPARTOS_CAMBIOS")]
        [HttpGet]
        public ActionResult CambiosRepartos()
        {
            this.CodigoOpcionSeleccionada = "REPARTOS_CAMBIOS";
            this.CodigosOpcionNavegacion = new[] { "HOME", "REPARTOS_CAMBIOS" };

            var vm = new Repartos_CambiosRepartos();
            // One call fetches all three satellite tables; the rows are then split by
            // tablaSatelites_id.
            var valoresSatelites = this._srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_Estados_Clientes, TABLA_Tipos_Clientes, TABLA_Dias }, this.CurrentToken);

            vm.EstadosClientes = valoresSatelites.Where(e => e.tablaSatelites_id == TABLA_Estados_Clientes).ToList();
            vm.TiposClientes = valoresSatelites.Where(e => e.tablaSatelites_id == TABLA_Tipos_Clientes).ToList();
            vm.Dias = valoresSatelites.Where(e => e.tablaSatelites_id == TABLA_Dias).ToList();
            vm.Promotores = this._srvUsuario.ObtenerUsuariosPorRol(ROL_Vendedor, this.CurrentToken);
            vm.Repartos = this._srvReparto.ObtenerRepartos(this.CurrentToken);

            vm.EstadosClientes.Insert(0, new ValoresTablasSateliteDTO() { valor_ids = 99, valorTexto = "--Solo incompletos--" });
            vm.EstadosClientes.Insert(0, new ValoresTablasSateliteDTO() { valor_ids = 0, valorTexto = "--Todos--" });
            vm.TiposClientes.Insert(0, new ValoresTablasSateliteDTO() { valor_ids = 0, valorTexto = "--Todos--" });
            vm.Dias.Insert(0, new ValoresTablasSateliteDTO() { valor_ids = 0, valorTexto = "--Todos--" });
            // Value 0 in each dropdown means "no filter"; BuscarClientes maps any non-positive id
            // to null.
            vm.Promotores.Insert(0, new View_UsuariosXRol_DTO() { usuario_id = 0, nombreApellido = "--Todos" });
            vm.Repartos.Insert(0, new RepartoDTO() { id = 0, nombreReparto = "--Todos--" });

            return View(vm);
        }

        /// <summary>
        /// Returns a view of matching clients. On any exception it returns null instead of a view.
        /// </summary>
        [TokenValidation("REPARTOS_CAMBIOS")]
        [HttpPost]
        public ActionResult BuscarClientes(Repartos_CambiosRepartos modelo)
        {
            try
            {
                this.GenerarLayout = false;

                // Each nested conditional turns a null or non-positive id into null, meaning no
                // filter. estado_id is read twice: 99 sends a null state and true for the
                // incomplete-only flag, while estado_id 3 sends 3 and false. A dia_id of 0 sends
                // no day filter; any other value becomes a one-element array.
                var datos = this._srvCliente.BuscarClientes(null,
                                                            modelo.datosCliente,
                                                            modelo.domicilio,
                                                            (modelo.tipo_id != null) ? (modelo.tipo_id > 0) ? modelo.tipo_id : null : null,
                                                            (modelo.estado_id != null) ? (modelo.estado_id > 0 && modelo.estado_id != 99) ? modelo.estado_id : null : null,
                                                            (modelo.promotor_id != null) ? (modelo.promotor_id > 0) ? modelo.promotor_id : null : null,
                                                            (modelo.reparto_id != null) ? (modelo.reparto_id > 0) ? modelo.reparto_id : null : null,
                                                            (modelo.estado_id != null) ? (modelo.estado_id == 99) ? true : false : false,
                                                            modelo.telefono,
                                                            modelo.dia_id == 0 ? null : new[] { modelo.dia_id }
                                                           );

                return View(datos);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The ids arrive as strings and are all converted before the service call, so a
        /// non-numeric id or a null list throws inside the try and returns Status "1" with the
        /// exception message before anything is saved.
        /// </summary>
        [HttpPost]
        [TokenValidation("REPARTOS_CAMBIOS")]
        public JsonResult CambioMasivoRepartosDias(List<string> clientes_id, int reparto_id, List<string> dias_id, Boolean mantenerOrden)
        {
            this.GenerarLayout = false;

            try
            {
                var clientesConv = clientes_id.Select(e => Convert.ToInt32(e)).ToList();
                var diasConv = dias_id.Select(e => Convert.ToInt32(e)).ToList();
                this._srvReparto.ModificacionMasivaRepartoDias(clientesConv, reparto_id, diasConv, mantenerOrden, this.CurrentSession);
                return Json(new { Status = "0", Message = "Los cambios se han registrado correctamente" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Status = "1", Message = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Has no try/catch, unlike the other JSON actions, so a service failure propagates as an
        /// exception rather than a Status 1 response. It requires only the "HOME" permission.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerRepartosDisponibles()
        {
            var repartos = this._srvReparto.ObtenerRepartos(this.CurrentToken);

            return Json(new { Status = 0, Data = repartos }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Reads the details straight from the repository with no session argument, so no per-user
        /// filtering happens here, unlike OrdenClientes. Status is the number 0 or 1 in this and
        /// the later actions.
        /// </summary>
        [HttpGet]
        [TokenValidation("BACK_OFF_REPARTOS")]
        public JsonResult GetRepartosAll()
        {
            try
            {
                var data = this._repReparto.ObtenerRepartosDetalles();

                return Json(new { Status = 0, Data = data }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Status = 1, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Convert.ToInt32 gives 0 for a null id and throws for non-numeric text; the throw is
        /// reported as Status 1.
        /// </summary>
        [TokenValidation("BACK_OFF_REPARTOS")]
        [HttpPost]
        public JsonResult DeleteReparto(string id)
        {
            try
            {
                this._repReparto.Delete_Reparto(Convert.ToInt32(id));

                return Json(new { Status = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Status = 1, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// An id of 0 means a new record. Create_Reparto's return value replaces the posted object
        /// so the response carries what the repository returned, while an update echoes the posted
        /// object back.
        /// </summary>
        [TokenValidation("BACK_OFF_REPARTOS")]
        [HttpPost]
        public JsonResult SaveReparto(RepartoDTO reparto)
        {
            try
            {
                if (reparto.id == 0)
                {
                    reparto = this._repReparto.Create_Reparto(reparto);
                }
                else
                {
                    this._repReparto.Update_Reparto(reparto);
                }

                return Json(new { Status = 0, Data = reparto }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Status = 1, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Supplies the lookup lists for the new-reparto form in a single response. If any of the
        /// three lookups throws, none of the data is returned. With no HTTP verb attribute it
        /// answers both GET and POST.
        /// </summary>
        [TokenValidation("BACK_OFF_REPARTOS")]
        public JsonResult dataForNewReparto()
        {
            try
            {
                var moviles = this._repMoviles.ObtenerMoviles(this.CurrentSession);
                var vehiculos = this._repVehiculos.ObtenerVehiculosActivos();
                var usuarioRepartidores = this._srvUsuario.Get_UsuariosAll();

                return Json(new { Status = 0, Moviles = moviles, Vehiculos = vehiculos, UsuariosRepartidores = usuarioRepartidores }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Status = 1, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// repartoId may be null and is passed on unchanged; the date text is converted by the
        /// ConverToDateTime extension before the query. Failures return Status 1 without a message.
        /// </summary>
        [HttpPost]
        [TokenValidation("REPARTOS_PLANIF")]
        public JsonResult BuscarPlanificaciones(Nullable<int> repartoId, string fecha)
        {
            this.GenerarLayout = false;

            try
            {
                var datos = this._repReparto.ObtenerClientesPlanificadosPorFechaReparto(repartoId, fecha.ConverToDateTime(), this.CurrentSession);
                return Json(new { Status = 0, Data = datos }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                return Json(new { Status = 1 }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Plans the given client ids for one date and reparto, recording the motive and comments
        /// with the current session; errors come back with their message.
        /// </summary>
        [HttpPost]
        [TokenValidation("REPARTOS_PLANIF")]
        public JsonResult AgregarClientesPlanificados(List<int> idsClientes, string fecha, int repartoId, int motivoId, string comentarios)
        {
            this.GenerarLayout = false;

            try
            {
                this._repReparto.PlanificarClientes(idsClientes, fecha.ConverToDateTime(), repartoId, motivoId, comentarios, this.CurrentSession);
                return Json(new { Status = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Status = 1, Message = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Only sets the selected option and navigation codes; the page gets its data later through
        /// BuscarPlanificaciones and AgregarClientesPlanificados.
        /// </summary>
        [TokenValidation("REPARTOS_PLANIF")]
        public ActionResult PlanificarRepartos()
        {
            this.CodigoOpcionSeleccionada = "REPARTOS_PLANIF";
            CodigosOpcionNavegacion = new[] { "HOME", "REPARTOS_PLANIF" };

            return View();
        }
    }
}
