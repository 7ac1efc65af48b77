/*
 * Serves the incident-handling screen: one action returns the page, and the rest are JSON
 * endpoints for loading lookup lists, searching, creating, updating, deleting, approving,
 * re-planning and reassigning incidents. Lookup values come from the general service in one
 * batched request per action and are then split in memory by table id. Incident reads go through
 * the incident service, while creation, approval, re-planning, coordinate requests and
 * reassignment call the incident repository directly. Every JSON action except ObtenerUsuario
 * turns off layout generation and catches any exception. A caught exception is reported as
 * Resultado FINISH_ERROR with its message, so the caller has to check Resultado rather than rely
 * on the HTTP status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services;
using DalveDor.FrontEnd.WebCore.Model;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// Each action carries a TokenValidation attribute naming either HOME or ATENCION_INCIDENTE.
    /// Save, Delete, CambiarEstadoIncidente, AprobarIncidente and AsignarNuevoResponsable use
    /// ATENCION_INCIDENTE, while ReplanificarIncidentePedido writes data under HOME.
    /// </summary>
    public class IncidentesController : BaseController
    {

        #region CONTRUCTORS & PRIVATE METHODS
        private IService_Incidentes _srvIncidentes;
        private IService_Usuario _srvUsuario;
        private IService_ServicioTecnico _srvServicioTecnico;
        private IService_Reparto _srvReparto;
        /// <summary>
        /// This repository is used here without the service layer, for creation, re-planning,
        /// approval, coordinate requests and reassignment.
        /// </summary>
        private IRepository_Incidentes _repIncidentes;
        /// <summary>
        /// Every dependency is stored as given, with no null checks, so a null one fails only when
        /// an action first uses it.
        /// </summary>
        public IncidentesController(IRepository_Usuarios repUsuarios, IService_Incidentes srvIncidentes, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral, IService_Usuario srvUsuario, IService_ServicioTecnico srvServicioTecnico, IService_Reparto srvReparto, IRepository_Incidentes repIncidentes)
        {
            _srvIncidentes = srvIncidentes;
            // The security, menu, general and user-repository dependencies go to inherited
            // members, not to fields declared in this class.
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvUsuario = srvUsuario;
            _srvServicioTecnico = srvServicioTecnico;
            _srvReparto = srvReparto;
            _repIncidentes = repIncidentes;
            _repUsuarios = repUsuarios;
        }
        #endregion

        [HttpGet]
        [TokenValidation("ATENCION_INCIDENTE")]
        public ActionResult Index()
        {
            // The selected option and the navigation path from HOME down to this option are set
            // before the view is returned, so the page is rendered with them.
            CodigoOpcionSeleccionada = "ATENCION_INCIDENTE";
            CodigosOpcionNavegacion = new string[] { "HOME", "ATENCION_CLIENTE", "ATENCION_INCIDENTE" };
            return View();
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerTiposIncidentes()
        {
            // Layout generation is switched off because this action answers with JSON, not a page.
            // The same first step appears in every JSON action that follows, except
            // ObtenerUsuario.
            GenerarLayout = false;
            try
            {
                // Both tables come back mixed in one list from a single call. The two Where
                // filters below split that list by tablaSatelites_id, and a row belonging to
                // neither table is dropped.
                List<ValoresTablasSateliteDTO> valorestabla = _srvGeneral.ObtenerValoresSatelites(new List<int>(){TABLA_Tipos_Incidentes,
                                                             TABLA_SubTipos_Incidentes}, CurrentToken);
                List<ValoresTablasSateliteDTO> tipos = valorestabla.Where(e => e.tablaSatelites_id == TABLA_Tipos_Incidentes).ToList();
                List<ValoresTablasSateliteDTO> subtipos = valorestabla.Where(e => e.tablaSatelites_id == TABLA_SubTipos_Incidentes).ToList();
                return Json(new { Resultado = ErrorCode.OK, tiposincidentes = tipos, subtiposincidentes = subtipos }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                // The error reply keeps HTTP success and puts the exception text under the key
                // MensjeError. Keep that key name as it is, because every error response in this
                // controller uses it.
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerSeveridades()
        {
            GenerarLayout = false;
            try
            {
                // Only one table is requested, yet the result is still filtered by its id, so only
                // rows of the severity table reach the response.
                List<ValoresTablasSateliteDTO> valorestabla = _srvGeneral.ObtenerValoresSatelites(new List<int>(){
                                                             TABLA_Severidades}, CurrentToken);
                List<ValoresTablasSateliteDTO> severidades = valorestabla.Where(e => e.tablaSatelites_id == TABLA_Severidades).ToList();
                return Json(new { Resultado = ErrorCode.OK, severidades = severidades }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerEstadosIncidentes()
        {
            GenerarLayout = false;
            try
            {
                List<ValoresTablasSateliteDTO> valorestabla = _srvGeneral.ObtenerValoresSatelites(new List<int>(){
                                                             TABLA_Estados_Incidentes}, CurrentToken);
                // The filter keeps only rows whose tablaSatelites_id matches the requested states
                // table.
                List<ValoresTablasSateliteDTO> estados = valorestabla.Where(e => e.tablaSatelites_id == TABLA_Estados_Incidentes).ToList();
                return Json(new { Resultado = ErrorCode.OK, estadosincidentes = estados }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerUsuario(string id)
        {
            // The service result is returned as-is, without the Resultado wrapper and without a
            // try/catch. A conversion or lookup exception therefore leaves the action uncaught,
            // and a null id converts to 0.
            var resultado = _srvUsuario.Get_UsuarioById(Convert.ToInt32(id));
            return Json(resultado, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerUsuarios()
        {
            GenerarLayout = false;
            try
            {
                // The value 120 is passed unchanged to the user service, and every user listing in
                // this controller passes the same value.
                List<Usuario_DTO> usuarios = _srvUsuario.Get_UsuariosAll(120, CurrentSession);
                return Json(new { Resultado = ErrorCode.OK, usuarios = usuarios }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult GetDataForNuevoIncidente()
        {
            GenerarLayout = false;
            try
            {
                // Seven tables are fetched in one call and split out below. Users and repartos
                // come from separate calls, and all nine lists go back in a single response.
                List<ValoresTablasSateliteDTO> valorestabla = _srvGeneral.ObtenerValoresSatelites(new List<int>(){TABLA_Estados_Incidentes, TABLA_Severidades, TABLA_Tipos_Incidentes,TABLA_SubTipos_Incidentes, TABLA_Sintomas_Serv_Tec, TABLA_FranjasHorarias, TABLA_GruposDeReponsablesIncidentes}, CurrentToken);
                List<Usuario_DTO> usuarios = _srvUsuario.Get_UsuariosAll(120, CurrentSession);
                List<ValoresTablasSateliteDTO> estados = valorestabla.Where(e => e.tablaSatelites_id == TABLA_Estados_Incidentes).ToList();
                List<ValoresTablasSateliteDTO> severidades = valorestabla.Where(e => e.tablaSatelites_id == TABLA_Severidades).ToList();
                List<ValoresTablasSateliteDTO> tipos = valorestabla.Where(e => e.tablaSatelites_id == TABLA_Tipos_Incidentes).ToList();
                List<ValoresTablasSateliteDTO> subtipos = valorestabla.Where(e => e.tablaSatelites_id == TABLA_SubTipos_Incidentes).ToList();
                List<ValoresTablasSateliteDTO> sintomas = valorestabla.Where(e => e.tablaSatelites_id == TABLA_Sintomas_Serv_Tec).ToList();
                List<ValoresTablasSateliteDTO> franjas = valorestabla.Where(e => e.tablaSatelites_id == TABLA_FranjasHorarias).ToList();
                List<ValoresTablasSateliteDTO> gruposIncidentes = valorestabla.Where(e => e.tablaSatelites_id == TABLA_GruposDeReponsablesIncidentes).ToList();
                List<RepartoDTO> repartos = _srvReparto.ObtenerRepartos(CurrentToken);
                return Json(new { Resultado = ErrorCode.OK, estadosincidentes = estados, severidades = severidades, tipos = tipos, subtipos = subtipos, repartos = repartos, sintomas = sintomas, franjashorarias = franjas, usuarios = usuarios, gruposincidente = gruposIncidentes }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("ATENCION_INCIDENTE")]
        public JsonResult GetDataForBuscarIncidentes()
        {
            GenerarLayout = false;
            try
            {
                List<ValoresTablasSateliteDTO> valorestabla = _srvGeneral.ObtenerValoresSatelites(new List<int>(){TABLA_Estados_Incidentes,TABLA_Tipos_Incidentes}, CurrentToken);
                List<Usuario_DTO> usuarios = _srvUsuario.Get_UsuariosAll(120, CurrentSession);

                List<ValoresTablasSateliteDTO> estados = valorestabla.Where(e => e.tablaSatelites_id == TABLA_Estados_Incidentes).ToList();
                List<ValoresTablasSateliteDTO> tipos = valorestabla.Where(e => e.tablaSatelites_id == TABLA_Tipos_Incidentes).ToList();

                // The default search window runs from one month before now to one day after now.
                // For example, a request made at noon covers the previous month through the end of
                // today. The dd/MM/yyyy text is parsed back into DateTime for the query and is
                // also returned unchanged as desde and hasta.
                string from = DateTime.Now.AddMonths(-1).ToString("dd/MM/yyyy");
                string to = DateTime.Now.AddDays(1).ToString("dd/MM/yyyy");
                int abiertos = 1; // Los abiertos por defecto solo se buscan al usuario logueado. 
                // esResponsable is true only when the logged-in user's id appears in the user
                // list. When it is false, the usuario field sent back is 0, even though the query
                // below still filtered by the logged-in user's id.
                bool esResponsable = usuarios.FirstOrDefault(x => x.id == CurrentSession.User.usuario_id) != null;
                // The query uses estado 1 and the logged-in user's id, with client, type and group
                // left null.
                List<VIEW_Incidente_DTO> incidentes = _srvIncidentes.GetAllIncidentes(null, DateTime.Parse(from), DateTime.Parse(to), null, abiertos, CurrentSession.User.usuario_id, null, CurrentSession);
                return Json(new { Resultado = ErrorCode.OK, usuarios = usuarios, estados = estados, tipos = tipos, desde = from, hasta = to, abiertos = abiertos, usuario = esResponsable ? CurrentSession.User.usuario_id : 0, incidentes = incidentes }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("HOME")]
        [HttpPost()]
        public JsonResult ObtenerServicioTecnico(string id)
        {
            GenerarLayout = false;
            try
            {
                // Convert.ToInt32 throws for non-numeric text, and the catch below turns that into
                // FINISH_ERROR.
                ServicioTecnico_DTO DTO = _srvServicioTecnico.GetServicioTecnicoById(Convert.ToInt32(id));
                return Json(new { Resultado = ErrorCode.OK, servicioTecnico = DTO }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("HOME")]
        [HttpPost()]
        public JsonResult ReplanificarIncidentePedido(long incidenteId, string nuevaFecha, int nuevoRepartoId)
        {
            GenerarLayout = false;
            try
            {
                // The date text is converted by Misc.ConverToDateTime before the repository call.
                // The integer the repository returns is passed through untouched as
                // resultadoPlanificacion.
                int result = _repIncidentes.PlanificarPedido(incidenteId, nuevoRepartoId, Misc.ConverToDateTime(nuevaFecha), CurrentSession);
                return Json(new { Resultado = ErrorCode.OK, resultadoPlanificacion = result }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("HOME")]
        [HttpPost()]
        public JsonResult ObtenerIncidentes(int? cliente, string fechaDesde, string fechaHasta, int? tipoIncidente, int? estadoIncidente, int? usuarioId, int? grupoId, Boolean? ordenarDescendente)
        {
            GenerarLayout = false;
            try
            {
                // fechaDesde and fechaHasta go through DateTime.Parse, so a missing or unparsable
                // value throws and is reported as FINISH_ERROR. The nullable filters are passed on
                // exactly as bound.
                List<VIEW_Incidente_DTO> incidentes = _srvIncidentes.GetAllIncidentes(cliente, DateTime.Parse(fechaDesde), DateTime.Parse(fechaHasta), tipoIncidente, estadoIncidente, usuarioId, grupoId, CurrentSession);
                // Only an explicit true reorders the list by fechaHoraRegistro, newest first. Null
                // or false keeps whatever order the service returned.
                if (ordenarDescendente.HasValue && ordenarDescendente.Value)
                {
                    incidentes = incidentes.OrderByDescending(x => x.fechaHoraRegistro).ToList();
                }
                return Json(new { Resultado = ErrorCode.OK, incidentes = incidentes }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("ATENCION_INCIDENTE")]
        [HttpPost()]
        public JsonResult Save(Incidentes_DTO incidente, ServicioTecnico_DTO servicioTecnico, Pedido_DTO pedido, SolicitudesDeTomaDeCoordenada_DTO solicitudCoordenadas)
        {
            GenerarLayout = false;
            try
            {
                // An id of 0 marks a new incident. The registering user and the current time are
                // stamped first, and incidente is then replaced by the object the repository
                // returns, so the response carries the created record. A non-zero id is updated
                // through the service instead, which receives neither the session nor the
                // coordinate request.
                if (incidente.id == 0)
                {
                    incidente.usuarioRegistra = CurrentSession.User.usuario_id;
                    incidente.fechaHoraRegistro = Misc.DateNow();
                    incidente = _repIncidentes.Create_Incidente(incidente, servicioTecnico, pedido, CurrentSession, solicitudCoordenadas, null);
                }
                else
                {
                    _srvIncidentes.Update_Incidente(incidente, servicioTecnico, pedido);
                }
                // servicioTecnico and pedido are the same instances that were passed to the create
                // or update call, so any change those calls made to them shows in the response.
                return Json(new { Resultado = ErrorCode.OK, incidente = incidente, servicioTecnico = servicioTecnico, pedido = pedido }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("ATENCION_INCIDENTE")]
        [HttpPost()]
        public JsonResult Delete(string id)
        {
            GenerarLayout = false;
            try
            {
                // A null id converts to 0 and is passed to the service as such. Non-numeric text
                // throws and is reported as FINISH_ERROR.
                _srvIncidentes.Delete_Incidente(Convert.ToInt32(id));
                return Json(new { Resultado = ErrorCode.OK }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("HOME")]
        [HttpPost()]
        public JsonResult ObtenerIncidenteById(string id)
        {
            GenerarLayout = false;
            try
            {
                // This returns the Incidentes_DTO record. ObtenerIncidenteViewById below returns
                // the VIEW_Incidente_DTO shape, the same type the searches return.
                Incidentes_DTO incidente = _srvIncidentes.GetIncidentesById(Convert.ToInt32(id));
                return Json(new { Resultado = ErrorCode.OK, incidente = incidente }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("HOME")]
        [HttpPost()]
        public JsonResult ObtenerIncidenteViewById(string id)
        {
            GenerarLayout = false;
            try
            {
                // The id is converted exactly as in ObtenerIncidenteById: a null id becomes 0, and
                // non-numeric text ends in FINISH_ERROR.
                VIEW_Incidente_DTO incidente = _srvIncidentes.GetIncidenteViewById(Convert.ToInt32(id));
                return Json(new { Resultado = ErrorCode.OK, incidente = incidente }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("ATENCION_INCIDENTE")]
        [HttpPost()]
        public JsonResult CambiarEstadoIncidente(long incidenteId, int nuevoEstadoId)
        {
            GenerarLayout = false;
            try
            {
                 // The state change is handed to the service together with the session. The
                 // response carries only the id, not the updated incident.
                 _srvIncidentes.CambiarEstadoIncidente(incidenteId, nuevoEstadoId, CurrentSession);
                return Json(new { Resultado = ErrorCode.OK, incidenteId = incidenteId }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("HOME")]
        [HttpGet()]
        public JsonResult ObtenerIncidentesAbiertosDelUsuario()
        {
            GenerarLayout = false;
            try
            {
                // The window runs from six months before Misc.DateNow to one month after it, with
                // estado 1 and the logged-in user's id. These are the same filter values as the
                // default search, but over a wider range.
                List<VIEW_Incidente_DTO> incidentes = _srvIncidentes.GetAllIncidentes(null, Misc.DateNow().AddMonths(-6), Misc.DateNow().AddMonths(1), null, 1, CurrentSession.User.usuario_id, null, CurrentSession);
                return Json(new { Resultado = ErrorCode.OK, incidentes = incidentes }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        [TokenValidation("ATENCION_INCIDENTE")]
        [HttpPost()]
        public JsonResult AprobarIncidente(long incidenteId, bool esAprobacion)
        {
            GenerarLayout = false;
            try
            {
                // esAprobacion is passed straight to the repository together with the session, and
                // the response echoes only the id.
                _repIncidentes.AprobarIncidente(incidenteId, esAprobacion, CurrentSession);
                return Json(new { Resultado = ErrorCode.OK, incidenteId = incidenteId }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("ATENCION_INCIDENTE")]
        [HttpGet()]
        public JsonResult ObtenerSolicitudDeCoordenadas(long solicitudId)
        {
            GenerarLayout = false;
            try
            {
                // The request is looked up by solicitudId with the session and returned unchanged
                // under solicitud.
                SolicitudesDeTomaDeCoordenada_DTO solicitudToma = _repIncidentes.ObtenerSolicitudDeCoordenadas(solicitudId, CurrentSession);                
                return Json(new { Resultado = ErrorCode.OK, solicitud = solicitudToma }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("ATENCION_INCIDENTE")]
        [HttpGet()]
        public JsonResult ObtenerResponsables()
        {
            GenerarLayout = false;
            try
            {
                // Only the responsible-groups table is requested, so its rows are returned under
                // grupos without filtering, alongside the same user list the other actions load.
                List<ValoresTablasSateliteDTO> valorestabla = _srvGeneral.ObtenerValoresSatelites(new List<int>(){TABLA_GruposDeReponsablesIncidentes}, CurrentToken);                
                List<Usuario_DTO> usuarios = _srvUsuario.Get_UsuariosAll(120, CurrentSession);
                return Json(new { Resultado = ErrorCode.OK, grupos = valorestabla, usuarios = usuarios }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("ATENCION_INCIDENTE")]
        [HttpPost()]
        public JsonResult AsignarNuevoResponsable(long incidenteId, int? usuarioId, int? grupoIds)
        {
            GenerarLayout = false;
            try
            {
                // usuarioId and grupoIds may each be null. Both are passed to the repository as
                // received, so which combination is accepted is decided there, and the response
                // carries no data beyond Resultado.
                _repIncidentes.AsignarNuevoResponsable(incidenteId, usuarioId, grupoIds, CurrentSession);
                return Json(new { Resultado = ErrorCode.OK }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { Resultado = ErrorCode.FINISH_ERROR, MensjeError = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }


    }
}
