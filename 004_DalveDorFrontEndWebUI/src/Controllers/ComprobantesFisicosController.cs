/*
 * An MVC controller that serves two pages and their JSON endpoints: one for ranges of physical
 * receipts assigned to repartos, and one for assigning numbers to paper-type fiscal receipts per
 * billing center. Each page action sets navigation codes and returns a view. The JSON actions call
 * repositories or the general service and wrap the result with resultCode 0. On an exception they
 * return resultCode 1, some with the exception message. DescargarIntervalo is the one action
 * without a try block, so its exceptions go to the MVC pipeline. The repositories arrive through
 * the constructor and are used read-only by the actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class ComprobantesFisicosController : BaseController
    {
        IRepository_ComprobantesFisicos _repCompFisicos;
        IRepository_Repartos _repRepartos;
        IRepository_CentrosDeFacturacion _repoCentros;

        /// <summary>
        /// Stores the injected services in the inherited fields and the repositories in this
        /// class's own fields; no argument is checked for null here.
        /// </summary>
        public ComprobantesFisicosController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral, IRepository_ComprobantesFisicos repCompFisicos, IRepository_CentrosDeFacturacion repoCentros, IRepository_Repartos repRepartos)
        {
            this._srvSecurity = srvSecurity;
            this._srvMenu = srvMenu;
            this._srvGeneral = srvGeneral;
            this._repCompFisicos = repCompFisicos;
            this._repRepartos = repRepartos;
            this._repoCentros = repoCentros;
            this._repUsuarios = repUsuarios;
        }

        #region AsignacionDeRangos
        [HttpGet]
        [TokenValidation("COMP_FISICOS")]
        public ActionResult Buscar()
        {
            // The codes run from HOME down to this page, and the selected code matches the code
            // given to TokenValidation.
            this.CodigosOpcionNavegacion = new string[] { "HOME", "REPARTOS", "COMP_FISICOS" };
            this.CodigoOpcionSeleccionada = "COMP_FISICOS";

            return View();
        }

        [HttpGet]
        [TokenValidation("COMP_FIS_PAP")]
        public ActionResult BuscarTipoPapel()
        {
            this.CodigosOpcionNavegacion = new string[] { "HOME", "REPARTOS", "COMP_FIS_PAP" };
            this.CodigoOpcionSeleccionada = "COMP_FIS_PAP";

            return View();
        }

        [HttpGet]
        [TokenValidation("COMP_FISICOS")]
        public JsonResult GetDataForBuscar()
        {
            GenerarLayout = false;

            try
            {
                // Loads every reparto so the search screen can offer them as a filter; no
                // parameters narrow the list.
                List<RepartoDTO> repartos = _repRepartos.ObtenerRepartos();
                
                return Json(new
                {
                    repartos,
                    resultCode = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                return Json(new { resultCode = 1 }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("COMP_FISICOS")]
        public JsonResult GetDataForNuevo()
        {
            GenerarLayout = false;

            try
            {
                List<RepartoDTO> repartos = _repRepartos.ObtenerRepartos();
                // Requests satellite values for a single table, the physical receipt types,
                // passing the caller's token along.
                List<ValoresTablasSateliteDTO> tiposDeComprobantes = _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_TiposDeComprobantesFisicos }, this.CurrentToken);

                return Json(new
                {
                    repartos,
                    tiposDeComprobantes,
                    resultCode = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                return Json(new { resultCode = 1 }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation("COMP_FISICOS")]
        public JsonResult CrearRango(RangoDeComprobanteFisico_DTO rango)
        {
            GenerarLayout = false;
            try
            {
                // The server overwrites the active flag, the assigning user and both dates,
                // whatever the client posted for them. The two dates come from separate
                // Misc.DateNow calls.
                rango.activo = true;
                rango.usuarioAsigna_id = this.CurrentSession.User.usuario_id;
                rango.fechaDeAsignacion = Misc.DateNow();
                rango.fechaDeAlta = Misc.DateNow();

                // rango is replaced by the repository's return value, so the JSON echoes the
                // stored range rather than the posted one.
                rango = _repCompFisicos.CrearRangoDeComprobante(rango);

                return Json(new
                {
                    rango,
                    resultCode = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { resultCode = 1, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// This overload shares its name with the GET Buscar that returns the view; the HttpGet and
        /// HttpPost attributes decide which one MVC runs.
        /// </summary>
        [HttpPost]
        [TokenValidation("COMP_FISICOS")]
        public JsonResult Buscar(string fechaDesde, string fechaHasta, int? repartoId, bool activo, long? prefijo, long? nroComprobante)
        {
            GenerarLayout = false;

            try
            {
                // The date strings become range bounds through the Misc helpers. Any exception
                // they raise falls into the catch and yields resultCode 1.
                DateTime fechaDesde_DT = Misc.GetStartDate(fechaDesde);
                DateTime fechaHasta_DT = Misc.GetEndtDate(fechaHasta);

                // Null filters are passed to the repository unchanged. Sorting by fechaDeAlta,
                // newest first, happens in memory after the query returns.
                List<VIEW_RangosDeComprobantesFisicos_DTO> rangos = _repCompFisicos.ObtenerRangos(fechaDesde_DT, fechaHasta_DT, repartoId, prefijo, nroComprobante, activo).OrderByDescending(x => x.fechaDeAlta).ToList();

                return Json(new
                {
                    rangos,
                    resultCode = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                return Json(new { resultCode = 1 }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation("COMP_FISICOS")]
        public JsonResult EliminarRango(long rangoId)
        {
            GenerarLayout = false;
            try
            {
                _repCompFisicos.EliminarRangoDeComprobante(rangoId);

                return Json(new { resultCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                return Json(new { resultCode = 1 }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation("COMP_FISICOS")]
        public JsonResult InactivarRangoDeComprobantes(long rangoId)
        {
            GenerarLayout = false;
            try
            {
                _repCompFisicos.InactivarRangoDeComprobantes(rangoId);

                return Json(new { resultCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                return Json(new { resultCode = 1 }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult ObtenerComprobantesFisicosDisponiblesDeReparto(int repartoId)
        {
            GenerarLayout = false;
            try
            {
                var disponibles = _repCompFisicos.ObtenerSecuenciaValidaParaReparto(repartoId);

                // Builds a tree of receipt type, then prefijo, then available items. For example,
                // the records (tipo 1, prefijo 5), (tipo 1, prefijo 5), (tipo 1, prefijo 7) and
                // (tipo 2, prefijo 5) give type 1 two sequences (prefijo 5 with 2 items, prefijo 7
                // with 1) and type 2 one sequence (prefijo 5 with 1). The inner Where calls rescan
                // the full disponibles list by key instead of the group. The whole projection is
                // deferred, so it runs when the JsonResult is serialized.
                var comprobantesPorTipo = disponibles.GroupBy(x => x.idTipoComprobante).Select(x => new
                {
                    idTipoComprobante = x.Key,
                    nombreTipoComprobante = x.FirstOrDefault().tipoDeComprobante,                 
                    secuencias = disponibles.Where(y => y.idTipoComprobante == x.Key).Select(y => y.prefijo).Distinct().Select(p => new
                    {
                        prefijo = p,
                        disponibles = disponibles.Where(d => d.prefijo == p && d.idTipoComprobante == x.Key).ToList()
                    })
                });

                return Json(new
                {
                    comprobantes = comprobantesPorTipo,
                    resultCode = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                return Json(new { resultCode = 1 }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("HOME")]
        public JsonResult IniciarNumeracion(int centroDeFacturacionId)
        {
            GenerarLayout = false;
            try
            {
                // A GET call that hands the billing center id to the repository's initial
                // numbering routine. The repository's error message is returned on failure.
                _repCompFisicos.AsignarNumeracionInicialDeComprobantes(centroDeFacturacionId);

                return Json(new { resultCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { resultCode = 1, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region AsignacionDeTipoPapel
        [HttpGet]
        [TokenValidation("COMP_FIS_PAP")]
        public JsonResult GetDataForBuscarTipoPapel()
        {
            GenerarLayout = false;

            try
            {
                // Fetches billing centers with the arguments null and true, then keeps only those
                // whose tipoFacturacion_ids is 2. This filter runs in memory.
                var centrosFacturacion = _repoCentros.ObtenerCentrosDeFacturacion(null, true).Where(x => x.tipoFacturacion_ids == 2).ToList();
                var gruposComprobantes = _srvGeneral.ObtenerValoresSatelites(new List<int>() { TABLA_TiposComprobantesAfip }, this.CurrentToken);
                // Only one table id was requested, but the result is filtered by tablaSatelites_id
                // anyway, so only rows of that table reach the client.
                var tiposComprobantes = gruposComprobantes.Where(x => x.tablaSatelites_id == TABLA_TiposComprobantesAfip).ToList();

                return Json(new
                {
                    centrosFacturacion,
                    tiposComprobantes,
                    resultCode = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                return Json(new { resultCode = 1 }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation("COMP_FIS_PAP")]
        public JsonResult BuscarComprobantesPapel(string fechaDesde, string fechaHasta, int? centroId, int? tipoComprobanteId, bool soloPendientes)
        {
            GenerarLayout = false;
            List<View_ComprobantesFiscales_DTO> comprobantes = null;

            try
            {
                comprobantes = new List<View_ComprobantesFiscales_DTO>();
                DateTime fechaDesde_DT = Misc.GetStartDate(fechaDesde);
                DateTime fechaHasta_DT = Misc.GetEndtDate(fechaHasta);
                // soloPendientes is passed straight to the repository. The results are ordered by
                // fechaFactura, newest first.
                comprobantes = _repCompFisicos.ObtenerComprobantesFiscales(fechaDesde_DT, fechaHasta_DT, centroId, tipoComprobanteId, soloPendientes).OrderByDescending(x => x.fechaFactura).ToList();

                return Json(new
                {
                    comprobantes,
                    resultCode = 0
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { resultCode = 1, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [TokenValidation("COMP_FIS_PAP")]
        public JsonResult AsignarNumeracionAComprobantes(List<NumeracionComprobante> comprobantes)
        {
            GenerarLayout = false;
            try
            {
                // Maps each posted item to (comprobanteId, nroAsignado, date), converting the
                // fecha string with ConverToDateTime. A null list makes Select throw, which is
                // caught and returned as resultCode 1.
                var coms = comprobantes.Select(x => new Tuple<long, long, DateTime>(x.comprobanteId, x.nroAsignado, x.fecha.ConverToDateTime())).ToList();
                
                _repCompFisicos.AsignarNumeracionAComprobantes(coms);

                // The response echoes the posted list as it arrived, not values read back from the
                // repository.
                return Json(new { comprobantes, resultCode = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { resultCode = 1, error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [TokenValidation("COMP_FIS_PAP")]
        public FileResult DescargarIntervalo(long desde, long hasta, int centroDeFacturacionId, int tipoComprobanteId)
        {
            GenerarLayout = false;
            // This call has no try block, so a failure here is not turned into a resultCode
            // response.
            byte[] bytes = _repCompFisicos.ObtenerPdfsPorIntervalo(desde, hasta, centroDeFacturacionId, tipoComprobanteId);

            // The download name joins the four parameters. For example, center 3, type 1, desde
            // 100 and hasta 150 give "3_1_100_150.pdf".
            return File(bytes, "application/pdf", string.Format("{0}_{1}_{2}_{3}.pdf", centroDeFacturacionId, tipoComprobanteId, desde, hasta));
        }
        #endregion
    }

    /// <summary>
    /// The shape that each posted numbering item binds to. fecha stays a string until
    /// AsignarNumeracionAComprobantes converts it.
    /// </summary>
    public class NumeracionComprobante 
    {
        public long comprobanteId { get; set; }
        public long nroAsignado { get; set; }
        public string fecha { get; set; }
    }
}
