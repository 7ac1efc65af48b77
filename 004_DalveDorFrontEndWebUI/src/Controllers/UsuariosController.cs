/*
 * Serves the user administration screens and the JSON endpoints behind them. Page actions set the
 * selected menu option and the navigation codes, then return a view. JSON actions turn
 * GenerarLayout off, call the user, menu or general services and wrap the result with the numeric
 * ELogReturnStatus value, turning any exception into status ERROR with its message. Each action is
 * gated by a TokenValidation option code. Save also checks the current user's options, picking the
 * create or edit option according to whether the user is new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebUI.Models;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class UsuariosController : BaseController
    {
        /// <summary>
        /// Service for user lookup, creation, update, deletion and listing by role.
        /// </summary>
        private IService_Usuario _srvUsuario;

        public UsuariosController(IRepository_Usuarios repUsuarios, IService_Usuario srvUsuario, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral)
        {
            _srvUsuario = srvUsuario;
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            this._repUsuarios = repUsuarios;
        }

        [HttpGet]
        [TokenValidation("USUARIOS")]
        public ActionResult Index()
        {
            return View();
        }

        [HttpGet]
        [TokenValidation("USUARIO_CREATE")]
        public ActionResult NuevoUsuario()
        {
            CodigoOpcionSeleccionada = "USUARIO_CREATE";
            // Navigation trail codes, from the root down to the selected option.
            CodigosOpcionNavegacion = new string[] { "HOME", "SECURITY", "USUARIO_CREATE" };
            return View();
        }

        [HttpGet]
        [TokenValidation("USUARIO_EDIT")]
        public ActionResult EditarUsuario()
        {
            CodigoOpcionSeleccionada = "USUARIO_EDIT";
            CodigosOpcionNavegacion = new string[] { "HOME", "SECURITY", "USUARIO_EDIT" };
            // Renders the NuevoUsuario view, but under the edit option's menu selection and trail.
            return View("NuevoUsuario");
        }

        [HttpGet]
        [TokenValidation("USUARIOS_BUSCAR")]
        public ActionResult BuscarUsuario()
        {
            CodigoOpcionSeleccionada = "USUARIOS_BUSCAR";
            CodigosOpcionNavegacion = new string[] { "HOME", "SECURITY", "USUARIOS_BUSCAR" };
            return View();
        }

        [TokenValidation("USUARIOS_BUSCAR")]
        [HttpPost]
        public JsonResult ObtenerUsuarios(string nombreApellido)
        {
            // Set before the try, so the flag is already off whether the lookup succeeds or fails.
            GenerarLayout = false;
            try
            {
                // nombreApellido is passed on unchanged, and any filtering happens in the service.
                List<Usuario_DTO> usuarios = _srvUsuario.Get_UsuariosAll(nombreApellido);
                return Json(new { status = (int)ELogReturnStatus.OK, usuarios = usuarios }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception exc)
            {
                return Json(new { status = (int)ELogReturnStatus.ERROR, mensaje = exc.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// The attribute only requires SECURITY, and the finer create or edit permission is checked
        /// inside the method.
        /// </summary>
        [TokenValidation("SECURITY")]
        [HttpPost]
        public JsonResult Save(Usuario_DTO usuario, List<RolesXUsuario_DTO> roles)
        {
            GenerarLayout = false;
            try
            {
                // A new user needs the create option and an existing one the edit option
                if (!OptionsCurrentUser.Any(x => x.IncluyeOpcion(usuario.id == 0 ? "USUARIO_CREATE" : "USUARIO_EDIT")))
                    throw new Exception("Operación no permitida por seguridad. Consulte con el administrador");

                if (usuario.id == 0)
                {
                    // The user returned by Create_Usuario replaces the posted one, so the response
                    // carries what the service stored. On update the posted object is echoed back
                    // as sent.
                    usuario = _srvUsuario.Create_Usuario(usuario, roles);
                }
                else
                {
                    _srvUsuario.Update_Usuario(usuario, roles);
                }

                return Json(new { status = (int)ELogReturnStatus.OK, usuario = usuario }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception exc)
            {
                return Json(new { status = (int)ELogReturnStatus.ERROR, mensaje = exc.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("USUARIO_CREATE")]
        [HttpPost]
        public JsonResult Delete(string id)
        {
            GenerarLayout = false;
            try
            {
                // Convert.ToInt32 returns 0 for a null id and throws on text that is not numeric;
                // the catch turns that into an ERROR response.
                _srvUsuario.Delete_Usuario(Convert.ToInt32(id));
                return Json(new { status = (int)ELogReturnStatus.OK }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception exc)
            {
                return Json(new { status = (int)ELogReturnStatus.ERROR, mensaje = exc.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("USUARIOS_BUSCAR")]
        [HttpPost]
        public JsonResult ObtenerUsuarioById(string id)
        {
            GenerarLayout = false;
            try
            {
                Usuario_DTO usuario = _srvUsuario.Get_UsuarioById(Convert.ToInt32(id));

                return Json(new { status = (int)ELogReturnStatus.OK, usuario = usuario }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception exc)
            {
                return Json(new { status = (int)ELogReturnStatus.ERROR, mensaje = exc.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("USUARIO_EDIT")]
        public JsonResult ObtenerRoles()
        {
            GenerarLayout = false;
            try
            {
                List<Role_DTO> _roles = _srvMenu.ObtenerRolesTodos();
                // Only the responsible-groups satellite table is requested, and the Where keeps
                // just its rows from the returned list.
                List<ValoresTablasSateliteDTO> tablasSat = _srvGeneral.ObtenerValoresSatelites(new List<int> { TABLA_GruposDeReponsablesIncidentes }, CurrentToken);

                var valoresTablas = tablasSat.Where(e => e.tablaSatelites_id == TABLA_GruposDeReponsablesIncidentes).ToList();


                // Roles and group values go back together, so a single call fills both lists of
                // the user form.
                return Json(new {
                    status = (int)ELogReturnStatus.OK,
                    roles = _roles,
                    valoresTablas = valoresTablas
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception exc)
            {
                return Json(new { status = (int)ELogReturnStatus.ERROR, mensaje = exc.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("USUARIOS_BUSCAR")]
        [HttpGet]
        public JsonResult ObtenerRepartidores()
        {
            try
            {
                GenerarLayout = false;
                // Same lookup as ObtenerUsuariosPorRol, with the role fixed to ROL_Repartidor.
                List<View_UsuariosXRol_DTO> usuarios = _srvUsuario.ObtenerUsuariosPorRol(ROL_Repartidor, CurrentToken);
                // mensaje is sent empty on success, so the client finds the same keys in both
                // outcomes.
                return Json(new { usuarios = usuarios, status = (int)ELogReturnStatus.OK, mensaje = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception exc)
            {
                return Json(new { status = (int)ELogReturnStatus.ERROR, mensaje = exc.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("USUARIOS_BUSCAR")]
        [HttpGet]
        public JsonResult ObtenerUsuariosPorRol(int rolId)
        {
            try
            {
                GenerarLayout = false;
                // rolId comes from the GET query, and a missing or non-numeric value fails model
                // binding before the call.
                List<View_UsuariosXRol_DTO> usuarios = _srvUsuario.ObtenerUsuariosPorRol(rolId, CurrentToken);
                return Json(new { usuarios = usuarios, status = (int)ELogReturnStatus.OK, mensaje = "" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception exc)
            {
                return Json(new { status = (int)ELogReturnStatus.ERROR, mensaje = exc.Message }, JsonRequestBehavior.AllowGet);
            }
        }


    }
}
