/*
 * Manages the values of satellite tables from the back office. The GET actions (Create, Edit and
 * Index) set the selected menu option and the navigation codes, load the satellite table list
 * through the general service with the current token, and render a full view. The POST actions
 * turn layout generation off. They then return either a partial result view or a JSON object whose
 * estado is "0" on success, or "1" with the exception message on failure. Each action carries a
 * TokenValidation attribute naming the option code it belongs to.
 */
namespace DalveDor.FrontEnd.WebUI.Controllers
{
    using DalveDor.BackEnd.DataRepository.Interfaces;
    using DalveDor.FrontEnd.WebCore.Services.Interfaces;
    using DalveDor.FrontEnd.WebUI.Models.Pages;
    using System.Web.Mvc;
    using System;

    public class TablasSatelitesController : BaseController
    {
        private IService_Usuario _srvUsuario;

        public TablasSatelitesController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral, IService_Usuario srvUsuario)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvUsuario = srvUsuario;
            _repUsuarios = repUsuarios;
        }

        [TokenValidation("BACKOFFICE_SAT_NUE")]
        public ActionResult Create()
        {
            CodigoOpcionSeleccionada = "BACKOFFICE_SAT_NUE";
            CodigosOpcionNavegacion = new string[] { "HOME", "BACKOFFICE_SAT_NUE" };

            TablasSatelites_Create _modelo = new TablasSatelites_Create();
            _modelo.TablasSatelites = _srvGeneral.ObtenerTablasSatelites(CurrentToken);
            return View(_modelo);
        }

        [TokenValidation("BACKOFFICE_SAT_NUE")]
        [HttpPost]
        public JsonResult Guardar(TablasSatelites_Create modelo)
        {
            // Turned off because this action answers with JSON rather than a full page.
            GenerarLayout = false;

            try
            {
                // The id returned for the new value is echoed back as registro_id, so the caller
                // can refer to the created record.
                int valor_id = _srvGeneral.GuardarNuevo_ValorTabla(modelo.ValoresModelo, CurrentToken);
                var resultado = new { estado = "0", mensaje = "El valor ha sido creado exitósamente", registro_id = valor_id.ToString() };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                // On any exception, its message goes back to the caller and registro_id is "0".
                var resultado = new { estado = "1", mensaje = e.Message, registro_id = "0" };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
            
        }

        [TokenValidation("BACKOFFICE_SAT_EDIT")]
        public ActionResult Edit(int id)
        {
            CodigoOpcionSeleccionada = "BACKOFFICE_SAT_EDIT";
            // The navigation path passes through the Index option, unlike Create, which links
            // straight from HOME.
            CodigosOpcionNavegacion = new string[] { "HOME", "BACKOFFICE_SATELITES", "BACKOFFICE_SAT_EDIT" };

            TablasSatelites_Edit _modelo = new TablasSatelites_Edit();
            // Loads both the value being edited and the full table list, so the view has the
            // record and the choice of tables.
            _modelo.ValoresModelo = _srvGeneral.ObtenerValorTablaSatelite(id, CurrentToken);
            _modelo.TablasSatelites = _srvGeneral.ObtenerTablasSatelites(CurrentToken);
            return View(_modelo);
        }

        [TokenValidation("BACKOFFICE_SAT_EDIT")]
        [HttpPost]
        public JsonResult Edit(TablasSatelites_Edit modelo)
        {
            try
            {
                // This sits inside the try but before any call that can throw, so both the success
                // response and the error response skip the layout.
                GenerarLayout = false;
                _srvGeneral.Modificar_ValorTablaSatelite(modelo.ValoresModelo, CurrentToken);
                var resultado = new { estado = "0", mensaje = "El valor ha sido modificado exitósamente", registro_id = modelo.ValoresModelo.id.ToString() };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                // Unlike Guardar and Eliminar, the error response still echoes the submitted id
                // instead of "0".
                var resultado = new { estado = "1", mensaje = e.Message, registro_id = modelo.ValoresModelo.id.ToString() };
                return Json(resultado, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("BACKOFFICE_SATELITES")]
        public ActionResult Index()
        {
            CodigoOpcionSeleccionada = "BACKOFFICE_SATELITES";
            CodigosOpcionNavegacion = new string[] { "HOME", "BACKOFFICE_SATELITES" };

            TablasSatelites_Index _modelo = new TablasSatelites_Index();
            _modelo.TablasSatelites = _srvGeneral.ObtenerTablasSatelites(CurrentToken);
            return View(_modelo);
        }
        
        [TokenValidation("BACKOFFICE_SATELITES")]
        [HttpPost]
        public ActionResult Buscar(TablasSatelites_Index modelo)
        {
            GenerarLayout = false;

            try
            {
                // A table id that is null, zero or negative is passed as null, so the search uses
                // only the text. For example, tablaSatelites_id 0 becomes null, while 5 is passed
                // as 5.
                modelo.ListaBuscarValores = _srvGeneral.Obtener_ValoresTablaSatelite(modelo.ValoresModelo.valorTexto, (modelo.ValoresModelo.tablaSatelites_id.HasValue && modelo.ValoresModelo.tablaSatelites_id.Value > 0 ? modelo.ValoresModelo.tablaSatelites_id : null), CurrentToken);
                // Renders only the partial result view, with the found values placed in the model.
                return View("_BuscarResult", modelo);
            }
            catch (Exception)
            {
                return null;
            }
        }

        [TokenValidation("BACKOFFICE_SATELITES")]
        [HttpPost]
        public JsonResult Eliminar(int valor_id)
        {
            GenerarLayout = false;

            try
            {
                _srvGeneral.Eliminar_ValorTablaSatelite(valor_id, CurrentToken);
                var resultado_exitoso = new { estado = "0", mensaje = "El valor ha sido eliminado exitósamente", registro_id = valor_id.ToString() };
                return Json(resultado_exitoso, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                // As in Guardar, a failure returns estado "1", the exception message and
                // registro_id "0".
                var resultado_error = new { estado = "1", mensaje = e.Message, registro_id = "0" };
                return Json(resultado_error, JsonRequestBehavior.AllowGet);
            }
            
        }

        /// <summary>
        /// Guarded with the HOME option code rather than a back-office code, and reachable by GET.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerValores(System.Collections.Generic.List<int> idsTablas)
        {
            GenerarLayout = false;

            try
            {
                // The list of table ids is passed straight to the service, which returns the
                // values for those tables.
                var valoresTablas = _srvGeneral.ObtenerValoresSatelites(idsTablas, CurrentToken);
                // Here estado is a number rather than a string as in the other JSON actions, and
                // on success mensaje carries the values data rather than a text message.
                return Json(new { estado = 0, mensaje = valoresTablas }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { estado = 1, mensaje = e.Message }, JsonRequestBehavior.AllowGet);
            }           
        }
    }
}
