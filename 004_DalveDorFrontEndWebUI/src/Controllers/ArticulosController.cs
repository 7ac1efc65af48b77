/*
 * Serves the article screens and their AJAX endpoints. GET actions build page models for creating,
 * editing and searching articles. The POST and offline actions call the article service, or the
 * article repository for stock movements, and answer with JSON. Every action carries a
 * TokenValidation attribute naming an option code, and the page actions also set
 * CodigoOpcionSeleccionada and CodigosOpcionNavegacion. Each page loads its dropdown data with one
 * ObtenerValoresSatelites call and then splits the rows by tablaSatelites_id. JSON replies share a
 * Resultado/Mensaje shape: Resultado is "0" or 0 on success, and "1" or 1 when an exception was
 * caught, with its message in Mensaje.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebUI.Models.Pages;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// Members used here but not declared here, such as CurrentToken, CurrentSession, GenerarLayout
    /// and the TABLA_ constants, come from the base class chain.
    /// </summary>
    public class ArticulosController : BaseController
    {
        #region Atributos
        private IService_Articulos _srvArticulo;
        private IService_Usuario _srvUsuario;
        private IService_Reparto _srvReparto;
        /// <summary>
        /// Only GuardarMovimientoDeStock uses _repArticulos; the other article reads and writes go
        /// through _srvArticulo.
        /// </summary>
        private IRepository_Articulos _repArticulos;
        #endregion

        #region Constructor
        /// <summary>
        /// Of the seven injected dependencies, four are stored in fields declared by the base
        /// class: _srvSecurity, _srvMenu, _srvGeneral and _repUsuarios.
        /// </summary>
        public ArticulosController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral, IService_Articulos srvArticulo, IService_Usuario srvUsuario, IRepository_Articulos repArticulos)
        {
            this._srvSecurity = srvSecurity;
            this._srvMenu = srvMenu;
            this._srvGeneral = srvGeneral;
            this._srvArticulo = srvArticulo;
            this._srvUsuario = srvUsuario;
            this._repArticulos = repArticulos;
            this._repUsuarios = repUsuarios;
        }
        #endregion

        #region Sección GET
        [TokenValidation("ARTICULOS_NUEVO")]
        public ActionResult Create()
        {
            CodigoOpcionSeleccionada = "ARTICULOS_NUEVO";
            CodigosOpcionNavegacion = new string[] { "HOME", "ARTICULOS", "ARTICULOS_NUEVO" };
            Articulo_Create modelo = new Articulo_Create();
            // One service call fetches all six satellite tables, and the flat result is
            // partitioned in memory below. A new dropdown needs its table id added to this list
            // and a matching Where filter, or its list comes back empty.
            var Valores = this._srvGeneral.ObtenerValoresSatelites(new System.Collections.Generic.List<int> { TABLA_Tipos_Envases,
                                                                                                              TABLA_Rubros,
                                                                                                              TABLA_Unidad,
                                                                                                              TABLA_TiposArticulos,
                                                                                                              TABLA_MarcasArticulos,
                                                                                                              TABLA_RubrosFiscales }, CurrentToken);
            modelo.Tipos_Envases = Valores.Where(e => e.tablaSatelites_id == TABLA_Tipos_Envases).ToList();
            modelo.Rubros = Valores.Where(e => e.tablaSatelites_id == TABLA_Rubros).ToList();
            modelo.Unidades = Valores.Where(e => e.tablaSatelites_id == TABLA_Unidad).ToList();
            modelo.RubrosFiscales = Valores.Where(e => e.tablaSatelites_id == TABLA_RubrosFiscales).ToList();
            modelo.Marcas = Valores.Where(e => e.tablaSatelites_id == TABLA_MarcasArticulos).ToList();
            modelo.Tipos = Valores.Where(e => e.tablaSatelites_id == TABLA_TiposArticulos).ToList();
            // IVA types come from their own call, not from the satellite tables.
            modelo.TiposDeIva = this._srvGeneral.ObtenerTiposDeIva(CurrentToken);

            return View(modelo);
        }

        [TokenValidation("ARTICULOS_BUSCAR")]
        public ActionResult EditArticulo(int id)
        {
            CodigoOpcionSeleccionada = "ARTICULOS_BUSCAR";
            // Here the breadcrumb skips the ARTICULOS level, and the selected option is the search
            // entry rather than an edit entry.
            CodigosOpcionNavegacion = new string[] { "HOME", "ARTICULOS_BUSCAR", "ARTICULOS_EDITAR" };
            Articulo_Edit modelo = new Articulo_Edit();
            var Valores = this._srvGeneral.ObtenerValoresSatelites(new System.Collections.Generic.List<int> { TABLA_Rubros,
                                                                                                              TABLA_Unidad,
                                                                                                              TABLA_Tipos_Envases,
                                                                                                              TABLA_TiposArticulos,
                                                                                                              TABLA_MarcasArticulos,
                                                                                                              TABLA_RubrosFiscales }, CurrentToken);
            modelo.Rubros = Valores.Where(e => e.tablaSatelites_id == TABLA_Rubros).ToList();
            modelo.Unidades = Valores.Where(e => e.tablaSatelites_id == TABLA_Unidad).ToList();
            modelo.Tipos_Envases = Valores.Where(e => e.tablaSatelites_id == TABLA_Tipos_Envases).ToList();
            modelo.RubrosFiscales = Valores.Where(e => e.tablaSatelites_id == TABLA_RubrosFiscales).ToList();
            modelo.Marcas = Valores.Where(e => e.tablaSatelites_id == TABLA_MarcasArticulos).ToList();
            modelo.Tipos = Valores.Where(e => e.tablaSatelites_id == TABLA_TiposArticulos).ToList();
            modelo.TiposDeIva = this._srvGeneral.ObtenerTiposDeIva(CurrentToken);
            // The article is loaded by id and placed beside the lookup lists. Opening this form
            // needs ARTICULOS_BUSCAR, but the POST that saves it needs ARTICULOS_EDITAR.
            modelo.ArticuloModelo = this._srvArticulo.ObtenerArticulo(id, CurrentToken);

            return View(modelo);
        }
        #endregion

        #region Sección POST
        [TokenValidation("ARTICULOS_NUEVO")]
        [HttpPost]
        public JsonResult GuardarArticulo(Articulo_Create modelo)
        {
            // The flag is cleared before the try, so it is already set when the catch builds its
            // reply.
            GenerarLayout = false;
            try
            {
                // The service returns the new article's id. It is echoed back as a string in
                // Articulo_id, and the failure reply sends "0" instead.
                int Articulo_id = this._srvArticulo.GuardarNuevoArticulo(modelo.ArticuloModelo, CurrentToken);
                var resultado = new
                {
                    Resultado = "0",
                    Mensaje = "El articulo ha sido creado exitósamente",
                    Articulo_id = Articulo_id.ToString()
                };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var resultado = new
                {
                    Resultado = "1",
                    Mensaje = ex.Message,
                    Articulo_id = "0"
                };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("ARTICULOS_EDITAR")]
        [HttpPost]
        public JsonResult EditArticulo(Articulo_Edit modelo)
        {
            try
            {
                GenerarLayout = false;
                this._srvArticulo.ModificarArticulo(modelo.ArticuloModelo, CurrentToken);
                var resultado = new
                {
                    Resultado = "0",
                    Mensaje = "El Artículo ha sido modificado exitósamente",
                    Articulo_id = modelo.ArticuloModelo.id.ToString()
                };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // On failure the posted id is echoed back, whereas the create and delete failure
                // replies send "0".
                var resultado = new
                {
                    Resultado = "1",
                    Mensaje = ex.Message,
                    Articulo_id = modelo.ArticuloModelo.id.ToString()
                };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region Sección Index

        [TokenValidation("ARTICULOS_BUSCAR")]
        public ActionResult Index()
        {
            CodigoOpcionSeleccionada = "ARTICULOS_BUSCAR";
            CodigosOpcionNavegacion = new string[] {"HOME", "ARTICULOS_BUSCAR"};
            Articulo_Index modelo = new Articulo_Index();
            var Valores = this._srvGeneral.ObtenerValoresSatelites(new System.Collections.Generic.List<int> { TABLA_Rubros,
                                                                                                              TABLA_TiposArticulos }, CurrentToken);
            modelo.Rubros = Valores.Where(e => e.tablaSatelites_id == TABLA_Rubros).ToList();
            modelo.Tipos = Valores.Where(e => e.tablaSatelites_id == TABLA_TiposArticulos).ToList();
            modelo.Rubros.Insert(0, new ValoresTablasSateliteDTO { valor_ids = 0, valorTexto = "--Todos--" });
            return View(modelo);
        }

        [TokenValidation("ARTICULOS_BUSCAR")]
        [HttpPost]
        public ActionResult BuscarArticulos(Articulo_Index modelo)
        {
            GenerarLayout = false;
            try
            {
                // A zero in either field means no filter. For example, rubro_ids 0 and
                // tipoArticulo_ids 3 become Rubro_ids null and TipoArticulo_ids 3, so only the
                // type limits the search.
                int? Rubro_ids = null;
                int? TipoArticulo_ids = null;

                if (modelo.ArticuloModelo.rubro_ids != 0)
                    Rubro_ids = modelo.ArticuloModelo.rubro_ids;
                if (modelo.ArticuloModelo.tipoArticulo_ids != 0)
                    TipoArticulo_ids = modelo.ArticuloModelo.tipoArticulo_ids;

                // The id criterion is null, and the code and name are passed straight from the
                // form, with no token. Articles marked eliminado are dropped after the service
                // returns, not by the search itself. The partial view receives the whole model
                // with ListaBuscarArticulos filled.
                modelo.ListaBuscarArticulos = this._srvArticulo.BuscarArticulos(null, modelo.ArticuloModelo.codigoInterno, modelo.ArticuloModelo.nombreArticulo, Rubro_ids, TipoArticulo_ids).Where(x => x.eliminado == false).ToList();

                return View("_BuscarArticulosResult", modelo);
            }
            catch (Exception)
            {
                return null;
            }
        }

        [TokenValidation("ARTICULOS_EDITAR")]
        [HttpPost]
        public JsonResult EliminarArticulo(int Articulo_id)
        {
            // Deleting is guarded by ARTICULOS_EDITAR; no separate delete code is used.
            GenerarLayout = false;
            try
            {
                this._srvArticulo.EliminarArticulo(Articulo_id, CurrentToken);
                var resultado = new
                {
                    Resultado = "0",
                    Mensaje = "El articulo ha sido eliminado exitósamente",
                    Articulo_id = Articulo_id.ToString()
                };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var resultado = new
                {
                    Resultado = "1",
                    Mensaje = ex.Message,
                    Articulo_id = "0"
                };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region Métodos Offline
        [TokenValidation("ARTICULOS_BUSCAR")]
        [HttpGet]
        public JsonResult ObtenerArticulosRetornables()
        {
            GenerarLayout = false;
            try
            {
                // Every search criterion is null. The result is then filtered in memory to
                // articles whose tipoEnvase_ids equals TiposDeEnvases.Retornable and that are not
                // eliminado.
                var Lista = (from l in this._srvArticulo.BuscarArticulos(null, null, null, null, null) where l.tipoEnvase_ids == (int)TiposDeEnvases.Retornable && l.eliminado == false select l).ToList();
                // In the offline actions Resultado is the number 0 or 1, not the string that the
                // page actions send. Script code that compares it strictly with "0" will not
                // match.
                var Resultado = new
                {
                    Resultado = 0,
                    Mensaje = "",
                    Lista = Lista
                };
                return Json(Resultado, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var Resultado = new
                {
                    Resultado = 1,
                    Mensaje = ex.Message
                };
                return Json(Resultado, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("ARTICULOS_BUSCAR")]
        [HttpGet]
        public JsonResult ObtenerArticulosResumen()
        {
            GenerarLayout = false;
            try
            {
                // The summary list is returned as it comes from the service; no eliminado filter
                // is applied here.
                var Lista = this._srvArticulo.Obtener_ArticulosResumen();
                var Resultado = new
                {
                    Resultado = 0,
                    Mensaje = "",
                    Lista = Lista
                };
                return Json(Resultado, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var Resultado = new
                {
                    Resultado = 1,
                    Mensaje = ex.Message
                };
                return Json(Resultado, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("ARTICULOS_BUSCAR")]
        [HttpGet]
        public JsonResult GetDataForMovimientoDeStock(int articuloId)
        {
            GenerarLayout = false;
            try
            {
                // The search is by id alone, and the first row is taken. If nothing matches,
                // indexing the empty result throws, and the catch replies with Resultado 1 and the
                // message but no Entidad or Motivos.
                var entidad = this._srvArticulo.BuscarArticulos(articuloId, null, null, null, null)[0];
                // The reasons for a stock movement come from their own satellite table. They are
                // sent unsplit, because only that one table is requested.
                var Motivos = this._srvGeneral.ObtenerValoresSatelites(new System.Collections.Generic.List<int> { TABLA_MotivosMovimientoDeStock }, CurrentToken);
                var Resultado = new
                {
                    Resultado = 0,
                    Motivos = Motivos,
                    Entidad = entidad
                };
                return Json(Resultado, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var Resultado = new
                {
                    Resultado = 1,
                    Mensaje = ex.Message
                };
                return Json(Resultado, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("ARTICULOS_EDITAR")]
        [HttpPost]
        public JsonResult GuardarMovimientoDeStock(MovimientosDeStockDeArticulo_DTO movimiento)
        {
            GenerarLayout = false;
            try
            {
                // This writes through the repository directly, using the session rather than the
                // token. It needs ARTICULOS_EDITAR.
                this._repArticulos.AgregarMovimientoDeStock(movimiento, CurrentSession);
                // Success carries only Resultado 0, with no id of the stored movement.
                var resultado = new { Resultado = 0 };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var resultado = new { Resultado = 1, Mensaje = ex.Message };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion
    }
}
