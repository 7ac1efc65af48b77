/*
 * Serves the back-office screen that links menu options to roles. One action renders the view, and
 * another returns every role, every menu option and the existing role-option pairs as JSON. Two
 * POST actions grant or remove one option for one role. All actions require the OPCIONES_X_ROLES
 * token check. Each JSON action turns any exception into an Error result with the message, and the
 * grant and remove actions echo opcionId and rolId in both success and error responses.
 */
using System;
using System.Transactions;
using System.Web.Mvc;
using Unity;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using WebMatrix.WebData;
using DalveDor.FrontEnd.WebUI.Models;
using DalveDor.Common.Utilities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class SecurityController : BaseController
    {
        private IService_Usuario _srvUsuario;


        public SecurityController(IRepository_Usuarios repUsuarios,
            IService_Security srvSecurity,
            IService_Menu srvMenu,
            IService_General srvGeneral,
            IService_Usuario srvUsuario,
            IService_Logs srvLogs)
        {
            // Fills the inherited fields, including the logs service, along with the user service
            // that only this controller holds.
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvUsuario = srvUsuario;
            _srvLogs = srvLogs;
            _repUsuarios = repUsuarios;
        }

        #region Opciones por Rol Backoffice
        [HttpGet]
        [TokenValidation("OPCIONES_X_ROLES")]
        public ActionResult OpcionesXRoles()
        {
            CodigoOpcionSeleccionada = "OPCIONES_X_ROLES";
            CodigosOpcionNavegacion = new string[] { "SECURITY", "OPCIONES_X_ROLES" };

            return View();
        }

        /// <summary>
        /// This action has no verb attribute, but both of its results use DenyGet. Under MVC a GET
        /// request therefore fails when the JSON is written, so callers must use another verb such
        /// as POST.
        /// </summary>
        [TokenValidation("OPCIONES_X_ROLES")]
        public JsonResult ObtenerRolesYOpciones()
        {
            GenerarLayout = false;

            try
            {
                // The data comes from two sources: the menu service supplies the roles and the
                // role-option pairs, and the users repository supplies the options. The pairs are
                // returned as a flat list alongside the other two lists, not nested inside them.
                List<Role_DTO> roles = _srvMenu.ObtenerRolesTodos();

                List<OpcionesMenu_DTO> opciones = _repUsuarios.ObtenerOpcionesMenuTodos();

                List<OpcionesMenuXRol_DTO> opcionesMenuXRol = _srvMenu.ObtenerOpcionesPorRoles();

                return Json(new
                {
                    result = GetJsonResult.Ok,
                    roles = roles,
                    opciones = opciones,
                    opcionesXRol = opcionesMenuXRol,
                }, JsonRequestBehavior.DenyGet);
            }
            catch (Exception ex)
            {
                return Json(new { result = GetJsonResult.Error, mensaje = ex.Message }, JsonRequestBehavior.DenyGet);
            }
        }

        [TokenValidation("OPCIONES_X_ROLES")]
        [HttpPost]
        public JsonResult AsignarPermiso(int opcionId, int rolId)
        {
            GenerarLayout = false;

            try
            {
                // The argument order is reversed from the action's parameters: the service takes
                // rolId first, then opcionId.
                _srvMenu.AsignarOpcionARol(rolId, opcionId);

                return Json(new
                {
                    result = GetJsonResult.Ok,
                    opcionId = opcionId,
                    rolId = rolId
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // The ids are returned even on failure, so the response names the pair whose
                // change failed.
                return Json(new
                {
                    result = GetJsonResult.Error,
                    opcionId = opcionId,
                    rolId = rolId,
                    mensaje = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("OPCIONES_X_ROLES")]
        [HttpPost]
        public JsonResult QuitarPermiso(int opcionId, int rolId)
        {
            GenerarLayout = false;

            try
            {
                // As in AsignarPermiso, the service receives rolId before opcionId.
                _srvMenu.QuitarOpcionARol(rolId, opcionId);

                return Json(new
                {
                    result = GetJsonResult.Ok,
                    opcionId = opcionId,
                    rolId = rolId
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new
                {
                    result = GetJsonResult.Error,
                    opcionId = opcionId,
                    rolId = rolId,
                    mensaje = ex.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion
    }
}
