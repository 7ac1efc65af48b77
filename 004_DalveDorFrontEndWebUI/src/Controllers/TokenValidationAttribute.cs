/*
 * Action filter that runs before an action. It finds the caller's token, from a cookie first and
 * otherwise from a request header, and loads the matching session from a user repository taken
 * from the route values. It then requires that the session's menu options include the option given
 * to the attribute. On success it stores the session and its menu options in the route values
 * under CURRENT_SESSION and CURRENT_OPTIONS for the action to read, and fills PermisosActuales
 * with option codes. On failure it redirects either to the sign-in page, carrying the current URL,
 * or to Home, and rethrows the exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class TokenValidationAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// This header is read only when the security cookie is absent.
        /// </summary>
        private const string HEADER_TOKEN = "CURRENT_TOKEN";
        public const string CURRENT_SESSION = "CURRENT_SESSION";
        public const string CURRENT_OPTIONS = "CURRENT_OPTIONS";       
        private const string SECURITYCOOKIENAME = "DALVEDORCOOKIE";
        private const string TOKENCOOKIEKEY = "CURRENTTOKENVALUE";
        /// <summary>
        /// The repository is read from route values under this key with an "as" cast. If nothing
        /// placed it there, repoUsuarios is null and the next call throws, which the catch block
        /// rethrows without a redirect.
        /// </summary>
        public const string REPO_USUARIOS = "REPO_USUARIOS";

        private string Option { get; set; }

        /// <summary>
        /// The menu option of the action, the same value the constructor takes.
        /// </summary>
        public string Vista { get { return Option; } set { Option = value; } }

        public string Accion { get; set; }

        public TokenValidationAttribute()
        {
        }

        public TokenValidationAttribute(string option)
        {
            this.Option = option;
        }

        public override void OnActionExecuting(ActionExecutingContext actionContext)
        {          
            string token = string.Empty;

            try
            {
                // A cookie that exists wins even if its token value is empty. In that case the
                // header is never consulted, and the empty-token branch below sends the caller to
                // sign-in.
                var cookie = actionContext.HttpContext.Request.Cookies[SECURITYCOOKIENAME];

                if (cookie != null)
                {
                    token = Convert.ToString(cookie.Values[TOKENCOOKIEKEY]);
                }
                else
                {
                    // With neither a cookie nor a header, the thrown message contains "sesión", so
                    // the catch block performs the sign-in redirect.
                    token = actionContext.HttpContext.Request.Headers[HEADER_TOKEN];
                
                    if (string.IsNullOrEmpty(token))
                    {
                        actionContext.HttpContext.ApplicationInstance.CompleteRequest();
                        throw new Exception("No se detecta sesión activa");
                    }
                }
                // This branch is reached only when the cookie exists but its token key is missing
                // or empty.
                if (string.IsNullOrEmpty(token))
                {  
                    actionContext.HttpContext.Response.Redirect(urlToReditect(actionContext), true);
                    actionContext.HttpContext.ApplicationInstance.CompleteRequest();
                    throw new Exception("No se detecta sesión activa");
                }
                
                //busco la sesion actual en el back
                var repoUsuarios = actionContext.Controller.ControllerContext.RouteData.Values[REPO_USUARIOS] as IRepository_Usuarios;
                var sesionActual = repoUsuarios.Obtener_SesionActual(token);
                // RouteValueDictionary.Add throws on a duplicate key, so this step requires that
                // CURRENT_SESSION was not set earlier in the request.
                actionContext.Controller.ControllerContext.RouteData.Values.Add(CURRENT_SESSION, sesionActual);
                
                var lOpcionesMenu = sesionActual.OpcionesMenu;
                actionContext.Controller.ControllerContext.RouteData.Values.Add(CURRENT_OPTIONS, lOpcionesMenu);

                // The list is rebuilt on each request from each top-level option code plus the
                // sub-option codes of options with children. For example, A (children A1, A2) and
                // B give [A, A1, A2, B].
                sesionActual.PermisosActuales = new List<string>();
                //carga lista de permisos actuales
                foreach (var op in lOpcionesMenu)
                {
                    sesionActual.PermisosActuales.Add(op.Opcion.codigoOpcion);
                    if (op.TieneHijos)
                    {
                        sesionActual.PermisosActuales.AddRange(op.SubOpciones.Select(x => x.codigoOpcion).ToList());
                    }
                }
           
                //valido sesion actual tiene activa en sesion la opcion 
                var opactual = lOpcionesMenu.Where(e => e.IncluyeOpcion(Option)).FirstOrDefault();

                // This message lacks "sesión", so the catch block keeps this Home redirect instead
                // of replacing it with the sign-in one.
                if (opactual == null)
                {
                    actionContext.HttpContext.Response.Redirect("~/Home?meesage=No posee permisos para la acción solicitada", true);
                    actionContext.HttpContext.ApplicationInstance.CompleteRequest();
                    throw new Exception("Operación no permitida por seguridad. Consulte con el adminsitrador");
                }

            } 
            catch(Exception ex)
            {
                // The lowercased text matches only the two missing-session messages. The exception
                // is rethrown in every case, including repository errors.
                if(ex.Message.ToLower().Contains("sesión"))
                { 
                    actionContext.HttpContext.Response.Redirect(urlToReditect(actionContext), true);
                    actionContext.HttpContext.ApplicationInstance.CompleteRequest();
                }
                throw ex;
            }
        }

        /// <summary>
        /// Appends the current raw URL as is, so "/Pedidos?id=5" yields
        /// "~/Session/?url=/Pedidos?id=5".
        /// </summary>
        private string urlToReditect(ActionExecutingContext actionContext)
        {
            string actualURL = actionContext.HttpContext.Request.RawUrl;
            return "~/Session/?url=" + actualURL;
        }
    }
    
}
