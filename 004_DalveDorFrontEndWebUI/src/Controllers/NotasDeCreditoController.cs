/*
 * Serves the credit-note pages and their JSON endpoints. Index and Create set the selected menu
 * option and navigation path, then render a view. BuscarNotasDeCredito and CrearNotaDeCredito pass
 * the request values plus CurrentSession to IService_NotasDeCredito and wrap the result. Both JSON
 * actions answer with Status 0 and the data, or Status 1 and the exception message, so callers
 * must check Status rather than rely on an HTTP error.
 */
using System;
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebUI.Models.Pages;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class NotasDeCreditoController : BaseController
    {

        private IService_Cliente _srvCliente;
        private IService_Usuario _srvUsuario;
        private IService_NotasDeCredito _srvNotasDeCredito;

        /// <summary>
        /// The security, menu, general and user-repository dependencies are stored in fields
        /// inherited from BaseController. Only the last three go into this controller's own fields.
        /// </summary>
        public NotasDeCreditoController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral,
                                            IService_Cliente srvCliente, IService_Usuario srvUsuario, IService_NotasDeCredito srvNotasDeCredito)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvCliente = srvCliente;
            _srvUsuario = srvUsuario;
            _srvNotasDeCredito = srvNotasDeCredito;
            _repUsuarios = repUsuarios;
        }

        #region Views

        [TokenValidation("FACTURACION_NDC")]
        public ActionResult Index()
        {
            this.CodigoOpcionSeleccionada = "FACTURACION_NDC";
            this.CodigosOpcionNavegacion = new string[] { "HOME", "FACTURACION", "FACTURACION_NDC" };
            return View();
        }


        [TokenValidation("FACTURACION_CNDC")]
        public ActionResult Create()
        {
            this.CodigoOpcionSeleccionada = "FACTURACION_CNDC";
            // The path repeats the list page's codes and appends FACTURACION_CNDC, so the create
            // page sits one level under the credit-note list.
            this.CodigosOpcionNavegacion = new string[] { "HOME", "FACTURACION", "FACTURACION_NDC", "FACTURACION_CNDC" };
            return View();
        }

        #endregion

        #region Ajax

        [TokenValidation("FACTURACION_NDC")]
        [HttpPost]
        public JsonResult BuscarNotasDeCredito(string fechaDesde, string fechaHasta, int? cliente_id, bool soloConSaldos)
        {
            GenerarLayout = false;
            try
            {
                // Both date strings are converted inside the try, so any exception from the
                // conversion comes back as Status 1 with its message. cliente_id is nullable and
                // is forwarded as given.
                DateTime FechaDesde = Misc.ConverToDateTime(fechaDesde);
                DateTime FechaHasta = Misc.ConverToDateTime(fechaHasta);
                var lstNdCs = _srvNotasDeCredito.BuscarNotasDeCredito(FechaDesde, FechaHasta, cliente_id, soloConSaldos, CurrentSession);
                return Json(new { Status = 0, NotasDeCredito = lstNdCs }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Status = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [TokenValidation("FACTURACION_CNDC")]
        [HttpPost]
        public JsonResult CrearNotaDeCredito(string descipcion, int cliente_id, decimal monto)
        {
            GenerarLayout = false;
            try
            {
                // descipcion, cliente_id and monto are forwarded as posted. Any exception from the
                // service reaches the client as Mensaje with Status 1.
                var nDeC = _srvNotasDeCredito.RegistrarNotaDeCredito(descipcion, cliente_id, monto, CurrentSession);
                return Json(new { Status = 0, NotaDeCredito = nDeC }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Status = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion
    }
}
