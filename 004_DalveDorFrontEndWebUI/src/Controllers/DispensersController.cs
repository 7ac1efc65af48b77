/*
 * Serves the dispenser pages and the AJAX endpoints behind them: create, edit, search, lookup and
 * delete. Create, Edit and Index each request several satellite lookup tables in one
 * ObtenerValoresSatelites call and split the combined result by tablaSatelites_id into the
 * dropdown lists of their view model. Writes go through the dispenser service with the current
 * token, while many reads go straight to the dispenser repository without a token. The JSON
 * actions set GenerarLayout to false and wrap their work in a catch-all. They report the outcome
 * through an exito or codigoExito flag, 0 for success and 1 for failure, and return the exception
 * message instead of an HTTP error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebUI.Models.Pages;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// Uses _srvSecurity, _srvMenu, _srvGeneral, _repUsuarios, CurrentToken, CurrentSession,
    /// GenerarLayout, the navigation properties and the TABLA_ identifiers without declaring them,
    /// so they come from BaseController.
    /// </summary>
    public class DispensersController : BaseController
    {
        #region Repository (dependency)

        /// <summary>
        /// Dispenser service. Used for every write (create, modify, delete) and for the reads that
        /// need the token or the session.
        /// </summary>
        IService_Dispensers _srvDispenser;
        IService_Usuario _srvUsuario;
        IService_Reparto _srvReparto;
        IService_Cliente _srvCliente;

        /// <summary>
        /// Dispenser repository, called directly and without a token for suggested numbers,
        /// complete views, detail lookups and filtered searches.
        /// </summary>
        IRepository_Dispensers _repDispensers;

        #endregion

        #region Constructor 

        /// <summary>
        /// Stores each injected collaborator, including the base-class fields. No argument is
        /// checked for null, so a missing registration only shows up when an action first uses that
        /// field.
        /// </summary>
        public DispensersController(IRepository_Usuarios repUsuarios
                                  , IService_Security srvSecurity
                                  , IService_Menu srvMenu
                                  , IService_General srvGeneral
                                  , IService_Dispensers srvDispenser
                                  , IService_Usuario srvUsuario
                                  , IService_Cliente srvCliente
                                  , IRepository_Dispensers repDispensers)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvDispenser = srvDispenser;
            _srvUsuario = srvUsuario;
            _srvCliente = srvCliente;
            _repDispensers = repDispensers;
            _repUsuarios = repUsuarios;
        }

        #endregion 

        #region /Create

        /// <summary>
        /// Builds the blank creation form. Six satellite tables are requested together, and each
        /// list keeps only the values whose tablaSatelites_id matches its own table.
        /// </summary>
        [TokenValidation("DISPENSERS_CREATE")]
        public ActionResult Create()
        {
            CodigoOpcionSeleccionada = "DISPENSERS_CREATE";
            CodigosOpcionNavegacion = new string[] { "HOME", "DISPENSERS", "DISPENSERS_CREATE" };

            var model = new Dispenser_Create();
            var datosSatelites = new List<ValoresTablasSateliteDTO>();
            var datosAgregar = new List<int>();
            datosAgregar.Add(TABLA_Codigos_Marcas_Dispensers);
            datosAgregar.Add(TABLA_Tipos_Dispensers);
            datosAgregar.Add(TABLA_Tipos_Contratos_Dispensers);
            datosAgregar.Add(TABLA_Estados_Dispensers);
            datosAgregar.Add(TABLA_Colores);
            datosAgregar.Add(TABLA_CondicionesDispensers);

            datosSatelites = _srvGeneral.ObtenerValoresSatelites(datosAgregar, CurrentToken);
            model.Codigos_Marcas_Dispensers = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_Codigos_Marcas_Dispensers).ToList();
            model.Tipos_Dispensers = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_Tipos_Dispensers).ToList();
            model.Tipos_Contratos_Dispensers = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_Tipos_Contratos_Dispensers).ToList();
            model.Estados_Dispensers = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_Estados_Dispensers).ToList();
            model.Colores = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_Colores).ToList();
            model.CondicionesDeDispensers = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_CondicionesDispensers).ToList();

            // Fills the form's starting internal number from the repository. Guardar persists
            // whatever number is posted back in DispenserModelo.
            model.NumeroInternoSugerido = _repDispensers.ObtenerNumeroInternoSugerido();

            return View(model);
        }

        /// <summary>
        /// Persists only DispenserModelo from the posted form, and the lookup lists in the model
        /// are ignored. On success the JSON carries the new id returned by GuardarNuevoDispenser.
        /// On any exception, exito is "1", mensaje is the exception text and dispenser_id is 0.
        /// </summary>
        [TokenValidation("DISPENSERS_CREATE")]
        [HttpPost]
        public JsonResult Guardar(Dispenser_Create modelo)
        {
            GenerarLayout = false;
            try
            {
                int dispenserId = _srvDispenser.GuardarNuevoDispenser(modelo.DispenserModelo, CurrentToken);

                var result = new { exito = "0", mensaje = "El dispenser ha sido creado exitósamente", dispenser_id = dispenserId };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { exito = "1", mensaje = ex.Message, dispenser_id = 0 };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion

        #region /Edit
        /// <summary>
        /// Loads the edit form for one dispenser. It requests four satellite tables, leaving out
        /// the state and condition lists that Create loads. It then reads the same dispenser twice:
        /// the service supplies the editable DispenserModelo, and the repository supplies the
        /// complete view in DispensersView.
        /// </summary>
        [TokenValidation("DISPENSERS_EDIT")]
        public ActionResult Edit(int id)
        {
            // The highlighted option uses the search page's code, while the breadcrumb array ends
            // at the edit code.
            CodigoOpcionSeleccionada = "DISPENSERS_BUSCAR";
            CodigosOpcionNavegacion = new string[] { "HOME", "DISPENSERS", "DISPENSERS_EDIT" };

            var model = new Dispenser_Edit();

            var datosSatelites = new List<ValoresTablasSateliteDTO>();
            var datosAgregar = new List<int>();
            datosAgregar.Add(TABLA_Codigos_Marcas_Dispensers);
            datosAgregar.Add(TABLA_Tipos_Dispensers);
            datosAgregar.Add(TABLA_Tipos_Contratos_Dispensers);
            datosAgregar.Add(TABLA_Colores);

            datosSatelites = _srvGeneral.ObtenerValoresSatelites(datosAgregar, CurrentToken);
            model.Codigos_Marcas_Dispensers = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_Codigos_Marcas_Dispensers).ToList();
            model.Tipos_Dispensers = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_Tipos_Dispensers).ToList();
            model.Tipos_Contratos_Dispensers = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_Tipos_Contratos_Dispensers).ToList();
            model.Colores = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_Colores).ToList();

            //-- Se obtiene el Dispenser
            model.DispenserModelo = _srvDispenser.ObtenerDispenser(id, CurrentToken);
            model.DispensersView = _repDispensers.Get_Dispenser_Completo(id);
            return View(model);
        }

        /// <summary>
        /// Sends the posted DispenserModelo to ModificarDispenser. Both outcomes echo that model's
        /// id as a string, so the client receives the same id whether or not the change was saved.
        /// </summary>
        [TokenValidation("DISPENSERS_EDIT")]
        [HttpPost]
        public JsonResult Edit(Dispenser_Edit modelo)
        {
            try
            {
                GenerarLayout = false;
                _srvDispenser.ModificarDispenser(modelo.DispenserModelo, CurrentToken);

                var result = new { exito = "0", mensaje = "El Dispenser ha sido modificado exitósamente", dispenser_id = modelo.DispenserModelo.id.ToString() };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { exito = "1", mensaje = ex.Message, dispenser_id = modelo.DispenserModelo.id.ToString() };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }


        #endregion

        #region /Index

        [TokenValidation("DISPENSERS_BUSCAR")]
        public ActionResult Index()
        {
            CodigoOpcionSeleccionada = "DISPENSERS_BUSCAR";
            CodigosOpcionNavegacion = new string[] { "HOME", "DISPENSERS_BUSCAR" };

            var model = new Dispenser_Index();
            var datosSatelites = new List<ValoresTablasSateliteDTO>();
            var datosAgregar = new List<int>();
            datosAgregar.Add(TABLA_Tipos_Dispensers);
            datosAgregar.Add(TABLA_Tipos_Contratos_Dispensers);
            datosAgregar.Add(TABLA_Estados_Dispensers);
            datosAgregar.Add(TABLA_UbicacionesDispensers);
            datosAgregar.Add(TABLA_CondicionesDispensers);

            datosSatelites = _srvGeneral.ObtenerValoresSatelites(datosAgregar, CurrentToken);
            model.Tipos_Dispensers = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_Tipos_Dispensers).ToList();
            // Insert acts on the new list produced by ToList, so datosSatelites itself is left
            // unchanged. The other lists built from it are not affected.
            model.Tipos_Dispensers.Insert(0, new ValoresTablasSateliteDTO { valor_ids = 0, valorTexto = "--Todos--" });

            model.Tipos_Contratos_Dispensers = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_Tipos_Contratos_Dispensers).ToList();
            model.Tipos_Contratos_Dispensers.Insert(0, new ValoresTablasSateliteDTO { valor_ids = 0, valorTexto = "--Todos--" });

            model.Estados_Dispensers = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_Estados_Dispensers).ToList();
            model.Estados_Dispensers.Insert(0, new ValoresTablasSateliteDTO { valor_ids = 0, valorTexto = "--Todos--" });

            model.Ubicaciones_Dispensers = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_UbicacionesDispensers).ToList();
            model.Ubicaciones_Dispensers.Insert(0, new ValoresTablasSateliteDTO { valor_ids = 0, valorTexto = "--Todos--" });

            model.Condiciones_Dispensers = datosSatelites.Where(e => e.tablaSatelites_id == TABLA_CondicionesDispensers).ToList();
            model.Condiciones_Dispensers.Insert(0, new ValoresTablasSateliteDTO { valor_ids = 0, valorTexto = "--Todos--" });

            return View(model);
        }

        [TokenValidation("DISPENSERS_BUSCAR")]
        [HttpPost]
        public ActionResult Buscar(Dispenser_Index modelo)
        {
            GenerarLayout = false;
            try
            {
                modelo.ListaBuscarDispensers = _srvDispenser.BuscarDispensers(null,
                                                                              modelo.DispenserModelo.numeroSerie,
                                                                              modelo.DispenserModelo.numeroInterno,
                                                                              (modelo.DispenserModelo.tipoDispenser_ids > 0 ? modelo.DispenserModelo.tipoDispenser_ids : (int?)null),
                                                                              (modelo.DispenserModelo.codigoCarcaDispenser_ids > 0 ? modelo.DispenserModelo.codigoCarcaDispenser_ids : (int?)null),
                                                                              (modelo.DispenserModelo.clienteActual_id.HasValue && modelo.DispenserModelo.clienteActual_id.Value > 0 ? modelo.DispenserModelo.clienteActual_id : null),
                                                                              (modelo.DispenserModelo.estadoDispenserActual_ids > 0 ? modelo.DispenserModelo.estadoDispenserActual_ids : (int?)null),
                                                                              (modelo.DispenserModelo.tipoContratoActual_ids > 0 ? modelo.DispenserModelo.tipoContratoActual_ids : (int?)null),
                                                                              (modelo.DispenserModelo.condicionActual_ids > 0 ? modelo.DispenserModelo.condicionActual_ids : (int?)null),
                                                                              (modelo.DispenserModelo.ubicacionActual_ids > 0 ? modelo.DispenserModelo.ubicacionActual_ids : (int?)null),
                                                                               false);

                // Renders the _BuscarResult partial with the incoming model, which now carries
                // ListaBuscarDispensers. The page's dropdown lists are not rebuilt here.
                return View("_BuscarResult", modelo);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Free-text lookup. The single string goes to the service's two-argument BuscarDispensers
        /// overload, which takes the session rather than the token. Matches come back under
        /// ListaResultado, with codigoExito 0 and an empty mensajeExito.
        /// </summary>
        [TokenValidation("DISPENSERS_BUSCAR")]
        [HttpPost]
        public JsonResult BusquedaRapida(string valorBuscado)
        {
            GenerarLayout = false;

            try
            {
                var result = _srvDispenser.BuscarDispensers(valorBuscado, CurrentSession);
                return Json(new { ListaResultado = result, codigoExito = 0, mensajeExito = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { codigoExito = 1, mensajeExito = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Chooses its source from clienteId. With a value, for example clienteId=12, it returns
        /// that client's dispensers through the service and session. Without one, it returns the
        /// repository's list of dispensers available for installation.
        /// </summary>
        [TokenValidation("DISPENSERS_BUSCAR")]
        [HttpGet]
        public JsonResult ObtenerDispensers(int? clienteId)
        {
            GenerarLayout = false;

            try
            {
                var result = clienteId.HasValue ? _srvDispenser.ObtenerDispenserDeClientes(clienteId.Value, CurrentSession) :
                    _repDispensers.ObtenerDispensersDisponiblesParaInstalacion();
                // AllowGet is needed because this is an HttpGet action; an MVC JsonResult refuses
                // GET requests unless it is set.
                return Json(new { dispensersResult = result, codigoExito = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { codigoExito = 1, mensajeExito = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("DISPENSERS_BUSCAR")]
        [HttpGet]
        public JsonResult GetDataForBuscarDispenser()
        {
            GenerarLayout = false;

            try
            {
                var datosSatelites = new List<ValoresTablasSateliteDTO>();
                var datosAgregar = new List<int>();
                datosAgregar.Add(TABLA_Codigos_Marcas_Dispensers);
                datosAgregar.Add(TABLA_Tipos_Dispensers);
                datosAgregar.Add(TABLA_Tipos_Contratos_Dispensers);
                datosAgregar.Add(TABLA_Estados_Dispensers);
                datosAgregar.Add(TABLA_Colores);
                datosAgregar.Add(TABLA_CondicionesDispensers);
                datosAgregar.Add(TABLA_UbicacionesDispensers);

                datosSatelites = _srvGeneral.ObtenerValoresSatelites(datosAgregar, CurrentToken);

                return Json(new
                {
                    codigosExito = 0,
                    Codigos_Marcas_Dispensers = datosSatelites.Where(x => x.tablaSatelites_id == TABLA_Codigos_Marcas_Dispensers).ToList(),
                    Tipos_Dispensers = datosSatelites.Where(x => x.tablaSatelites_id == TABLA_Tipos_Dispensers).ToList(),
                    Tipos_Contratos_Dispensers = datosSatelites.Where(x => x.tablaSatelites_id == TABLA_Tipos_Contratos_Dispensers).ToList(),
                    Estados_Dispensers = datosSatelites.Where(x => x.tablaSatelites_id == TABLA_Estados_Dispensers).ToList(),
                    Colores = datosSatelites.Where(x => x.tablaSatelites_id == TABLA_Colores).ToList(),
                    Condiciones_Dispensers = datosSatelites.Where(x => x.tablaSatelites_id == TABLA_CondicionesDispensers).ToList(),
                    Ubicaciones_Dispensers = datosSatelites.Where(x => x.tablaSatelites_id == TABLA_UbicacionesDispensers).ToList()
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { codigoExito = 1, mensajeExito = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Filtered search sent straight to the repository. Two adjustments run in order:
        /// soloFuncionalesEnPlaya first forces the location to EN_PLAYA and the state to FUNCIONAL,
        /// then a clienteId clears both. For example, clienteId=5 with soloFuncionalesEnPlaya=true
        /// searches that client's dispensers with no location or state filter.
        /// soloFuncionalesEnPlaya=true on its own overrides whatever location and state the caller
        /// sent.
        /// </summary>
        [TokenValidation("DISPENSERS_BUSCAR")]
        [HttpGet]
        public JsonResult BuscarDispensers(int? clienteId, string numeroInterno, int? tipoDispenser_ids, int? condicionActual_ids, int? color_ids, int? estadoDispenserActual_ids, int? ubicacionActual_ids, bool ocultarBloqueados = false, bool soloFuncionalesEnPlaya = false)
        {
            GenerarLayout = false;

            try
            {
                // Runs before the client check, so that check can still undo these two forced
                // values.
                if (soloFuncionalesEnPlaya)
                {
                    ubicacionActual_ids = (int)UBICACION_DISPENSERS.EN_PLAYA;
                    estadoDispenserActual_ids = (int)ESTADOS_DISPENSERS.FUNCIONAL;
                }

                // When a client is given, location and state filters are dropped, whatever values
                // came from the caller or from the block above.
                if (clienteId.HasValue)
                {
                    ubicacionActual_ids = null;
                    estadoDispenserActual_ids = null;
                }

                // Named arguments tie each value to its parameter. Type, condition and color pass
                // through unchanged, including null, and ocultarBloqueados keeps its default of
                // false unless the request sets it.
                var lstResult = _repDispensers.BuscarDispensers(clienteId: clienteId,
                                                               numeroInterno: numeroInterno,
                                                               tipoDispenser_ids: tipoDispenser_ids,
                                                               estadoDispenserActual_ids: estadoDispenserActual_ids,
                                                               color_ids: color_ids,
                                                               condicionActual_ids: condicionActual_ids,
                                                               ubicacionActual_ids: ubicacionActual_ids,
                                                               ocultarBloqueados: ocultarBloqueados);

                return Json(new { dispensersResult = lstResult, codigoExito = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { codigoExito = 1, mensajeExito = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Returns the repository's complete view of one dispenser, the same call Edit uses to fill
        /// DispensersView. It is wrapped in the shared dispensersResult envelope.
        /// </summary>
        [TokenValidation("DISPENSERS_BUSCAR")]
        [HttpGet]
        public JsonResult ObtenerDispenser(int dispenser_id)
        {
            GenerarLayout = false;

            try
            {
                var lstResult = _repDispensers.Get_Dispenser_Completo(dispenser_id);

                return Json(new { dispensersResult = lstResult, codigoExito = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { codigoExito = 1, mensajeExito = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Looks a dispenser up by its internal number as the client typed it. The string is not
        /// trimmed or checked here, so an empty or null value goes to the repository unchanged.
        /// </summary>
        [TokenValidation("DISPENSERS_BUSCAR")]
        [HttpGet]
        public JsonResult ObtenerDispenserPorNumeroInterno(string numero)
        {
            GenerarLayout = false;

            try
            {
                var lstResult = _repDispensers.ObtenerDispenserPorNumeroInterno(numero);

                return Json(new { dispensersResult = lstResult, codigoExito = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { codigoExito = 1, mensajeExito = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }


        /// <summary>
        /// Uses the same dispensersResult and codigoExito envelope as the other lookups, backed by
        /// the repository's ObtenerDispenserConDetalles.
        /// </summary>
        [TokenValidation("DISPENSERS_BUSCAR")]
        [HttpGet]
        public JsonResult ObtenerDispenserConDetalles(int dispenserId)
        {
            GenerarLayout = false;

            try
            {
                var lstResult = _repDispensers.ObtenerDispenserConDetalles(dispenserId);

                return Json(new { dispensersResult = lstResult, codigoExito = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { codigoExito = 1, mensajeExito = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Deletes through the service with the current token, under its own DISPENSERS_ELIMINAR
        /// code. Success echoes the requested id as a string, while failure reports dispenser_id
        /// "0" along with the exception message.
        /// </summary>
        [TokenValidation("DISPENSERS_ELIMINAR")]
        [HttpPost]
        public JsonResult Eliminar(int dispenser_id)
        {
            GenerarLayout = false;
            try
            {
                _srvDispenser.EliminarDispenser(dispenser_id, CurrentToken);

                var result = new { exito = "0", mensaje = "El dispenser ha sido eliminado exitósamente", dispenser_id = dispenser_id.ToString() };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var result = new { exito = "1", mensaje = ex.Message, dispenser_id = "0" };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion
    }
}
