/*
 * Handles sign-in. The three POST actions each ask the user repository to open a session from a
 * user name and password, pass the returned token to SetTokenCookie, and reply with JSON. Index
 * passes an empty value to SetTokenCookie before showing the sign-in view. No exception escapes
 * these actions: any failure becomes a JSON reply with message 1 and the exception text in
 * respuesta. The variants differ in how they take input and in what respuesta carries, and the
 * ControladorPlaya variant checks roles before the token is stored.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebUI.Models.Pages;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class SessionController : BaseController
    {
        /// <summary>
        /// The dependencies go into fields inherited from BaseController, which the actions read.
        /// None of them is checked for null here.
        /// </summary>
        public SessionController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _repUsuarios = repUsuarios;
        }

        //
        // GET: /Session/

        public ActionResult Index()
        {
            SetTokenCookie("");

            return View();
        }

        [HttpPost]
        public JsonResult IniciarSesion(InicioSesion_Model request)
        {
            try
            {
                // A throw from IniciarSesion, or a returned session whose User is null, ends up in
                // the catch block as a reply with message "1".
                var session = _repUsuarios.IniciarSesion(request.nombreUsuario, request.password);
                SetTokenCookie(session.tokenValido);

                

                // Success is signalled by message "0". Token and obs both carry the same token
                // string, and respuesta is a greeting built from nombreApellido.
                var valoresRetorno = new
                {
                    message = "0",
                    respuesta = "Bienvenido " + session.User.nombreApellido,
                    Token = session.tokenValido,
                    obs = session.tokenValido
                };

                return Json(valoresRetorno, JsonRequestBehavior.AllowGet);
            }
            catch (System.Exception ex)
            {
                // The error reply has no Token member and obs is "0", so clients tell the two
                // cases apart by message.
                var valoresRetorno = new 
                {

                    message = "1",
                    respuesta = ex.Message,
                    obs = "0"
                };
                return Json(valoresRetorno, JsonRequestBehavior.AllowGet);
            }
        }
        [HttpPost]
        public JsonResult IniciarSesionExterno(string username, string password)
        {
            try
            {
                // Follows the same flow as IniciarSesion but reads loose form fields instead of a
                // model, and returns the whole User object in respuesta rather than a greeting.
                var session = _repUsuarios.IniciarSesion(username, password);
                SetTokenCookie(session.tokenValido);

                var valoresRetorno = new
                {
                    message = "0",
                    respuesta = session.User,
                    Token = session.tokenValido,
                    obs = session.tokenValido
                };

                return Json(valoresRetorno, JsonRequestBehavior.AllowGet);
            }
            catch (System.Exception ex)
            {
                var valoresRetorno = new
                {

                    message = "1",
                    respuesta = ex.Message,
                    obs = "0"
                };
                return Json(valoresRetorno, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        public JsonResult IniciarSesionControladorPlaya(string username, string password)
        {
            try
            {
                var session = _repUsuarios.IniciarSesion(username, password);
                //leo el dto para verificar que rol tiene
                if (!session.User.rolesDeUsuario.Select(x=> x.rol_id).ToList().Contains(ROL_ControladorPlaya))
                {
                    // Accepts a yard checker or a driver; only when both roles are missing is
                    // the sign-in rejected.
                    if (!session.User.rolesDeUsuario.Select(x => x.rol_id).ToList().Contains(ROL_Repartidor) )
                    {
                        throw new Exception("El usuario no es ni repartidor ni controlador de playa");
                    }
                }  

                // The repository has already opened the session before the role check, but the
                // token is handed to SetTokenCookie only when the check passes.
                SetTokenCookie(session.tokenValido);

                // Unlike the other two actions, message and obs are numbers here, so JSON clients
                // receive 0 and 1 rather than "0" and "1".
                var valoresRetorno = new
                {
                    message = 0,
                    respuesta = session.User,
                    Token = session.tokenValido,
                    obs = 1
                };

                return Json(valoresRetorno, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // The failure reply is numeric too, so a rejected role yields message 1 with the
                // role error text in respuesta.
                var valoresRetorno = new
                {

                    message = 1,
                    respuesta = ex.Message,
                    obs = 0
                };
                return Json(valoresRetorno, JsonRequestBehavior.AllowGet);
            }
        }
    }
}
