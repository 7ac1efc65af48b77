/*
 * Serves the client-management screens of an ASP.NET MVC site. Page actions build view models from
 * satellite lookup tables, users by role and routes, and the JSON and partial-view actions answer
 * the requests those pages make. Each action passes its option code to TokenValidation. Page
 * actions also set CodigoOpcionSeleccionada and CodigosOpcionNavegacion, while most partial and
 * JSON actions turn GenerarLayout off. Reads and writes go either through the injected services,
 * usually with CurrentToken, or straight to the repositories with CurrentSession. JSON actions
 * catch exceptions and reply with result 1 and the exception message, or result 0 on success, but
 * some send these codes as strings ("0"/"1") and others as numbers, so callers must accept both.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Utilities;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebUI.Models;
using DalveDor.FrontEnd.WebUI.Models.Pages;

#endregion

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// Several members used here but not declared in this class come through BaseController:
    /// _srvSecurity, _srvMenu, _srvGeneral, _srvLogs, _repUsuarios, CurrentToken, CurrentSession,
    /// GenerarLayout and the TABLA_ and ROL_ constants.
    /// </summary>
    public class ClientesController : BaseController
    {
        /// <summary>
        /// Service dependencies, each set once in the constructor. Most calls pass CurrentToken,
        /// but the dispenser calls and some client calls such as ObtenerDiasDeFacturacionCliente
        /// take CurrentSession instead.
        /// </summary>
        private IService_Cliente _srvCliente;
        private IService_Usuario _srvUsuario;
        private IService_Reparto _srvReparto;
        private IService_Articulos _srvArticulos;
        private IService_Comodatos _srvComodatos;
        private IService_AbonosClientes _srvAbonosCliente;
        private IService_OrdenesDeCompra _srvOrdenesDeCompra;
        private IService_Dispensers _srvDispensers;

        /// <summary>
        /// Repository dependencies used by the script-driven endpoints. These endpoints call the
        /// repositories directly, passing CurrentSession or a null last argument rather than going
        /// through a service.
        /// </summary>
        private IRepository_CentrosDeFacturacion _repCentrosDeFacturacion;
        private IRepository_Clientes _repClientes;
        private IRepository_AbonosClientes _repAbonos;
        private IRepository_ListaDePrecios _repoListaDePrecios;

        /// <summary>
        /// Reads padre_id from the query string. Convert.ToInt32 turns a missing key (null) into 0
        /// and throws on text that is not a valid Int32, which the catch maps to null. So
        /// "?padre_id=15" gives 15, no parameter gives 0, and "?padre_id=abc" gives null. A caller
        /// must test both HasValue and non-zero. Every access parses the query string again.
        /// </summary>
        private int? Padre_Id
        {
            get
            {
                try
                {
                    return Convert.ToInt32(Request.QueryString["padre_id"]);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Receives every dependency by injection and only stores it. The security, menu, general,
        /// log and user-repository instances go into inherited fields rather than fields declared
        /// in this class.
        /// </summary>
        public ClientesController(IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral,
            IService_Cliente srvCliente, IService_Usuario srvUsuario, IService_Reparto srvReparto,
            IService_Articulos srvArticulos, IService_Comodatos srvComodatos,
            IService_OrdenesDeCompra srvOrdenesDeCompra, IService_AbonosClientes srvAbonosCliente,
            IService_Dispensers srvDispensers, IService_Logs srvLogs,
            IRepository_Clientes repClientes, IRepository_AbonosClientes repAbonos,
            IRepository_Usuarios repUsuarios, IRepository_CentrosDeFacturacion repCentrosDeFacturacion,
            IRepository_ListaDePrecios repoListaDePrecios
            )
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;

            _srvCliente = srvCliente;
            _srvUsuario = srvUsuario;
            _srvReparto = srvReparto;
            _srvArticulos = srvArticulos;
            _srvComodatos = srvComodatos;
            _srvOrdenesDeCompra = srvOrdenesDeCompra;
            _srvAbonosCliente = srvAbonosCliente;
            _srvDispensers = srvDispensers;
            _srvLogs = srvLogs;

            _repClientes = repClientes;
            _repAbonos = repAbonos;
            _repUsuarios = repUsuarios;
            _repCentrosDeFacturacion = repCentrosDeFacturacion;
            _repoListaDePrecios = repoListaDePrecios;
        }

        #region Metodos Generales de Clientes

        /// <summary>
        /// Full client search page. Its TokenValidation code, selected option and last breadcrumb
        /// code are all CLIENTES_BUSCAR.
        /// </summary>
        [TokenValidation("CLIENTES_BUSCAR")]
        public ActionResult Index()
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_BUSCAR";
            this.CodigosOpcionNavegacion = new[]
            {
                "HOME", "CLIENTES_BUSCAR"
            };

            var modelo = new Cliente_Index();

            // One call fetches the rows of three satellite tables together. Each row carries
            // tablaSatelites_id, and the Where filters below split the rows into separate dropdown
            // lists by that id.
            var datos_tabla = _srvGeneral.ObtenerValoresSatelites(
                new List<int> {TABLA_Estados_Clientes, TABLA_Tipos_Clientes, TABLA_Dias},
                CurrentToken);

            modelo.EstadosClientes =
                datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Estados_Clientes).ToList();
            modelo.TiposClientes =
                datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Tipos_Clientes).ToList();
            modelo.Dias = datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Dias).ToList();

            // Promoters are the users holding ROL_Vendedor. The same role feeds the promoter
            // filter on every search screen in this controller.
            modelo.Promotores = _srvUsuario.ObtenerUsuariosPorRol(ROL_Vendedor, CurrentToken);

            modelo.Repartos = _srvReparto.ObtenerRepartos(CurrentToken);

            modelo.EstadosClientes.Insert(0,
                new ValoresTablasSateliteDTO() {valor_ids = 99, valorTexto = "--Solo incompletos--"});
            modelo.EstadosClientes.Insert(0, new ValoresTablasSateliteDTO()
            {
                valor_ids = 0,
                valorTexto = "--Todos--"
            });

            modelo.TiposClientes.Insert(0, new ValoresTablasSateliteDTO()
            {
                valor_ids = 0,
                valorTexto = "--Todos--"
            });

            // Every filter list gets a leading id 0 entry. The search actions treat any id not
            // greater than 0 as no filter, so choosing these entries sends null to the service.
            modelo.Promotores.Insert(0,
                new View_UsuariosXRol_DTO() {usuario_id = 0, nombreApellido = "--Todos"});

            modelo.Repartos.Insert(0, new RepartoDTO() {id = 0, nombreReparto = "--Todos--"});
            
            modelo.Dias.Insert(0, new ValoresTablasSateliteDTO
            {
                valor_ids = 0,
                valorTexto = "--Todos--"
            });

            return View(modelo);
        }

        /// <summary>
        /// Runs the filtered search and renders only the _BuscarClientesResult partial. If anything
        /// throws, the action returns null, which MVC sends as an empty response with no rows and
        /// no error text.
        /// </summary>
        [TokenValidation("CLIENTES_BUSCAR")]
        [HttpPost]
        public ActionResult BuscarClientes(Cliente_Index modelo)
        {
            try
            {
                base.GenerarLayout = false;

                // Maps form values to service arguments. Ids of 0 or less become null, and
                // estado_id 99 becomes a null state plus true for the incomplete-only flag.
                // Examples: estado_id 99 sends state null and flag true, 3 sends 3 and false, and
                // 0 sends null and false. dia_id 0 sends a null day array, and any other value
                // sends a one-element array such as {4}.
                var datos = _srvCliente
                    .BuscarClientes(
                        null, modelo.datosCliente, modelo.domicilio,
                        modelo.tipo_id > 0 ? modelo.tipo_id : null,
                        modelo.estado_id > 0 && modelo.estado_id != 99 ? modelo.estado_id : null,
                        modelo.promotor_id > 0 ? modelo.promotor_id : null,
                        modelo.reparto_id > 0 ? modelo.reparto_id : null, modelo.estado_id == 99, modelo.telefono, (modelo.dia_id == 0) ? null : new int[] {modelo.dia_id});

                return View("_BuscarClientesResult", datos);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Quick-search popup. It builds the same state, type, promoter and route lists and
        /// placeholders as Index, but no day list. It renders without the layout and sets no
        /// navigation codes.
        /// </summary>
        [TokenValidation("CLIENTES_BUSCAR")]
        public ActionResult BusquedaRapida()
        {
            base.GenerarLayout = false;

            var modelo = new Cliente_Index();

            var datos_tabla = _srvGeneral.ObtenerValoresSatelites(
                new List<int> {TABLA_Estados_Clientes, TABLA_Tipos_Clientes},
                CurrentToken);

            modelo.EstadosClientes =
                datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Estados_Clientes).ToList();
            modelo.TiposClientes =
                datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Tipos_Clientes).ToList();

            modelo.Promotores = _srvUsuario.ObtenerUsuariosPorRol(ROL_Vendedor, CurrentToken);

            modelo.Repartos = _srvReparto.ObtenerRepartos(CurrentToken);

            modelo.EstadosClientes.Insert(0,
                new ValoresTablasSateliteDTO() {valor_ids = 99, valorTexto = "--Solo incompletos--"});
            modelo.EstadosClientes.Insert(0, new ValoresTablasSateliteDTO()
            {
                valor_ids = 0,
                valorTexto = "--Todos--"
            });

            modelo.TiposClientes.Insert(0, new ValoresTablasSateliteDTO()
            {
                valor_ids = 0,
                valorTexto = "--Todos--"
            });

            modelo.Promotores.Insert(0,
                new View_UsuariosXRol_DTO() {usuario_id = 0, nombreApellido = "--Todos"});

            modelo.Repartos.Insert(0, new RepartoDTO() {id = 0, nombreReparto = "--Todos--"});


            return View(modelo);
        }

        /// <summary>
        /// Uses the same argument mapping as BuscarClientes but passes no day argument at all. It
        /// renders the BusquedaRapidaResult view and returns null on any exception.
        /// </summary>
        [TokenValidation("CLIENTES_BUSCAR")]
        [HttpPost]
        public ActionResult BusquedaRapidaResult(Cliente_Index modelo)
        {
            try
            {
                base.GenerarLayout = false;

                var datos = _srvCliente
                    .BuscarClientes(
                        null, modelo.datosCliente, modelo.domicilio,
                        modelo.tipo_id > 0 ? modelo.tipo_id : null,
                        modelo.estado_id > 0 && modelo.estado_id != 99 ? modelo.estado_id : null,
                        modelo.promotor_id > 0 ? modelo.promotor_id : null,
                        modelo.reparto_id > 0 ? modelo.reparto_id : null, modelo.estado_id == 99, modelo.telefono);

                return View("BusquedaRapidaResult", datos);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// JSON variant of the quick search. Unlike BuscarClientes, when dia_id is 0 it sends an
        /// empty int[0] instead of null, and dia_id 2 sends {2}. How null and empty differ is
        /// decided inside BuscarClientes.
        /// </summary>
        [TokenValidation("CLIENTES_BUSCAR")]
        [HttpPost]
        public JsonResult BusquedaRapidaResultJson(Cliente_Index modelo)
        {
            try
            {
                base.GenerarLayout = false;

                var datos = _srvCliente
                    .BuscarClientes(
                        null, modelo.datosCliente, modelo.domicilio,
                        modelo.tipo_id > 0 ? modelo.tipo_id : null,
                        modelo.estado_id > 0 && modelo.estado_id != 99 ? modelo.estado_id : null,
                        modelo.promotor_id > 0 ? modelo.promotor_id : null,
                        modelo.reparto_id > 0 ? modelo.reparto_id : null, modelo.estado_id == 99, modelo.telefono,
                                        (modelo.dia_id == 0) ? new List<int>().ToArray() : new List<int>() { modelo.dia_id }.ToArray());

                return Json(new
                {
                    data = datos,
                    result = 0,
                    message = ""
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // The failure reply carries only result 1 and the exception message, with no data
                // field, so callers must check result before reading data.
                return Json(new {result = 1, message = ex.Message}, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// On success, returns the BuscarCliente record as the bare JSON body, without the result
        /// envelope the other JSON actions use. A successful body therefore has no result field at
        /// all. A failure sends result "1", the message, data "-1" and the requested cliente_id.
        /// </summary>
        [TokenValidation("CLIENTES_PRINCIPAL")]
        [HttpPost]
        public JsonResult ObtenerDatosCliente(int cliente_id)
        {
            base.GenerarLayout = false;
            try
            {
                var datos_cliente = this._srvCliente.BuscarCliente(cliente_id);

                return this.Json(datos_cliente, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new {result = "1", message = ex.Message, data = "-1", cliente_id = cliente_id};
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// GET version of ObtenerDatosCliente. It wraps the same BuscarCliente data in the usual
        /// envelope with a numeric result.
        /// </summary>
        [TokenValidation("CLIENTES_PRINCIPAL")]
        [HttpGet]
        public JsonResult ObtenerPorId(int id)
        {
            base.GenerarLayout = false;
            try
            {
                var datos_cliente = this._srvCliente.BuscarCliente(id);
                var result = new {result = 0, data = datos_cliente};

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new {result = 1, message = ex.Message};

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Returns the branches that ObtenerSucursales gives for the client as JSON. The
        /// partial-view version of the same lookup is ObtenerSucursales further down.
        /// </summary>
        [TokenValidation("CLIENTES_PRINCIPAL")]
        [HttpPost]
        public JsonResult ObtenerSucursalesJson(int cliente_id)
        {
            base.GenerarLayout = false;
            try
            {
                var datos = this._srvCliente.ObtenerSucursales(cliente_id);
                return this.Json(new {result = 0, message = "", data = datos},
                    JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new {result = 1, message = ex.Message};

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Supplies the search filter lists as JSON, with the same placeholders and ordering as
        /// Index, so they can be built into dropdowns in script.
        /// </summary>
        [TokenValidation("CLIENTES_PRINCIPAL")]
        [HttpGet]
        public JsonResult ObtenerDatosParaBuscarClientes()
        {
            base.GenerarLayout = false;
            try
            {
                var datos_tabla = _srvGeneral.ObtenerValoresSatelites(
                    new List<int> {TABLA_Estados_Clientes, TABLA_Tipos_Clientes, TABLA_Dias},
                    CurrentToken);

                var estadosClientes = datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Estados_Clientes).ToList();
                var tiposClientes = datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Tipos_Clientes).ToList();
                var dias = datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Dias).ToList();

                var promotores = _srvUsuario.ObtenerUsuariosPorRol(ROL_Vendedor, CurrentToken);

                var repartos = _srvReparto.ObtenerRepartos(CurrentToken);

                estadosClientes.Insert(0,
                    new ValoresTablasSateliteDTO() {valor_ids = 99, valorTexto = "--Solo incompletos--"});
                estadosClientes.Insert(0, new ValoresTablasSateliteDTO()
                {
                    valor_ids = 0,
                    valorTexto = "--Todos--"
                });

                tiposClientes.Insert(0, new ValoresTablasSateliteDTO()
                {
                    valor_ids = 0,
                    valorTexto = "--Todos--"
                });

                promotores.Insert(0,
                    new View_UsuariosXRol_DTO() {usuario_id = 0, nombreApellido = "--Todos"});

                repartos.Insert(0, new RepartoDTO() {id = 0, nombreReparto = "--Todos--"});
                
                dias.Insert(0, new ValoresTablasSateliteDTO
                {
                    valor_ids = 0,
                    valorTexto = "--Todos--"
                });

                // The anonymous object takes the local variable names as property names, so the
                // JSON keys are repartos, estadosClientes, promotores, tiposClientes and dias.
                return this.Json(new
                {
                    result = 0,
                    repartos, estadosClientes, promotores, tiposClientes, dias
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new {result = 1, message = ex.Message};

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }
        
        #endregion

        #region Metodos Nuevo Cliente (Crear cliente)

        /// <summary>
        /// New-client form. When the URL carries a non-zero padre_id, the form is pre-linked to
        /// that parent client and shows its name. A missing, zero or unparsable padre_id leaves the
        /// new client without a parent.
        /// </summary>
        [TokenValidation("CLIENTES_NUEVO")]
        public ActionResult Create()
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_NUEVO";
            this.CodigosOpcionNavegacion = new[]
            {
                "HOME", "CLIENTES", "CLIENTES_NUEVO"
            };

            var modelo = new Cliente_Create();

            // Padre_Id is re-read on each access, so this block parses the query string up to
            // three times. All reads see the same request and return the same value.
            if (Padre_Id.HasValue)
            {
                if (Padre_Id.Value != 0)
                {
                    modelo.clientePadre_id = Padre_Id;
                    // The parent is loaded only to show its nombreCliente on the form. The parent
                    // id itself is kept in clientePadre_id so that GuardarCliente receives it
                    // back.
                    var clientePadre = _srvCliente.ObtenerCliente(Padre_Id.Value, CurrentToken);

                    modelo.nombrePadre = clientePadre.nombreCliente;
                }
            }

            var datos_tabla = _srvGeneral.ObtenerValoresSatelites(
                new List<int>
                {
                    TABLA_Actividades_Clientes, TABLA_Estados_Clientes,
                    TABLA_Tipos_Clientes, TABLA_Condiciones_IVA, TABLA_ZonasDeClientes
                },
                CurrentToken);

            modelo.Actividades_Clientes =
                datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Actividades_Clientes).ToList();
            modelo.Estados_Clientes =
                datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Estados_Clientes).ToList();
            modelo.Tipos_Clientes = datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Tipos_Clientes).ToList();

            modelo.CondicionesDeIva =
                datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Condiciones_IVA).ToList();

            modelo.ZonasDeCliente =
                datos_tabla.Where(e => e.tablaSatelites_id == TABLA_ZonasDeClientes).ToList();

            modelo.Promotores = _srvUsuario.ObtenerUsuariosPorRol(ROL_Vendedor, CurrentToken);

            modelo.Repartos = _srvReparto.ObtenerRepartos(CurrentToken);

            return View(modelo);
        }

        /// <summary>
        /// Saves the form posted from Create through GuardarNuevoCliente. It returns the new client
        /// id as text in data, with string result codes.
        /// </summary>
        [TokenValidation("CLIENTES_NUEVO")]
        [HttpPost]
        public JsonResult GuardarCliente(Cliente_Create modelo)
        {
            base.GenerarLayout = false;
            try
            {
                // Automatic invoicing is derived, not taken from the form. It is true only when
                // tipoCliente_ids equals TiposDeClientes.Empresa, and any posted FacturaActomatica
                // value is overwritten.
                modelo.FacturaActomatica = modelo.ClienteModelo.tipoCliente_ids == (int)TiposDeClientes.Empresa;

                // Turns the seven checkboxes into visit-day rows, with Monday = 1 through Sunday =
                // 7. Ticking Monday and Thursday yields dia_ids 1 and 4. The list is rebuilt from
                // scratch, so only ticked days reach the service.
                modelo.ClienteModelo.DiasDeVisitas = new List<DiasDeVisitasXCliente_DTO>();
                if (modelo.visita_lunes)
                {
                    modelo.ClienteModelo.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 1});
                }

                if (modelo.visita_martes)
                {
                    modelo.ClienteModelo.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 2});
                }

                if (modelo.visita_miercoles)
                {
                    modelo.ClienteModelo.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 3});
                }

                if (modelo.visita_jueves)
                {
                    modelo.ClienteModelo.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 4});
                }

                if (modelo.visita_viernes)
                {
                    modelo.ClienteModelo.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 5});
                }

                if (modelo.visita_sabado)
                {
                    modelo.ClienteModelo.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 6});
                }

                if (modelo.visita_doming)
                {
                    modelo.ClienteModelo.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 7});
                }

                // Copies the parent id from the form model into the client DTO before saving. A
                // null value keeps the client without a parent.
                modelo.ClienteModelo.clientePadre = modelo.clientePadre_id;
                // The VAT condition and the invoicing flag travel as separate arguments beside the
                // client DTO rather than inside it.
                var clienteId =
                    _srvCliente.GuardarNuevoCliente(modelo.ClienteModelo, modelo.CondicionIvaId,
                        modelo.FacturaActomatica, CurrentToken);

                var result = new
                {
                    result = "0",
                    message = "El cliente ha sido creado exitósamente",
                    data = clienteId.ToString()
                };
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new
                {
                    result = "1",
                    message = ex.Message,
                    data = "0"
                };
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Supplies the script-driven new-client form in one JSON reply: client types, VAT
        /// conditions, activities and the full barrio list.
        /// </summary>
        [TokenValidation("CLIENTES_NUEVO")]
        [HttpGet]
        public JsonResult GetDataForNuevoCliente()
        {
            base.GenerarLayout = false;
            try
            {
                var datos_tabla = _srvGeneral.ObtenerValoresSatelites(
                    new List<int> {TABLA_Tipos_Clientes, TABLA_Condiciones_IVA, TABLA_Actividades_Clientes},
                    CurrentToken);

                var tipoCliente = datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Tipos_Clientes).ToList();
                var tipo_IVA = datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Condiciones_IVA).ToList();
                var actividadCliente = datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Actividades_Clientes).ToList();

                var barrios = _srvGeneral.ObtenerBarrios(CurrentToken);

                var result = new
                {
                    result = 0,
                    tipoCliente,
                    tipo_IVA,
                    actividadCliente,
                    barrios
                };

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new {result = 1, message = ex.Message};

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Script-side counterpart of GuardarCliente. The posted NuevoClienteDto goes straight to
        /// the repository with CurrentSession, and whatever the repository returns is sent back as
        /// data with numeric result codes.
        /// </summary>
        [TokenValidation("CLIENTES_NUEVO")]
        [HttpPost]
        public JsonResult CrearNuevoCliente(NuevoClienteDto cliente)
        {
            base.GenerarLayout = false;
            try
            {
                var result = this._repClientes.CrearNuevoCliente(cliente, this.CurrentSession);

                var dataResult = new
                {
                    result = 0,
                    message = "El cliente ha sido creado exitósamente",
                    data = result
                };
                return this.Json(dataResult, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new {result = 1, message = ex.Message};
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion

        #region Metodos Edicion de Cliente

        /// <summary>
        /// Edit form. It loads the lookup lists, the client, its visit days as checkbox flags, a
        /// readable state name, and the user name linked to the client or, when the client has a
        /// parent, to the parent.
        /// </summary>
        [TokenValidation("CLIENTES_PRINCIPAL")]
        public ActionResult EditCliente(int id)
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_PRINCIPAL";
            this.CodigosOpcionNavegacion = new[]
            {
                "HOME", "CLIENTES", "CLIENTES_PRINCIPAL"
            };

            var modelo = new Cliente_Edit();

            var datos_tabla = _srvGeneral.ObtenerValoresSatelites(
                new List<int>
                {
                    TABLA_Actividades_Clientes, TABLA_Estados_Clientes,
                    TABLA_Tipos_Clientes, TABLA_ZonasDeClientes
                },
                CurrentToken);

            modelo.Actividades_Clientes =
                datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Actividades_Clientes).ToList();
            modelo.Estados_Clientes =
                datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Estados_Clientes).ToList();
            modelo.Tipos_Clientes = datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Tipos_Clientes).ToList();

            modelo.ZonasDeCliente =
                datos_tabla.Where(e => e.tablaSatelites_id == TABLA_ZonasDeClientes).ToList();

            modelo.Promotores = _srvUsuario.ObtenerUsuariosPorRol(ROL_Vendedor, CurrentToken);

            modelo.Repartos = _srvReparto.ObtenerRepartos(CurrentToken);


            // The client is loaded after the lookup lists. Its DiasDeVisitas must be non-null for
            // the Select below to run.
            modelo.ClienteModelo = _srvCliente.ObtenerCliente(id, CurrentToken);

            // Reverses the mapping used when saving. A client visited on days 2 and 5 gets
            // visita_martes and visita_viernes set and every other flag cleared.
            var dias = modelo.ClienteModelo.DiasDeVisitas.Select(e => e.dia_ids).ToList();

            modelo.visita_lunes = dias.Contains(1);
            modelo.visita_martes = dias.Contains(2);
            modelo.visita_miercoles = dias.Contains(3);
            modelo.visita_jueves = dias.Contains(4);
            modelo.visita_viernes = dias.Contains(5);
            modelo.visita_sabado = dias.Contains(6);
            modelo.visita_doming = dias.Contains(7);

            // A state id with no matching row in the loaded state table shows as "No establecido"
            // instead of failing.
            var estado = modelo.Estados_Clientes.FirstOrDefault(x =>
                x.valor_ids == modelo.ClienteModelo.estadoCliente_ids);
            modelo.EstadoDeCliente = estado != null ? estado.valorTexto : "No establecido";

            // cliente_id starts as the client's own id and is replaced by the parent's id when
            // there is a parent. A branch therefore shows the user account of its parent client.
            var cliente_id = modelo.ClienteModelo.id;
            if (modelo.ClienteModelo.clientePadre.HasValue && modelo.ClienteModelo.clientePadre.HasValue)
            {
                var clientePadre =
                    _srvCliente.ObtenerCliente(modelo.ClienteModelo.clientePadre.Value, CurrentToken);

                modelo.ClienteModelo.ClientePadreNombre = clientePadre.nombreCliente;

                cliente_id = clientePadre.id;
            }

            // Precondition: the client, or its parent, has a linked user record, because userName
            // is read directly from the result.
            var usuario = _repUsuarios.Get_UsuarioClienteId(cliente_id);

            modelo.NombreDeUsario = usuario.userName;

            return View(modelo);
        }

        /// <summary>
        /// Saves the edited client through ModificarCliente after rebuilding its visit days from
        /// the checkboxes, using the same 1–7 mapping as GuardarCliente. This POST requires
        /// CLIENTES_PRINC_M, while the GET only requires CLIENTES_PRINCIPAL.
        /// </summary>
        [TokenValidation("CLIENTES_PRINC_M")]
        [HttpPost]
        public JsonResult EditCliente(Cliente_Edit modelo)
        {
            base.GenerarLayout = false;
            try
            {
                modelo.ClienteModelo.DiasDeVisitas = new List<DiasDeVisitasXCliente_DTO>();
                if (modelo.visita_lunes)
                {
                    modelo.ClienteModelo.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 1});
                }

                if (modelo.visita_martes)
                {
                    modelo.ClienteModelo.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 2});
                }

                if (modelo.visita_miercoles)
                {
                    modelo.ClienteModelo.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 3});
                }

                if (modelo.visita_jueves)
                {
                    modelo.ClienteModelo.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 4});
                }

                if (modelo.visita_viernes)
                {
                    modelo.ClienteModelo.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 5});
                }

                if (modelo.visita_sabado)
                {
                    modelo.ClienteModelo.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 6});
                }

                if (modelo.visita_doming)
                {
                    modelo.ClienteModelo.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 7});
                }


                // ModificarCliente receives the whole posted ClienteModelo, including the rebuilt
                // visit-day list.
                _srvCliente.ModificarCliente(modelo.ClienteModelo, CurrentToken);

                var result = new
                {
                    result = "0",
                    message = "El cliente ha sido modificado exitósamente",
                    data = modelo.ClienteModelo.id.ToString()
                };

                // The audit log write has its own empty catch, so a failure while logging still
                // returns the success reply built just above.
                try
                {
                    _srvLogs.AddLog("Se ha modifica el cliente", TiposDeLogs.Modificacion, "Datos de clientes",
                        "CLIENTES", modelo.ClienteModelo.id, CurrentSession);
                }
                catch (Exception)
                {
                }

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new
                {
                    result = "1",
                    message = ex.Message,
                    data = modelo.ClienteModelo.id.ToString()
                };
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Changes a client's state by casting nuevoEstadoId to EstadosDeCliente and passing it to
        /// the repository with the session. The C# cast itself accepts any int, even one that is
        /// not a defined member.
        /// </summary>
        [TokenValidation("CLI_CAMBIO_DE_ESTADO")]
        [HttpPost]
        public JsonResult CambiarEstado(int clienteId, int nuevoEstadoId)
        {
            base.GenerarLayout = false;
            try
            {
                _repClientes.CambiarDeEstadoACliente(clienteId, (EstadosDeCliente) nuevoEstadoId,
                    this.CurrentSession);
                var result = new
                {
                    result = "0",
                    message = "El cambio de estado ha sido exitoso"
                };
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new
                {
                    result = "1",
                    message = ex.Message
                };
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Marks the client's data as complete through MarcarDatosCompletos and echoes the id back
        /// as text in both outcomes.
        /// </summary>
        [TokenValidation("CLIENTES_PRINC_M")]
        [HttpPost]
        public JsonResult CompletarCliente(int cliente_id)
        {
            base.GenerarLayout = false;
            try
            {
                _srvCliente.MarcarDatosCompletos(cliente_id);

                var result = new
                {
                    result = "0",
                    message = "El cliente ha completado exitósamente",
                    data = cliente_id.ToString()
                };
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new
                {
                    result = "1",
                    message = ex.Message,
                    data = cliente_id.ToString()
                };
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Renders a client's branches with the same _BuscarClientesResult partial the search uses,
        /// so branch rows share the search-result layout. It returns null if anything throws.
        /// </summary>
        [TokenValidation("CLIENTES_DETALLES")]
        [HttpGet]
        public ActionResult ObtenerSucursales(int cliente_id)
        {
            try
            {
                base.GenerarLayout = false;

                var datos = this._srvCliente.ObtenerSucursales(cliente_id);

                return View("_BuscarClientesResult", datos);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes the client through the service and then writes an audit entry tagged "CLI-" plus
        /// the id. Both calls share one try, so if AddLog throws after the delete has returned, the
        /// caller still gets result 1 with the log error message.
        /// </summary>
        [TokenValidation("CLIENTES_PRINC_M")]
        [HttpPost]
        public JsonResult EliminarCliente(int clienteId)
        {
            base.GenerarLayout = false;
            try
            {
                _srvCliente.EliminarCliente(clienteId);

                this._srvLogs.AddLog("El cliente ha sido eliminado (CLI-" + clienteId + ")", TiposDeLogs.Eliminacion,
                    "Clientes", "CLIENTES", clienteId, this.CurrentSession);

                return this.Json(new
                {
                    result = 0,
                    message = "Se ha eliminado el cliente existosamente",
                    clienteId = clienteId
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return this.Json(new
                {
                    result = 1,
                    message = ex.Message,
                    clienteId = clienteId
                }, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion

        #region Metodos Detalle del Cliente

        /// <summary>
        /// Read-only detail page. It makes four separate lookups for the same id: the client row
        /// from BuscarCliente, its contacts, its route visits and its comodatos.
        /// </summary>
        [HttpGet]
        [TokenValidation("CLIENTES_DETALLES")]
        public ActionResult ClienteDisplay(int id)
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_BUSCAR";
            this.CodigosOpcionNavegacion = new[]
                {"HOME", "CLIENTES", "CLIENTES_DETALLES"};

            var modelo = new Cliente_Display();

            modelo.ClienteModel = _srvCliente.BuscarCliente(id);
            modelo.ContactosModel = _srvCliente.ObtenerDatosDeContactos(id, CurrentToken);
            modelo.RepartosModel = _srvReparto.ObtenerVisitasDeClientes(id, CurrentToken);
            modelo.ComodatosModel = _srvComodatos.ObtenerComodatosDeCliente(id, CurrentToken);

            return View(modelo);
        }

        /// <summary>
        /// JSON detail for one client. Besides the id, the repository call also receives the
        /// subscription repository _repAbonos as an argument.
        /// </summary>
        [HttpGet]
        [TokenValidation("CLIENTES_DETALLES")]
        public JsonResult ObtenerDetallesDeCliente(int clienteId)
        {
            base.GenerarLayout = false;
            try
            {
                var result = this._repClientes.ObtenerDetalleDeCliente(clienteId, this._repAbonos);
                return this.Json(new
                {
                    data = result,
                    result = 0,
                    message = ""
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return this.Json(new
                {
                    result = 1,
                    message = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Renders only the map page. The client data it needs is served separately by
        /// ObtenerClientesPorIds.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public ActionResult VerClientesEnMapa()
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_BUSCAR";
            this.CodigosOpcionNavegacion = new[]
            {
                "HOME", "CLIENTES", "CLIENTES_BUSCAR"
            };
            return View();
        }

        /// <summary>
        /// Returns the repository's data for the posted list of ids. These ids are long, although
        /// most other actions here take int client ids.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public JsonResult ObtenerClientesPorIds(List<long> idsClientes)
        {
            base.GenerarLayout = false;
            try
            {
                var result = this._repClientes.ObtenerClientesPorIds(idsClientes, CurrentSession);
                return this.Json(new
                {
                    data = result,
                    result = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return this.Json(new {result = 1, message = ex.Message}, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion

        #region Metodos Edicion Datos Geograficos

        /// <summary>
        /// Address form. The barrio list gets a 0 placeholder at the top. The street list stays
        /// empty for a client without an address, and is otherwise filled for the city of the
        /// stored address, because streets are listed per city.
        /// </summary>
        [TokenValidation("CLIENTES_DOMICILIO")]
        public ActionResult EditDomicilio(int id)
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_BUSCAR";
            this.CodigosOpcionNavegacion = new[]
                {"HOME", "CLIENTES", "CLIENTES_DOMICILIO"};

            var modelo = new Cliente_EditDomicilio();

            modelo.ClienteModelo = _srvCliente.ObtenerCliente(id, CurrentToken);
            modelo.Barrios = _srvGeneral.ObtenerBarrios(CurrentToken);
            modelo.Barrios.Insert(0,
                new VIEW_BarriosDTO() {id = 0, barrioCiudadProvincia = "--Seleccione un barrio--"});
            modelo.Calles = new List<CalleDTO>();
            // Only a client with domicilio_id gets DomicilioModelo loaded. Otherwise it keeps the
            // model's default, and the later POST takes the creation path.
            if (modelo.ClienteModelo.domicilio_id.HasValue)
            {
                modelo.DomicilioModelo =
                    _srvCliente.ObtenerDomicilio(modelo.ClienteModelo.domicilio_id.Value, CurrentToken);

                modelo.Calles = _srvGeneral.ObtenerCalles(modelo.DomicilioModelo.ciudad_id, CurrentToken);
            }

            return View(modelo);
        }

        /// <summary>
        /// Chooses between editing and creating by ClienteModelo.domicilio_id. With a value, the
        /// posted address is updated and echoed back. Without one, AsignarDomicilio creates the
        /// address for the client and returns the stored DTO. domicilioId in the reply carries that
        /// DTO's id, or 0 on failure.
        /// </summary>
        [TokenValidation("CLIENTES_DOMICILIO_M")]
        [HttpPost]
        public JsonResult EditDomicilio(Cliente_EditDomicilio modelo)
        {
            try
            {
                DomicilioDTO d = null;
                if (modelo.ClienteModelo.domicilio_id.HasValue)
                {
                    _srvCliente.EditarDomicilio(modelo.DomicilioModelo, CurrentToken);
                    d = modelo.DomicilioModelo;
                }
                else
                {
                    // Sending the returned id back in ClienteModelo.domicilio_id makes later saves
                    // of the same form take the edit branch.
                    d = _srvCliente.AsignarDomicilio(modelo.DomicilioModelo, modelo.ClienteModelo.id, CurrentToken);
                }

                var result = new
                {
                    result = "0",
                    message = "El domicilio del cliente se ha almacenado exitósamente",
                    data = modelo.ClienteModelo.id,
                    domicilioId = d.id
                };

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new
                {
                    result = "1",
                    message = ex.Message,
                    data = modelo.ClienteModelo.id,
                    domicilioId = 0
                };

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Returns street options for a newly chosen barrio as an _optionItem partial. If the
        /// previous barrio lies in the same city, the street list would not change, so it returns
        /// null. barrioAnterior 0 means no earlier choice and always loads. Example: moving from
        /// barrio 12 to 15, both in city 3, returns null; moving from 12 (city 3) to 40 (city 8)
        /// returns city 8's streets.
        /// </summary>
        public ActionResult ObtenerCalles(int barrioAnterior, int nuevoBarrio)
        {
            base.GenerarLayout = false;

            // The new barrio is resolved first because its ciudad_id is needed both for the
            // comparison and for loading the streets.
            var viewBarrioNuevo = _srvGeneral.ObtenerViewBarrio(nuevoBarrio, CurrentToken);
            if (barrioAnterior != 0)
            {
                var viewBarrioSeleccionado = _srvGeneral.ObtenerViewBarrio(barrioAnterior, CurrentToken);
                if (viewBarrioSeleccionado.ciudad_id == viewBarrioNuevo.ciudad_id)
                {
                    return null;
                }
            }

            var calles = this._srvGeneral.ObtenerCalles(viewBarrioNuevo.ciudad_id, CurrentToken);

            // Each option carries "ciudadId=" plus the street's city id in its attributes string,
            // beside the street id and name.
            var cityOption = new List<OptionItem_Model>();
            foreach (var calle in calles)
            {
                cityOption.Add(new OptionItem_Model()
                {
                    id = calle.id.ToString(),
                    text = calle.nombreCalle,
                    attributes = "ciudadId=" + calle.ciudad_id
                });
            }

            return View("_optionItem", cityOption);
        }

        /// <summary>
        /// Rebuilds the barrio dropdown as option items. The placeholder comes first with id "0"
        /// and attributes " ciudadId=0", then one option per barrio with its city id in attributes.
        /// </summary>
        public ActionResult ObtenerVIEWBarrios()
        {
            base.GenerarLayout = false;

            var barrios = _srvGeneral.ObtenerBarrios(CurrentToken);
            var cityOption = new List<OptionItem_Model>();
            cityOption.Add(new OptionItem_Model()
            {
                id = "0",
                text = "-- Seleccione un barrio --",
                attributes = " ciudadId=0"
            });

            foreach (var barrio in barrios)
            {
                cityOption.Add(new OptionItem_Model()
                {
                    id = barrio.id.ToString(),
                    text = barrio.barrioCiudadProvincia,
                    attributes = "ciudadId=" + barrio.ciudad_id
                });
            }

            return View("_optionItem", cityOption);
        }

        #endregion

        #region Metodos Edicion Datos para Facturación

        /// <summary>
        /// Billing-data form. An existing record is read together with the client's billing days. A
        /// client without one gets a new DTO prefilled from the client and from fixed defaults.
        /// </summary>
        [TokenValidation("CLIENTES_FACTURACION")]
        public ActionResult DatosFacturacion(int id)
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_BUSCAR";
            this.CodigosOpcionNavegacion = new[]
            {
                "HOME", "CLIENTES", "CLIENTES_FACTURACION"
            };

            var modelo = new Cliente_DatosFacturacion();

            var cliente = _srvCliente.ObtenerCliente(id, CurrentToken);
            // The client record, not the request, picks the branch: datosFacturacion_id decides
            // between reading the stored billing data and building defaults.
            if (cliente.datosFacturacion_id.HasValue)
            {
                modelo.DatosFacturacionModelo =
                    this._srvCliente.ObtenerDatosDeFacturacion(cliente.datosFacturacion_id.Value, CurrentToken);
                // Billing days are loaded only for clients that already have billing data. A new
                // record leaves DiasDeFacturacion unset.
                modelo.DiasDeFacturacion = this._srvCliente.ObtenerDiasDeFacturacionCliente(id, CurrentSession);
            }
            else
            {
                modelo.DatosFacturacionModelo = new DatosFacturacion_DTO();
                modelo.DatosFacturacionModelo.razonSocial = cliente.nombreCliente;

                // The fiscal address is built from the BuscarCliente row as street name, a space
                // and door number, so "Calle A" with 120 gives "Calle A 120". A null part
                // concatenates as empty text.
                var clienteView = this._srvCliente.BuscarCliente(cliente.id);
                modelo.DatosFacturacionModelo.domicioFiscal = clienteView.nombreCalle + " " +
                                                              clienteView.numeroPuerta;
                // Defaults for a new record: at most 3 invoices and a credit of 100, with credit
                // validation and bulk price changes switched on. For tipoCliente_ids 1, the VAT
                // condition and invoice type are preset to 2 and the DNI is copied. Other client
                // types leave those three fields unset.
                modelo.DatosFacturacionModelo.limiteFacturas = 3;
                modelo.DatosFacturacionModelo.creditoPermitido = 100;
                if (cliente.tipoCliente_ids == 1)
                {
                    modelo.DatosFacturacionModelo.condicionIva_ids = 2;
                    modelo.DatosFacturacionModelo.dniPersona = cliente.dniCliente;
                    modelo.DatosFacturacionModelo.tipoFactura_ids = 2;
                }
                modelo.DatosFacturacionModelo.validaCredito = true;
                modelo.DatosFacturacionModelo.modificacionMasivaDePrecios = true;
            }

            modelo.CentrosDeFacturacion = this._repCentrosDeFacturacion.ObtenerCentrosDeFacturacion(CurrentSession, true);

            // Five satellite tables come back in one call and are split by tablaSatelites_id, the
            // same way as on the other screens.
            var datos_tabla = _srvGeneral.ObtenerValoresSatelites(
                new List<int>
                {
                    TABLA_Condiciones_IVA, TABLA_Tipos_Abonos, TABLA_Calificacion_Crediticia,
                    TABLA_Tipos_Facturas,
                    TABLA_CondicionesDeVenta,
                },
                CurrentToken);

            modelo.CondicionesIVA =
                datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Condiciones_IVA).ToList();

            modelo.TiposAbonos = datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Tipos_Abonos).ToList();
            modelo.TiposFacturas =
                datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Tipos_Facturas).ToList();

            modelo.CalificacionesCrediticias =
                datos_tabla.Where(e => e.tablaSatelites_id == TABLA_Calificacion_Crediticia).ToList();

            modelo.CondicionesDeVenta = datos_tabla.Where(e =>
                e.tablaSatelites_id == TABLA_CondicionesDeVenta).ToList();

            // Collectors are the users holding ROL_Cobrador, unlike the search screens, which list
            // ROL_Vendedor users.
            modelo.Cobradores =
                _srvUsuario.ObtenerUsuariosPorRol(ROL_Cobrador, CurrentToken);

            // The client DTO goes into the model so that the POST can read id and
            // datosFacturacion_id back from ClienteModelo.
            modelo.ClienteModelo = cliente;
            return View(modelo);
        }

        /// <summary>
        /// Saves billing data, creating or updating depending on whether
        /// ClienteModelo.datosFacturacion_id has a value. It returns the resulting id as
        /// datosFacturacionId, or 0 on failure.
        /// </summary>
        [TokenValidation("CLIENTES_FACT_M")]
        [HttpPost]
        public JsonResult DatosFacturacion(Cliente_DatosFacturacion modelo)
        {
            base.GenerarLayout = false;

            try
            {
                DatosFacturacion_DTO d = null;
                // The invoice type is recomputed from the VAT condition and overrides any posted
                // value: condicionIva_ids 1 gives tipoFactura_ids 1, and any other value gives 2.
                modelo.DatosFacturacionModelo.tipoFactura_ids =
                    modelo.DatosFacturacionModelo.condicionIva_ids == 1 ? 1 : 2;
                // The update path reports the posted DTO's own id. The creation path reports the
                // id of the DTO that GuardarDatosFacturacion returns.
                if (modelo.ClienteModelo.datosFacturacion_id.HasValue)
                {
                    _srvCliente.ModificarDatosFacturacion(modelo.DatosFacturacionModelo, CurrentToken);
                    d = modelo.DatosFacturacionModelo;
                }
                else
                {
                    d = _srvCliente.GuardarDatosFacturacion(modelo.DatosFacturacionModelo,
                        modelo.ClienteModelo.id, CurrentToken);
                }

                var result = new
                {
                    result = "0",
                    message = "Los datos de facturación del cliente se ha almacenado exitósamente",
                    data = modelo.ClienteModelo.id,
                    datosFacturacionId=d.id,
                };

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new
                {
                    result = "1",
                    message = ex.Message,
                    data = modelo.ClienteModelo.id,
                    datosFacturacionId = 0
                };

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// The route id is passed to ObtenerCiclosDeFacturacion and stored as DatosFacturacion_id,
        /// so the form posts it back as the owner of the cycles.
        /// </summary>
        [TokenValidation("CLIENTES_FACTURACION")]
        [HttpGet]
        public ActionResult CiclosDeFacturacion(int id)
        {
            var modelo = new Cliente_CiclosDeFacturacion();

            modelo.CiclosDeFacturacion = this._srvCliente.ObtenerCiclosDeFacturacion(id, CurrentToken);
            modelo.DatosFacturacion_id = id;
            return View(modelo);
        }

        /// <summary>
        /// Returns the same cycle list as the page above, but as bare JSON with no result envelope
        /// and no exception handling.
        /// </summary>
        [TokenValidation("CLIENTES_FACTURACION")]
        [HttpGet]
        public JsonResult CiclosDeFacturacionData(int id)
        {
            var data = this._srvCliente.ObtenerCiclosDeFacturacion(id, CurrentToken);
            return this.Json(data, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Rows whose eliminado is not 0 are dropped before saving. With three rows flagged 0, 1
        /// and 0, two rows reach GuardarCiclosFacturacion, together with the DatosFacturacion_id
        /// from the form.
        /// </summary>
        [TokenValidation("CLIENTES_FACT_M")]
        [HttpPost]
        public JsonResult CiclosDeFacturacion(Cliente_CiclosDeFacturacion modelo)
        {
            base.GenerarLayout = false;
            try
            {
                var ciclos = modelo.CiclosDeFacturacion.Where(x => x.eliminado == 0).ToList();
                this._srvCliente.GuardarCiclosFacturacion(ciclos, modelo.DatosFacturacion_id, CurrentToken);

                var result = new
                {
                    result = "0",
                    message = "Los datos de facturación del cliente se ha almacenado exitósamente"
                };

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new
                {
                    result = "1",
                    message = ex.Message
                };

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Reports, for each requested client id, whether account-statement generation is on. The
        /// repository result's items expose Key and Value, and are reshaped into clienteId /
        /// generaResumenDeCuentas pairs.
        /// </summary>
        [TokenValidation("CLIENTES_FACTURACION")]
        [HttpPost]
        public JsonResult ObtenerClientesConGeneracionDeResumenDeCuentaActivada(List<int> clientesIds)
        {
            base.GenerarLayout = false;
            try
            {
                var data = this._repClientes.ObtenerClientesConGeneracionDeResumenDeCuentaActivada(clientesIds);

                return this.Json(new
                {
                    data = data.Select(x => new
                    {
                        clienteId = x.Key,
                        generaResumenDeCuentas = x.Value
                    }).ToList(),
                    result = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return this.Json(new
                {
                    result = 1,
                    message = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Returns the client's billing days as data with string result codes, reading them with
        /// CurrentSession.
        /// </summary>
        [TokenValidation("CLIENTES_FACTURACION")]
        [HttpGet]
        public JsonResult ObtenerDiasDeFacturacion(int cliente_id)
        {
            try
            {
                var dias = this._srvCliente.ObtenerDiasDeFacturacionCliente(cliente_id, CurrentSession);
                var result = new
                {
                    result = "0",
                    message = "",
                    data = dias
                };

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new
                {
                    result = "1",
                    message = ex.Message
                };

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Saves the posted list of billing days for the client through the service, passing
        /// CurrentSession rather than the token.
        /// </summary>
        [TokenValidation("CLIENTES_FACT_M")]
        [HttpPost]
        public JsonResult GuardarDiasDeFacturacion(
            List<DiasFacturacionCliente_DTO> dias, int cliente_id)
        {
            try
            {
                this._srvCliente.GuardarDiasFacturacion(dias, cliente_id, CurrentSession);

                var result = new
                {
                    result = "0",
                    message = "Los días de facturacion se han guardado exitósamente"
                };

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new
                {
                    result = "1",
                    message = ex.Message
                };

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion

        #region Metodos Edicion de Datos de Contactos

        /// <summary>
        /// Contacts tab: loads the client and its contact list for the same id.
        /// </summary>
        [TokenValidation("CLIENTES_CONTACTOS")]
        public ActionResult EditContactos(int id)
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_BUSCAR";
            this.CodigosOpcionNavegacion = new[]
            {
                "HOME", "CLIENTES", "CLIENTES_CONTACTOS"
            };

            var modelo = new Cliente_EditContactos();

            modelo.ClienteModelo = _srvCliente.ObtenerCliente(id, CurrentToken);

            modelo.ContactosModelo = _srvCliente.ObtenerDatosDeContactos(id, CurrentToken);

            return View(modelo);
        }

        /// <summary>
        /// Returns the empty contact form as a partial, plus the contact-type and sector dropdowns
        /// from one satellite-table call. cliente_id is already set, so the POST carries the owning
        /// client.
        /// </summary>
        [TokenValidation("CLIENTES_CONTACTOS")]
        public ActionResult CreateContacto(int cliente_id)
        {
            base.GenerarLayout = false;

            var modelo = new Cliente_Contactos();

            // The new contact DTO holds only cliente_id. Every other field starts at its default
            // value.
            modelo.ModeloContacto = new DatosDeContactosDeCliente_DTO();
            modelo.ModeloContacto.cliente_id = cliente_id;

            var datos_tabla = _srvGeneral.ObtenerValoresSatelites(
                new List<int> {TABLA_Tipos_ContactosClientes, TABLA_SectoresContactos}, CurrentToken);

            modelo.TiposDeConctactos = datos_tabla.Where(x => x.tablaSatelites_id == TABLA_Tipos_ContactosClientes).ToList();

            modelo.Sectores = datos_tabla.Where(x => x.tablaSatelites_id == TABLA_SectoresContactos).ToList();

            return View(modelo);
        }

        /// <summary>
        /// AgregarContacto's return value replaces the posted contact, so the reply can include the
        /// id the new contact was stored under. Failure replies send data "0".
        /// </summary>
        [TokenValidation("CLIENTES_CONT_M")]
        [HttpPost]
        public JsonResult CreateContacto(Cliente_Contactos modelo)
        {
            base.GenerarLayout = false;

            try
            {
                modelo.ModeloContacto = _srvCliente.AgregarContacto(modelo.ModeloContacto, modelo.ModeloContacto.cliente_id, CurrentToken);

                var result = new
                {
                    result = "0",
                    message = "El contacto ha sido creado exitósamente",
                    data = modelo.ModeloContacto.id.ToString()
                };
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new
                {
                    result = "1",
                    message = ex.Message,
                    data = "0"
                };
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Edit form partial with the same dropdowns as CreateContacto, filled with the stored
        /// contact looked up by its long id.
        /// </summary>
        [TokenValidation("CLIENTES_CONTACTOS")]
        public ActionResult EditContacto(long contacto_id)
        {
            base.GenerarLayout = false;

            var modelo = new Cliente_Contactos();

            modelo.ModeloContacto = _srvCliente.ObtenerDatoDeContacto(contacto_id, CurrentToken);

            var datos_tabla = _srvGeneral.ObtenerValoresSatelites(
                new List<int> {TABLA_Tipos_ContactosClientes, TABLA_SectoresContactos}, CurrentToken);

            modelo.TiposDeConctactos = datos_tabla.Where(x => x.tablaSatelites_id == TABLA_Tipos_ContactosClientes).ToList();

            modelo.Sectores = datos_tabla.Where(x => x.tablaSatelites_id == TABLA_SectoresContactos).ToList();

            return View(modelo);
        }

        /// <summary>
        /// Updates the contact through the service. The reply echoes the posted id on success and
        /// "0" on failure.
        /// </summary>
        [TokenValidation("CLIENTES_CONT_M")]
        [HttpPost]
        public JsonResult EditContacto(Cliente_Contactos modelo)
        {
            base.GenerarLayout = false;

            try
            {
                _srvCliente.ModificarContacto(modelo.ModeloContacto, CurrentToken);

                var result = new
                {
                    result = "0",
                    message = "El contacto ha sido modificado exitósamente",
                    data = modelo.ModeloContacto.id.ToString()
                };
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new
                {
                    result = "1",
                    message = ex.Message,
                    data = "0"
                };
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Deletes a contact directly through the repository. It returns the contact id with both
        /// numeric result codes.
        /// </summary>
        [TokenValidation("CLIENTES_CONT_M")]
        [HttpPost]
        public JsonResult EliminarContacto(long contacto_id)
        {
            base.GenerarLayout = false;

            try
            {
                _repClientes.EliminarContacto(contacto_id);

                var result = new
                {
                    result = 0,
                    contacto_id = contacto_id
                };

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new
                {
                    result = 1,
                    message = ex.Message,
                    contacto_id = contacto_id
                };

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion

        #region Metodos Edicion de Datos de Repartos

        /// <summary>
        /// Route tab. It loads the client, the route looked up by the client's own reparto_id, and
        /// the client's visit rows.
        /// </summary>
        [TokenValidation("CLIENTES_REPARTO")]
        public ActionResult EditReparto(int id)
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_BUSCAR";
            this.CodigosOpcionNavegacion = new[]
            {
                "HOME", "CLIENTES", "CLIENTES_REPARTO"
            };

            var modelo = new Cliente_EditReparto();

            modelo.ClienteModelo = _srvCliente.ObtenerCliente(id, CurrentToken);

            modelo.RepartoModelo = _srvReparto.ObtenerReparto(modelo.ClienteModelo.reparto_id, this.CurrentToken);

            modelo.VisitasDelCliente = _srvReparto.ObtenerVisitasDeClientes(modelo.ClienteModelo.id, CurrentToken);

            return View(modelo);
        }

        /// <summary>
        /// Returns the client plus seven booleans, one per weekday, derived from the visit rows'
        /// dia_ids, where 1 = Monday through 7 = Sunday. Visits only on day 3 set only
        /// dia_miercoles.
        /// </summary>
        [TokenValidation("CLIENTES_REPARTO")]
        [HttpGet]
        public JsonResult ObtenerClienteYDiasDeVisita(int cliente_id)
        {
            base.GenerarLayout = false;
            try
            {
                var clienteDto = this._srvCliente.BuscarCliente(cliente_id);

                var visitaDeCliente = this._srvReparto.ObtenerVisitasDeClientes(
                    cliente_id, this.CurrentToken);

                var diasDeVisita = visitaDeCliente.Select(e => e.dia_ids).ToList();


                var resultData = new
                {
                    cliente = clienteDto,
                    dia_lunes = diasDeVisita.Contains(1),
                    dia_martes = diasDeVisita.Contains(2),
                    dia_miercoles = diasDeVisita.Contains(3),
                    dia_jueves = diasDeVisita.Contains(4),
                    dia_viernes = diasDeVisita.Contains(5),
                    dia_sabado = diasDeVisita.Contains(6),
                    dia_domingo = diasDeVisita.Contains(7)
                };

                return this.Json(new
                {
                    data = resultData,
                    result = 0,
                    message = ""
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return this.Json(new {result = 1, message = ex.Message}, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Replaces the client's visit days from seven flags. The client is loaded only to hold the
        /// rebuilt list and to echo its id. The save itself is GuardarDiasDeVisitas with the
        /// session.
        /// </summary>
        [TokenValidation("CLIENTES_REPARTO_M")]
        [HttpPost]
        public JsonResult GuardarDiasDeVisita(bool dia_lunes, bool dia_martes,
            bool dia_miercoles, bool dia_jueves, bool dia_viernes, bool dia_sabado, bool dia_domingo, int cliente_id)
        {
            base.GenerarLayout = false;
            try
            {
                var cliente = _srvCliente.ObtenerCliente(cliente_id, CurrentToken);

                // Starting from a new list discards the days loaded with the client, so unticked
                // days are not carried over.
                cliente.DiasDeVisitas = new List<DiasDeVisitasXCliente_DTO>();
                if (dia_lunes)
                {
                    cliente.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 1});
                }

                if (dia_martes)
                {
                    cliente.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 2});
                }

                if (dia_miercoles)
                {
                    cliente.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 3});
                }

                if (dia_jueves)
                {
                    cliente.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 4});
                }

                if (dia_viernes)
                {
                    cliente.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 5});
                }

                if (dia_sabado)
                {
                    cliente.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 6});
                }

                if (dia_domingo)
                {
                    cliente.DiasDeVisitas.Add(new DiasDeVisitasXCliente_DTO() {dia_ids = 7});
                }


                // Only the day list and the id reach the save call. The rest of the loaded client
                // is not written back.
                _srvCliente.GuardarDiasDeVisitas(cliente.DiasDeVisitas, cliente_id, CurrentSession);

                var result = new
                {
                    result = "0",
                    message = "Los cambios se han guardado correctamente",
                    data = cliente.id.ToString()
                };
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new
                {
                    result = "1",
                    message = ex.Message,
                    data = cliente_id.ToString()
                };
                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion

        #region Metodos Edicion de Datos Comodatos del Cliente

        /// <summary>
        /// Splits the client's comodatos by the activo flag, so each item lands in exactly one of
        /// the two lists.
        /// </summary>
        [TokenValidation("CLIENTES_COMODATOS")]
        [HttpGet]
        public ActionResult EditComodatos(int id)
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_BUSCAR";
            this.CodigosOpcionNavegacion = new[]
            {
                "HOME", "CLIENTES", "CLIENTES_COMODATOS"
            };

            var model = new Cliente_Comodato();

            model.ClienteModelo = _srvCliente.ObtenerCliente(id, CurrentToken);

            var comodatosDeCliente = _srvComodatos.ObtenerComodatosDeCliente(id, CurrentToken);

            model.ComodatosDelCliente_Activos =
                comodatosDeCliente.Where(x => x.activo).ToList();

            model.ComodatosDelCliente_NoActivos =
                comodatosDeCliente.Where(x => !x.activo).ToList();

            return View(model);
        }

        #endregion

        #region Metodos Edicion de Datos Ordenes de Pedidos

        /// <summary>
        /// Orders with estadoOrdenCompra_ids 1 or 2 go to the active list and 3 to the inactive
        /// list, so an order in state 4 appears in neither. This page requires the FACTURACION code
        /// rather than a CLIENTES one.
        /// </summary>
        [TokenValidation("FACTURACION")]
        [HttpGet]
        public ActionResult EditOrdenes(int id)
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_BUSCAR";
            this.CodigosOpcionNavegacion = new[]
                {"HOME", "CLIENTES", "FACTURACION"};

            var model = new Cliente_OrdenesDeCompra();

            model.ClienteModelo = _srvCliente.ObtenerCliente(id, CurrentToken);

            var ordenesDeCompra = _srvOrdenesDeCompra.ObtenerOrdenesDeCompra(id, CurrentToken);

            model.OrdenesDeCompra_Activas =
                ordenesDeCompra.Where(x => x.estadoOrdenCompra_ids == 1 || x.estadoOrdenCompra_ids == 2).ToList();

            model.OrdenesDeCompra_Inactivas =
                ordenesDeCompra.Where(x => x.estadoOrdenCompra_ids == 3).ToList();

            return View(model);
        }

        #endregion

        #region Metodos Edicion de Datos Abonos y Dispensers del Cliente

        /// <summary>
        /// Loads the client's subscriptions and then the dispensers associated with each one.
        /// </summary>
        [TokenValidation("CLIENTES_ABONOS")]
        [HttpGet]
        public ActionResult EditAbonos(int id)
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_ABONOS";
            this.CodigosOpcionNavegacion = new[]
                {"HOME", "CLIENTES", "CLIENTES_ABONOS"};

            var model = new Cliente_EditAbono();

            model.ClienteModelo = _srvCliente.ObtenerCliente(id, CurrentToken);

            model.AbonosClientes = _srvCliente.ObtenerAbonosDeCliente(id, CurrentToken);

            foreach (var abonoCliente in model.AbonosClientes)
            {
                // Each abono gets its own ObtenerDispenserDeAbono call with the session, so ten
                // abonos mean ten calls.
                abonoCliente.DispensersAsociados =
                    this._srvDispensers.ObtenerDispenserDeAbono(abonoCliente.id, this.CurrentSession);
            }

            return View(model);
        }

        /// <summary>
        /// Lists the dispensers held by the client. The selected option is CLIENTES, while the
        /// breadcrumb ends in CLIENTES_ABONOS.
        /// </summary>
        [TokenValidation("CLIENTES_ABONOS")]
        [HttpGet]
        public ActionResult EditDispensers(int id)
        {
            this.CodigoOpcionSeleccionada = "CLIENTES";
            this.CodigosOpcionNavegacion = new[]
                {"HOME", "CLIENTES", "CLIENTES_ABONOS"};

            var model = new Cliente_EditDispensers();

            model.ClienteModelo = _srvCliente.ObtenerCliente(id, CurrentToken);

            model.DispensersCliente = this._srvDispensers.ObtenerDispenserDeClientes(id, this.CurrentSession);

            return View(model);
        }

        /// <summary>
        /// The service takes cliente_id first and dispenser_id second, the reverse of this action's
        /// parameters. The audit entry is written after the assignment in the same try, so a log
        /// failure reports result 1 after the assignment has been made.
        /// </summary>
        [HttpPost]
        [TokenValidation("CLIENTES_ABONOS")]
        public JsonResult AsignarDispenserACliente(int dispenser_id, int cliente_id)
        {
            base.GenerarLayout = false;
            try
            {
                this._srvDispensers.AsignarDispenserACliente(cliente_id, dispenser_id, CurrentSession);

                this._srvLogs.AddLog("Dispenser asignado al cliente (DIS-" + dispenser_id + ")",
                    TiposDeLogs.Modificacion,
                    "Dispensers", "CLIENTES", cliente_id, this.CurrentSession);

                return this.Json(new
                {
                    result = 0,
                    message = "Se ha asignado el dispenser exitosamente",
                    dispenser_id = dispenser_id
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return this.Json(new
                {
                    result = 1,
                    message = ex.Message,
                    dispenser_id = dispenser_id
                }, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion

        #region Precios Especiales

        [TokenValidation("CLIENTES_PRECIOS")]
        [HttpGet]
        public ActionResult Precios(int id)
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_BUSCAR";
            this.CodigosOpcionNavegacion = new[]
            {
                "HOME", "CLIENTES", "CLIENTES_PRECIOS"
            };

            // The view model is the client DTO itself. Prices, articles and price lists are served
            // separately by GetDataForPreciosDeCliente.
            var modelo = _srvCliente.ObtenerCliente(id, CurrentToken);

            return View(modelo);
        }

        /// <summary>
        /// Gathers the price screen's data in one JSON reply: all articles (every BuscarArticulos
        /// filter null), the client's special prices, the client, the article-type table, every
        /// price list and the list linked to the client.
        /// </summary>
        [TokenValidation("CLIENTES_PRECIOS")]
        [HttpGet]
        public JsonResult GetDataForPreciosDeCliente(int idCliente)
        {
            base.GenerarLayout = false;
            try
            {
                var datos_tabla = this._srvGeneral.ObtenerValoresSatelites(new List<int>()
                {
                    TABLA_TiposArticulos
                }, CurrentToken);

                var articulos = this._srvArticulos.BuscarArticulos(null, null, null, null, null);
                var precios = this._repClientes.ObtenerPreciosDeCliente(idCliente);
                var cliente = this._srvCliente.ObtenerCliente(idCliente, CurrentToken);
                var listasDePrecio = this._repoListaDePrecios.GetAllListas();

                // listaDePrecioAsociada is null when the client's listaDePrecios_id matches no
                // list in GetAllListas, including when the client has none.
                var result = new
                {
                    articulos,
                    precios,
                    cliente,
                    tiposDeArticulos = datos_tabla,
                    listasDePrecio,
                    listaDePrecioAsociada = listasDePrecio
                        .FirstOrDefault(x => x.id == cliente.listaDePrecios_id),
                    result = 0
                };

                return this.Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return this.Json(new {result = 1, message = ex.Message}, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Stores one special price through the repository with the current session. Only the
        /// result code is returned, with no id for the new price.
        /// </summary>
        [TokenValidation("CLIENTES_PRECIOS_M")]
        [HttpPost]
        public JsonResult GuardarPrecioEspecial(PrecioDeClienteDto precio)
        {
            base.GenerarLayout = false;

            try
            {
                this._repClientes.AgregarPrecioEspecial(precio, this.CurrentSession, null);

                return this.Json(new {result = 0}, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return this.Json(new {result = 1, message = ex.Message}, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Links the client to a price list. QuitarListaDePrecio below clears that link, and both
        /// pass null as their last repository argument.
        /// </summary>
        [TokenValidation("CLIENTES_PRECIOS_M")]
        [HttpPost]
        public JsonResult AsignarListaDePrecio(int clienteId, int listaId)
        {
            base.GenerarLayout = false;
            try
            {
                this._repClientes.AsignarListaDePrecio(clienteId, listaId, null);
                return this.Json(new {result = 0}, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return this.Json(new {result = 1, message = ex.Message}, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("CLIENTES_PRECIOS_M")]
        [HttpPost]
        public JsonResult QuitarListaDePrecio(int clienteId)
        {
            base.GenerarLayout = false;
            try
            {
                this._repClientes.QuitarListaDePrecio(clienteId, null);
                return this.Json(new {result = 0}, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return this.Json(new {result = 1, message = ex.Message}, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Deactivates one special price, identified by its long idPrecio, through the repository
        /// with the current session.
        /// </summary>
        [TokenValidation("CLIENTES_PRECIOS_M")]
        [HttpPost]
        public JsonResult InactivarPrecio(long idPrecio)
        {
            base.GenerarLayout = false;
            try
            {
                this._repClientes.InactivarPrecio(idPrecio, this.CurrentSession, null);
                return this.Json(new {result = 0}, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return this.Json(new {result = 1, message = ex.Message}, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion

        #region Movimientos y consumos

        /// <summary>
        /// Both history pages only load the client into a Movimientos_Buscar model. The movements
        /// and sales themselves are not fetched by these actions.
        /// </summary>
        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [HttpGet]
        public ActionResult HistorialMovimientos(int id)
        {
            this.CodigoOpcionSeleccionada = "CLIENTES";
            this.CodigosOpcionNavegacion = new[]
            {
                "HOME", "CLIENTES", "MOVIMIENTOS_CONSUMOS"
            };

            var model = new Movimientos_Buscar();

            model.ClienteModelo = _srvCliente.ObtenerCliente(id, CurrentToken);

            return View(model);
        }

        [TokenValidation("MOVIMIENTOS_CONSUMOS")]
        [HttpGet]
        public ActionResult HistorialArticulosVendidos(int id)
        {
            this.CodigoOpcionSeleccionada = "CLIENTES";
            this.CodigosOpcionNavegacion = new[]
            {
                "HOME", "CLIENTES", "MOVIMIENTOS_CONSUMOS"
            };

            var model = new Movimientos_Buscar();

            model.ClienteModelo = _srvCliente.ObtenerCliente(id, CurrentToken);

            return View(model);
        }

        #endregion

        #region Saldo Inicial

        /// <summary>
        /// Renders the opening-balance page without loading any model data.
        /// </summary>
        [TokenValidation("HOME")]
        [HttpGet]
        public ActionResult SaldoInicial()
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_NUEVO";
            this.CodigosOpcionNavegacion = new[]
                {"HOME", "CLIENTES", "CLIENTES_NUEVO"};
            return View();
        }

        /// <summary>
        /// Passes the list built by obtenerClientes to ConfigurarSaldoInicialMasivo and echoes the
        /// same list back as data.
        /// </summary>
        [TokenValidation("HOME")]
        [HttpGet]
        public JsonResult AsignarSaldoInicial()
        {
            base.GenerarLayout = false;

            try
            {
                var saldoInicialClientes = obtenerClientes();

                this._srvCliente.ConfigurarSaldoInicialMasivo(saldoInicialClientes,
                    this.CurrentSession);

                return this.Json(new {data = saldoInicialClientes, result = 0, message = ""}, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return this.Json(new {result = 1, message = ex.Message}, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Runs the opening-balance process on the file path taken from the request and renders the
        /// service result as the view model. This action has no exception handling.
        /// </summary>
        [TokenValidation("HOME")]
        [HttpGet]
        public ActionResult EjecutarProcesoSaldoInicial(string pathArchivo)
        {
            var result = this._srvCliente.EjecutarProcesoDeSaldoInicial(pathArchivo, this.CurrentSession);
            return View(result);
        }

        /// <summary>
        /// Sets one client's opening balance by reusing the bulk service method with a one-item
        /// list.
        /// </summary>
        [TokenValidation("HOME")]
        [HttpPost]
        public JsonResult AsignarSaldoInicialAClienteConFacturaNoAfip(int clienteId, decimal saldoInicial)
        {
            base.GenerarLayout = false;

            try
            {
                // Amounts of 0 or less are rejected before any service call. saldoInicial 0 or -50
                // returns result 1 with this validation message, while 1500.25 is saved and echoed
                // back.
                if (saldoInicial <= 0)
                {
                    throw new Exception("El saldo inicial debe ser mayor que 0.");
                }

                var saldoInicialClientes = new List<SaldoInicialCliente_DTO>();
                saldoInicialClientes.Add(new SaldoInicialCliente_DTO()
                {
                    Cliente_id = clienteId,
                    SaldoInicial = saldoInicial
                });

                this._srvCliente.ConfigurarSaldoInicialMasivo(saldoInicialClientes,
                    this.CurrentSession);

                return this.Json(new {data = saldoInicialClientes, result = 0, message = ""}, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return this.Json(new {result = 1, message = ex.Message}, JsonRequestBehavior.AllowGet);
            }
        }

        private List<SaldoInicialCliente_DTO> obtenerClientes()
        {
            var result = new List<SaldoInicialCliente_DTO>();

            return result;
        }
        #endregion

        #region Migracion masiva de Clientes

        /// <summary>
        /// Runs the bulk client migration on the given file name and renders the service result.
        /// Like the opening-balance process, it has no exception handling.
        /// </summary>
        [TokenValidation("HOME")]
        [HttpGet]
        public ActionResult MigrarClientesDesdeExcel(string file)
        {
            var result = this._srvCliente.EjecutarProcesoDeMigracion(file);
            return View(result);
        }

        /// <summary>
        /// Returns the repository's popover data for one client, read with the current session, in
        /// the usual result envelope.
        /// </summary>
        [TokenValidation("HOME")]
        [HttpGet]
        public JsonResult ObtenerDatosDeClienteParaPopover(int clienteId)
        {
            base.GenerarLayout = false;
            try
            {
                var result = this._repClientes.ObtenerDatosDeClienteParaPopover(clienteId, this.CurrentSession);
                return this.Json(new {data = result, result = 0, message = ""}, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return this.Json(new {result = 1, message = ex.Message}, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion
    }
}
