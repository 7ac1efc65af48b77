using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using DalveDor.Common.Entities.DTOs.Mobile;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// Accepts technical-service reports posted by the mobile app, maps the request tree onto the
    /// mobile entity types and hands the result to the sync repository, answering with a JSON
    /// status object.
    /// </summary>
    public class SyncController : BaseController
    {

        /// <summary>
        /// Performs the actual persistence of the mapped service; the controller only builds its
        /// input.
        /// </summary>
        private IRepository_Sync _repSync;

        /// <summary>
        /// Apart from the sync repository, the injected services are stored in fields declared on
        /// the base controller.
        /// </summary>
        public SyncController(
            IRepository_Usuarios repUsuarios,
            IService_Security srvSecurity,
            IService_Menu srvMenu,
            IService_General srvGeneral,
            IRepository_Sync repSync)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _repSync = repSync;
            _repUsuarios = repUsuarios; 
        }


        [HttpPost]
        public JsonResult RegistrarServicioTecnico(RegistrarServicioTecnicoRequest request)
        {
            // Cleared before any work, so every return path below sees it as false.
            GenerarLayout = false;
            try
            {                
                #region Parseo de datos de entrada

                ServicioTecnicoMobile st = null;

                // Any failure while mapping is replaced with one generic parse message, so the
                // specific cause is not returned to the client. This covers a null
                // servicioTecnico, an entry without mantenimiento, or a bad signature string.
                try
                {
                    // fechaHora is stamped with server time, not a device time.
                    // ordenDeTrabajoServer_id may be null, which leaves servicioTecnico_id null.
                    st = new ServicioTecnicoMobile()
                    {
                         cliente_id = request.servicioTecnico.cliente_id,
                         codigoSecretoMobil = request.identificadorMovil,
                         fechaHora = Misc.DateNow(),
                         hojaDeruta_id = request.hojaDeRutaId,
                         latitud = request.latitud,
                         longitud = request.longitud,
                         motivoDeCierre_id = request.servicioTecnico.motivoDeCierreId,
                         servicioTecnico_id = request.servicioTecnico.ordenDeTrabajoServer_id,
                         sintoma_id = request.servicioTecnico.sintoma_id,
                         comentarios = request.servicioTecnico.comentarios,
                         usuarioCierra_id = request.servicioTecnico.usuario_id,
                         nroRemitoFisico = request.servicioTecnico.nroRemitoFisico,
                         nroRemitoFisicoPrefijo = request.servicioTecnico.nroRemitoFisicoPrefijo
                    };
                   
                    //Si el tecnico hizo la firma del cliente
                    if (request.servicioTecnico.firma != null)
                    {
                        // A value that is not valid Base64 throws FormatException here, which ends
                        // as the generic parse error. firmante is only copied when a signature is
                        // present.
                        st.firma = Convert.FromBase64String(request.servicioTecnico.firma);
                        st.firmante = request.servicioTecnico.firmante;
                    }

                    //lista de dispensers
                    st.dispensers = new List<DispenserAsociadoMobile>();

                    if (request.servicioTecnico.dispensers != null)
                    {
                        foreach(var d in request.servicioTecnico.dispensers)
                        {
                            var dispenserAsociado = new DispenserAsociadoMobile();
                            dispenserAsociado.deCliente = d.deCliente;
                            dispenserAsociado.dispenser_id = d.dispenser_id;
                            dispenserAsociado.nroDispenser = d.nroDispenser;
                            // Besides copying, fields are renamed: danosAtribuidosAlCliente
                            // becomes dañosDelCliente and sintomaReal becomes sintomaReal_id. The
                            // maintenance fechaHora is the device value, unlike the service-level
                            // one.
                            dispenserAsociado.mantenimiento = new MantenimientosDispensersMobile()
                            {
                                accionPrincipal_id = d.mantenimiento.accionPrincipal_id,
                                comentarios = d.mantenimiento.comentarios,
                                dañosDelCliente = d.mantenimiento.danosAtribuidosAlCliente,
                                fechaHora = d.mantenimiento.fechaHora,
                                latitud = d.mantenimiento.latitud,
                                longitud = d.mantenimiento.longitud,
                                sintomaReal_id = d.mantenimiento.sintomaReal,
                                usuario_id = d.mantenimiento.usuario_id
                            };

                            // Same as the dispenser list: always non-null, empty when detalles is
                            // missing.
                            dispenserAsociado.mantenimiento.actividadesRepuestos = new List<RepuestosActividadesMobile>();

                            //Si el mantenimiento del dispenser tiene repuestos o actividades
                            if (d.mantenimiento.detalles != null)
                            {
                                foreach (var r in d.mantenimiento.detalles)
                                {
                                    var repuestoActividad = new RepuestosActividadesMobile();
                                    // Only article, quantity and type are carried over;
                                    // mantenimiento_id and nombreDelItem from the request item are
                                    // not mapped.
                                    repuestoActividad.articulo_id = r.articulo_id;
                                    repuestoActividad.cantidad = r.cantidad;
                                    repuestoActividad.tipo_id = r.tipo_id;

                                    dispenserAsociado.mantenimiento.actividadesRepuestos.Add(repuestoActividad);
                                }
                            }

                            st.dispensers.Add(dispenserAsociado);
                        }
                    }

                }
                catch (Exception) 
                {
                    throw new Exception("No es posible parsear los datos de entrada");                    
                }

                #endregion

                // Sits outside the inner try, so a repository exception keeps its own message in
                // the response instead of the parse message.
                _repSync.RegistrarServicioTecnico(st);

                // Success is status 0 together with the server's current time. For example, the
                // response is {serverTime: <now>, status: 0}.
                return Json(new { serverTime = Misc.DateNow(), status = 0 }, JsonRequestBehavior.AllowGet);                
            }
            catch (Exception ex)
            {
                // Every failure, parsing or saving, becomes status 1 with the exception message;
                // no HTTP error code is produced.
                return Json(new { status = 1, statusMessage = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
    }
    
    /// <summary>
    /// Resguarda la informacion del servicioTecnico que el movil quiere enviar al server
    /// </summary>
    public class RegistrarServicioTecnicoRequest
    {        
        public ServicioTecnico_R servicioTecnico { get; set; }
        /// <summary>
        /// Mapped to hojaDeruta_id.
        /// </summary>
        public long hojaDeRutaId { get; set; }
        /// <summary>
        /// Mapped to codigoSecretoMobil.
        /// </summary>
        public string identificadorMovil { get; set; }
        public string latitud { get; set; }
        public string longitud { get; set; }
        public int usuario_id { get; set; }
    }

    /// <summary>
    /// Resguarda la informacion particular de la representación del cliente
    ///  para realizar la logica de guardado de los servicios tecnicos
    /// </summary>
    public class ServicioTecnico_R    {
        /// <summary>
        /// Becomes servicioTecnico_id on the mobile entity; null when the server order id is
        /// absent.
        /// </summary>
        public long? ordenDeTrabajoServer_id { get; set; }
        public int cliente_id { get; set; }
        public int sintoma_id { get; set; }
        public string comentarios { get; set; }
        public int motivoDeCierreId { get; set; }
        /// <summary>
        /// Becomes usuarioCierra_id, the user closing the service.
        /// </summary>
        public int usuario_id { get; set; }
        /// <summary>
        /// Base64 text of the client's signature; null means no signature was taken.
        /// </summary>
        public string firma { get; set; }
        public string firmante { get; set; }
        public long? nroRemitoFisico { get; set; }
        public long? nroRemitoFisicoPrefijo { get; set; }
        
        /// <summary>
        /// May be null; the action then registers the service with no dispensers.
        /// </summary>
        public List<DispenserAsociado_R> dispensers { get; set; }
    }

    public class DispenserAsociado_R
    {
        public long? ordenDeTrabajoServer_id { get; set; }
        public string nroDispenser { get; set; }
        /// <summary>
        /// Nullable, so an entry may identify the dispenser only by nroDispenser.
        /// </summary>
        public int? dispenser_id { get; set; }
        public bool deCliente { get; set; }
        public long? ordenDeTrabajoId { get; set; }

        /// <summary>
        /// Read without a null check, so each dispenser entry must carry one or the whole request
        /// fails to parse.
        /// </summary>
        public Mantenimiento_R mantenimiento { get; set; }
    }

    public class Mantenimiento_R
    {
        public string nroDispenser { get; set; }
        /// <summary>
        /// Copied into sintomaReal_id.
        /// </summary>
        public int sintomaReal { get; set; }
        public string comentarios { get; set; }
        public DateTime fechaHora { get; set; }
        public bool danosAtribuidosAlCliente { get; set; }
        public string latitud { get; set; }
        public string longitud { get; set; }
        public int usuario_id { get; set; }
        public int accionPrincipal_id{ get; set; }

        /// <summary>
        /// May be null, which yields an empty actividadesRepuestos list.
        /// </summary>
        public List<Detalle_R> detalles { get; set; }
    }

    /// <summary>
    /// One spare part or activity line inside a dispenser maintenance.
    /// </summary>
    public class Detalle_R
    {
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        /// <summary>
        /// Copied into tipo_id; the values it may take are not defined in this code.
        /// </summary>
        public int tipo_id { get; set; }
        public long mantenimiento_id { get; set; }
        public string nombreDelItem { get; set; }
    }
}
