/*
 * Serves a mix of endpoints: a general search that turns an "entity:text" string into a redirect
 * URL, reading and writing of entity logs, a generator that turns Android layout XML into Java
 * snippets, progress polling, the site root URL, a comodatos repair trigger, and email test,
 * resend and delivery-event hooks. Shared services are stored in members inherited from
 * BaseController, and the rest are kept in fields declared below. Many JSON actions clear
 * GenerarLayout and catch exceptions, returning either a fallback object or an object with error =
 * 1 and the exception message.
 */
using Microsoft.Owin;
using Owin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Utilities.Providers;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebUI.Models;
using DalveDor.FrontEnd.WebUI.Models.Pages;
using System.Xml;
using Hangfire;
using DalveDor.BackEnd.Security;
using DalveDor.BackEnd.DataRepository;
using DalveDor.FrontEnd.WebCore.Services.Implementations;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class MiscController : BaseController
    {
        #region Services
        /// <summary>
        /// Dependencies declared by this controller; the shared ones set in the constructor live on
        /// BaseController.
        /// </summary>
        IService_Cliente _srvCliente;
        IService_Usuario _srvUsuario;
        IService_Reparto _srvReparto;
        IService_Articulos _srvArticulos;
        IService_Comodatos _srvComodatos;        
        IRepository_Comodatos _repComodatos;
        IProgressProvider _proProgressProvider;
        IRepository_EmailSender _repEmail;

        public MiscController(IRepository_Usuarios repUsuarios,
                                IService_Security srvSecurity,
                                IService_Menu srvMenu,
                                IService_General srvGeneral,
                                IService_Cliente srvCliente,
                                IService_Usuario srvUsuario,
                                IService_Reparto srvReparto,
                                IService_Articulos srvArticulos,
                                IService_Comodatos srvComodatos,
                                IService_Logs srvLogs,
                                IProgressProvider proProgressProvider,
                                IRepository_Comodatos repComodatos,
                                IRepository_EmailSender repEmail)
        {
            // _srvSecurity, _srvMenu, _srvGeneral, _srvLogs and _repUsuarios are not declared in
            // this class, so these assignments fill members inherited from BaseController.
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvCliente = srvCliente;
            _srvUsuario = srvUsuario;
            _srvReparto = srvReparto;
            _srvArticulos = srvArticulos;
            _srvComodatos = srvComodatos;
            _srvLogs = srvLogs;
            _repComodatos = repComodatos;
            _proProgressProvider = proProgressProvider;
            _repEmail = repEmail;

            _repUsuarios = repUsuarios;
        }
        #endregion

        #region Buscador General
        [TokenValidation("HOME")]
        [System.Web.Mvc.HttpPost]
        public JsonResult BuscarGeneral(string texto_buscado)
        {
            ResultadoBusquedaDTO modelo = null;

            try
            {

                // The input must have the form "entity:text". For "Clientes:Perez", entidad is
                // "Clientes" and texto is "Perez". Anything after a second colon is dropped. Input
                // with no colon makes textos[1] throw, and the catch below then returns an empty
                // DTO.
                string [] textos = texto_buscado.Split(':');

                var entidad = textos[0];
                var texto = textos[1];

                modelo = _srvGeneral.BuscarEntidad(entidad, texto, CurrentSession);

                // An IdEntidad of "0" means nothing was found, so no redirect is built and the DTO
                // is returned as the service filled it.
                if (modelo.IdEntidad != "0")
                {
                    // Names are compared in upper case, so casing in the request does not matter.
                    // The accented "ARTÍCULOS" only matches an entity name that also has the
                    // accent. Other entity names leave URL_Redirect unset.
                    switch (entidad.ToUpper())
                    {
                        case "CLIENTES":
                            modelo.URL_Redirect = string.Format("/Clientes/EditCliente/{0}", modelo.IdEntidad);
                            break;

                        case "ARTÍCULOS":
                            modelo.URL_Redirect = string.Format("/Articulos/EditArticulo/{0}", modelo.IdEntidad);
                            break;
                    }
                }


                return Json(modelo, JsonRequestBehavior.AllowGet);


            }
            catch (Exception)
            {
                // Every failure, whether bad input format, a service exception or a null result,
                // yields an empty ResultadoBusquedaDTO. The client therefore gets the same shape
                // as a search with no redirect.
                modelo = new ResultadoBusquedaDTO();
                return Json(modelo, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region Logs Viewer
        [TokenValidation("HOME")]
        public ActionResult ObtenerLogs(string entidad, long entidadId)
        {
            var _logs = _srvLogs.ObtenerLogs(entidad, entidadId, CurrentSession);

            return View(_logs);
        }
   #endregion

        #region AutoDiscovery
        [TokenValidation("HOME")]
        [System.Web.Mvc.HttpPost]
        public JsonResult GetLogs(string entidad, long entidadId)
        {
            // Cleared before responding, as in the other AJAX actions of this controller.
            GenerarLayout = false;
            
            try
            {
                var _logs = _srvLogs.ObtenerLogs(entidad, entidadId, CurrentSession);
                return Json(new
                {
                    error = 0,
                    entidades = _logs
                }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception e)
            {
                return Json(new
                {
                    error = 1,
                    mensaje = e.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("HOME")]
        [System.Web.Mvc.HttpPost]
        public JsonResult SaveLog(
                string mensaje, int tipoDeLog, string funcionalidad,
                string entidad, long? entidadId)
        {
            GenerarLayout = false;

            try
            {
                // Casting an int to an enum does not validate it, so a number with no TiposDeLogs
                // member reaches AddLog as an undefined enum value.
                var _tipoDeLog = (TiposDeLogs)tipoDeLog;
                _srvLogs.AddLog(mensaje, _tipoDeLog, funcionalidad, entidad, entidadId, CurrentSession);

                return Json(new
                {
                    error = 0
                }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception e)
            {
                return Json(new
                {
                    error = 1,
                    mensaje = e.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion

        #region EF Testing
        [HttpGet]
        public JsonResult Test()
        {
            this._srvGeneral.TestEFSQLite();
            return Json("si funciona", JsonRequestBehavior.AllowGet);
        }
        #endregion

        #region AndroidHelper
        [System.Web.Mvc.HttpGet]
        [TokenValidation("HOME")]
        public ActionResult AndroidHelper()
        {
            return View();
        }

        [System.Web.Mvc.HttpGet]
        [TokenValidation("HOME")]
        public ActionResult MigracionDeClientes()
        {
            return View();
        }

        [System.Web.Mvc.HttpPost]
        [ValidateInput(false)]
        public JsonResult AndroidHelper(string xml, string control, string root)
        {
            // With a null XmlResolver, LoadXml does not fetch external resources that the document
            // references. Malformed XML throws here, and this action has no catch.
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            
            // Matches elements by their qualified tag name. With control "Button", every <Button>
            // element is returned, at any depth.
            var controls = doc.GetElementsByTagName(control);


            List<string> declaraciones = new List<string>();
            List<string> findIdDeclaraciones = new List<string>();
            List<string> clickLocators = new List<string>();

            for (int i=0; i < controls.Count; i++) {
                // Every matched element must carry android:id, or the indexer returns null and
                // .Value throws. For "@+id/btnGuardar" with control "Button" and root "rootView",
                // this yields "private Button btnGuardar;", "btnGuardar = (Button)
                // rootView.findViewById(R.id.btnGuardar);" and "public void btnGuardarOnClick(View
                // view){  }".
                string attr = controls.Item(i).Attributes["android:id"].Value.Replace("@+id/", "");
                string declStr = "private " + control + " " + attr + ";";
                string viewDeclStr = attr + " = (" + control + ") " + root + ".findViewById(R.id." + attr + ");";
                string onClickLocator = "public void " + attr + "OnClick(View view){  }";

                declaraciones.Add(declStr);
                findIdDeclaraciones.Add(viewDeclStr);
                clickLocators.Add(onClickLocator);
            }

            // Each list is sorted on its own. Within a list every line has the same prefix before
            // the id (or starts with the id), so all three outputs come out in the same id order.
            declaraciones.Sort();
            findIdDeclaraciones.Sort();
            clickLocators.Sort();

            // Joins the lines with a trailing "\n" after each one; if no elements matched, each
            // output is "".
            string declaracionesFind = findIdDeclaraciones
                    .Aggregate("", (current, view) => current + (view + "\n"));

            string declaracionesOutput = declaraciones
                    .Aggregate("", (current, declaracion) => current + (declaracion + "\n"));

            string onClickLocatorOutput = clickLocators
                    .Aggregate("", (current, declaracion) => current + (declaracion + "\n"));

            return Json(new
            {
                Declaraciones = declaracionesOutput,
                Find = declaracionesFind,
                OnClickLocator = onClickLocatorOutput
            }, JsonRequestBehavior.AllowGet);

        }
        #endregion

        #region Feedback
        [System.Web.Mvc.HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerProgreso(int processId)
        {
            GenerarLayout = false;

            // Returns whatever IProgressProvider has recorded for processId, serialized as it is.
            var progreso = _proProgressProvider.ObtenerProgreso(processId);

            return Json(progreso, JsonRequestBehavior.AllowGet);
        }
        #endregion

        #region URLs
        public JsonResult GetRootUrl()
        {
            var url = String.Format("{0}://{1}/", Request.Url.Scheme, Request.Url.Authority);
            return Json(url, JsonRequestBehavior.AllowGet);
        }
        #endregion

        #region FIXES COMODATOS
        [System.Web.Mvc.HttpGet]
        [TokenValidation("HOME")]
        public JsonResult FixRelevamientos(string codigo)
        {
            try
            {
                GenerarLayout = false;

                // Any codigo other than the expected literal throws, and the catch sends back the
                // message "incorrecto" as the JSON body.
                if(codigo != "1984")
                {
                    throw new Exception("incorrecto");
                }

                _repComodatos.ProcesarFixComodatos(ObtenerComodatos());

                return Json("", JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(e.Message, JsonRequestBehavior.AllowGet);
            }
            
        }

        private List<ComodatosXCliente_DTO> ObtenerComodatos()
        {
            var data = new List<ComodatosXCliente_DTO> ();

            return data;
        }
        #endregion

        #region EMAILS
        [System.Web.Mvc.HttpGet]
        [TokenValidation("HOME")]
        public JsonResult TestEmail(string email)
        {
            try
            {
                // These responses are plain strings, not objects: success sends "OK! Email
                // enviado", and failure sends "ERROR: " followed by the message.
                if(String.IsNullOrEmpty(email)) throw new Exception("El parámetro email no ha sido informado");

                _repEmail.EnviarEmailDePrueba(email);

                return Json("OK! Email enviado", JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json("ERROR: " + e.Message, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("HOME")]
        [System.Web.Mvc.HttpGet]
        public JsonResult ReenviarEmails(string desde, string hasta)
        {
            GenerarLayout = false;

            try
            {
                // Both bounds are parsed by Misc.ConverToDateTime inside the try, so a parse
                // failure comes back as error = 1 with the message.
                var _logs = _repEmail.ReenviarComprobantes(Misc.ConverToDateTime(desde), Misc.ConverToDateTime(hasta));
                return Json(new
                {
                    error = 0,
                    entidades = _logs
                }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception e)
            {
                return Json(new
                {
                    error = 1,
                    mensaje = e.Message
                }, JsonRequestBehavior.AllowGet);
            }
        }


        [HttpPost]
        [ValidateInput(false)]
        public JsonResult MailgunNotification()
        {
            GenerarLayout = false;

            // Request.Params merges the query string, form fields, cookies and server variables,
            // so "event" and "email_id" can come from any of them; a missing key yields null. The
            // reply is error = 0 whenever NotificarMailgun returns without throwing.
            _repEmail.NotificarMailgun(Request.Params["event"], Request.Params["email_id"]);

            
            return Json(new
            {
                error = 0
            }, JsonRequestBehavior.AllowGet);
        }

        #endregion
    }
}
