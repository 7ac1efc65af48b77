/*
 * MVC controller for client subscriptions and everything attached to them: the subscription
 * record, its articles, its dispensers, bulk price changes, imputation of subscriptions and the
 * availability of subscribed articles. GET actions build a view model and return a view. POST
 * actions call a service or, in some cases, a repository directly, and return JSON. Each POST
 * wraps its work in try/catch, so any exception reaches the client as Codigo "1" with the
 * exception message rather than as an error page. Every action is guarded by a TokenValidation
 * permission code, and all but CambioPrecios set GenerarLayout to false.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebUI.Models.Pages;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// The security, menu, general, log and user members assigned in the constructor are not
    /// declared here, so they come from BaseController, as do CurrentSession, CurrentToken and
    /// GenerarLayout.
    /// </summary>
    public class AbonosClienteController : BaseController
    {
        /// <summary>
        /// Service behind the single-record operations: creating, editing and deleting
        /// subscriptions and their articles, and assigning or removing single dispensers.
        /// </summary>
        private IService_AbonosClientes _srvAbonosClientes;
        private readonly IService_Articulos _srvArticulos;
        private readonly IServiceTransacciones _srvTransacciones;
        /// <summary>
        /// The two repositories are called directly, without the service layer, by bulk dispenser
        /// assignment, the availability actions and the article lookup.
        /// </summary>
        private readonly IRepository_Transacciones _repTransacciones;
        private readonly IRepository_AbonosClientes _repAbonosClientes;

        /// <summary>
        /// All dependencies arrive through the constructor; the ones held by BaseController are
        /// stored on its members so its own logic can use them.
        /// </summary>
        public AbonosClienteController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral
            , IService_AbonosClientes srvAbonosClientes, IService_Articulos srvArticulos, IService_Logs srvLog, IServiceTransacciones srvTransacciones
            , IRepository_Transacciones repTransacciones, IRepository_AbonosClientes repAbonosClientes)
        {
            this._srvSecurity = srvSecurity;
            this._srvMenu = srvMenu;
            this._srvGeneral = srvGeneral;
            this._srvAbonosClientes = srvAbonosClientes;
            this._srvArticulos = srvArticulos;
            this._srvLogs = srvLog;
            this._srvTransacciones = srvTransacciones;
            this._repTransacciones = repTransacciones;
            this._repAbonosClientes = repAbonosClientes;
            _repUsuarios = repUsuarios;
        }

        /// <summary>
        /// Here id is the client id, not a subscription id. It starts an empty subscription with a
        /// default invoice legend and loads VAT types using the current token.
        /// </summary>
        [HttpGet, TokenValidation("CLIENTES_ABONOS_M")]
        public ActionResult Create(int id)
        {
            GenerarLayout = false;
            var modelo = new AbonosCliente_Create()
            {
                AbonoModelo = new DalveDor.Common.Entities.DTOs.AbonosClienteDTO()
                {
                    leyendaFactura = "Agua consumo mensual",
                },
                Cliente_id = id,
                TiposDeIva = _srvGeneral.ObtenerTiposDeIva(this.CurrentToken)
            };
            // The posted form comes back to the POST Create below, which decides between insert
            // and update from AbonoModelo.id.
            return View(modelo);
        }

        [HttpPost, TokenValidation("CLIENTES_ABONOS_M")]
        public JsonResult Create(AbonosCliente_Create modelo)
        {
            GenerarLayout = false;
            try
            {
                DalveDor.Common.Entities.DTOs.AbonosClienteDTO obj = null;
                var mensaje = "El abono se ha creado exitosamente";
                // An id of 0 marks a new subscription; any other value is an edit of an existing
                // one.
                if (modelo.AbonoModelo.id == 0)
                {
                    // The client id travels at the top level of the model, so it is copied into
                    // the DTO before saving; edits skip this and keep the stored client.
                    modelo.AbonoModelo.cliente_id = modelo.Cliente_id;

                    // The new id comes from the object the service returns, which is why obj is
                    // taken from this call rather than from the posted model.
                    obj = _srvAbonosClientes.GuardarNuevoAbono(modelo.AbonoModelo, CurrentSession);
                }
                else
                {
                    _srvAbonosClientes.ModificarAbono(modelo.AbonoModelo, CurrentSession);
                    // On update the posted DTO already carries its id, so it is echoed back as is.
                    obj = modelo.AbonoModelo;
                    mensaje = "El abono se ha modificado exitosamente";
                }
                return Json(new { Codigo = "0", Mensaje = mensaje, Id = obj.id });
            }
            catch (Exception ex)
            {
                // A missing AbonoModelo raises a NullReferenceException on the id check, and that
                // also ends up here as Codigo "1".
                return Json(new { Codigo = "1", Mensaje = ex.Message, Id = "0" });
            }
        }

        /// <summary>
        /// Reuses the Create view with a loaded subscription. Cliente_id is left unset, which is
        /// harmless because the update branch of POST Create never reads it.
        /// </summary>
        [HttpGet, TokenValidation("CLIENTES_ABONOS_M")]
        public ActionResult Edit(long id)
        {
            GenerarLayout = false;

            var modelo = new AbonosCliente_Create();
            modelo.AbonoModelo = _srvAbonosClientes.ObtenerAbono(id, CurrentSession);
            modelo.TiposDeIva = _srvGeneral.ObtenerTiposDeIva(this.CurrentToken);
            return View("Create", modelo);
        }

        /// <summary>
        /// Deletes by subscription id; on success the same id is echoed so the page can drop the
        /// row.
        /// </summary>
        [HttpPost, TokenValidation("CLIENTES_ABONOS_M")]
        public JsonResult EliminarAbono(long abono_id)
        {
            GenerarLayout = false;
            try
            {
                _srvAbonosClientes.EliminarAbono(abono_id, CurrentSession);
                return Json(new { Codigo = "0", Mensaje = "El abono se ha eliminado exitosamente", Id = abono_id });
            }
            catch (Exception ex)
            {
                return Json(new { Codigo = "1", Mensaje = ex.Message, Id = "0" });
            }
        }

        /// <summary>
        /// Here id is the parent subscription id. The full article summary list is loaded for the
        /// selector.
        /// </summary>
        [HttpGet, TokenValidation("CLIENTES_ABONOS_M")]
        public ActionResult AgregarArticulo(long id)
        {
            GenerarLayout = false;
            var modelo = new AbonosCliente_AgregarArticulo();
            modelo.Articulos = _srvArticulos.Obtener_ArticulosResumen();
            modelo.Abono_id = id;
            return View(modelo);
        }

        [HttpPost, TokenValidation("CLIENTES_ABONOS_M")]
        public JsonResult AgregarArticulo(AbonosCliente_AgregarArticulo modelo)
        {
            GenerarLayout = false;
            DalveDor.Common.Entities.DTOs.ArticulosXAbonoDTO obj = null;
            string mensaje = "";
            try
            {
                // Same insert-or-update rule as Create: id 0 adds the article to the subscription
                // in Abono_id, and any other id modifies that article.
                if (modelo.ArticuloModelo.id == 0)
                {
                    modelo.ArticuloModelo.abono_id = modelo.Abono_id;
                    obj = _srvAbonosClientes.AgregarArticulo(modelo.ArticuloModelo, CurrentSession);
                    mensaje = "El artículo se ha agregado correctamente";
                }
                else
                {
                    _srvAbonosClientes.ModificarArticulo(modelo.ArticuloModelo, CurrentSession);
                    obj = modelo.ArticuloModelo;
                    mensaje = "El artículo se ha modificado correctamente";
                }
                return Json(new { Codigo = "0", Mensaje = mensaje, Id = obj.id });
            }
            catch (Exception ex)
            {
                return Json(new { Codigo = "1", Mensaje = ex.Message, Id = "0" });
            }
        }

        /// <summary>
        /// Here id identifies the article-in-subscription row. Abono_id is read from the loaded row
        /// so the shared AgregarArticulo view posts back with the right parent.
        /// </summary>
        [HttpGet, TokenValidation("CLIENTES_ABONOS_M")]
        public ActionResult ModificarArticuloAbono(long id)
        {
            GenerarLayout = false;
            var modelo = new AbonosCliente_AgregarArticulo();
            modelo.ArticuloModelo = _srvAbonosClientes.ObtenerArticuloDeAbono(id, CurrentSession);
            modelo.Articulos = _srvArticulos.Obtener_ArticulosResumen();
            modelo.Abono_id = modelo.ArticuloModelo.abono_id;
            return View("AgregarArticulo", modelo);
        }

        /// <summary>
        /// Removes one article row from its subscription through the service.
        /// </summary>
        [HttpPost, TokenValidation("CLIENTES_ABONOS_M")]
        public JsonResult EliminarArticuloDeAbono(long articuloAbono_id)
        {
            GenerarLayout = false;
            try
            {
                _srvAbonosClientes.QuitarArticulo(articuloAbono_id, CurrentSession);
                return Json(new { Codigo = "0", Mensaje = "El artículo se ha eliminado exitosamente", Id = articuloAbono_id });
            }
            catch (Exception ex)
            {
                return Json(new { Codigo = "1", Mensaje = ex.Message, Id = "0" });
            }
        }

        /// <summary>
        /// Assigns one dispenser through the service. Unlike the actions above, Codigo is sent as a
        /// number, and the error response keeps abono_id instead of "0".
        /// </summary>
        [HttpPost, TokenValidation("CLIENTES_ABONOS")]
        public JsonResult AsignarDispenserAAbono(long abono_id, int dispenser_id, int cliente_id)
        {
            GenerarLayout = false;
            try
            {
                _srvAbonosClientes.AsignarDispenser(abono_id, dispenser_id, cliente_id, CurrentSession);
                return Json(new { Codigo = 0, Mensaje = "Se ha asignado el dispenser exitosamente", Id = abono_id });
            }
            catch (Exception ex)
            {
                return Json(new { Codigo = 1, Mensaje = ex.Message, Id = abono_id });
            }
        }

        /// <summary>
        /// Bulk variant: the list of dispenser ids goes straight to the repository and needs the
        /// CLIENTES_AB_DI permission. The success text is the same singular message.
        /// </summary>
        [HttpPost, TokenValidation("CLIENTES_AB_DI")]
        public JsonResult AsignarDispensersAAbono(long abono_id, List<int> idsDispensers, int cliente_id)
        {
            GenerarLayout = false;
            try
            {
                _repAbonosClientes.AsignarDispensers(abono_id, idsDispensers, cliente_id, CurrentSession);
                return Json(new { Codigo = 0, Mensaje = "Se ha asignado el dispenser exitosamente", Id = abono_id });
            }
            catch (Exception ex)
            {
                return Json(new { Codigo = 1, Mensaje = ex.Message, Id = abono_id });
            }
        }

        /// <summary>
        /// Only the dispenser id is needed to undo an assignment; the id is echoed on both success
        /// and failure.
        /// </summary>
        [HttpPost, TokenValidation("CLIENTES_AB_DI")]
        public JsonResult QuitarAsignacionDeDispenser(int dispenser_id)
        {
            GenerarLayout = false;
            try
            {
                _srvAbonosClientes.DesasignarDispenser(dispenser_id, CurrentSession);
                return Json(new { Codigo = 0, Mensaje = "Se ha quitado la asignación del dispenser exitosamente", Id = dispenser_id });
            }
            catch (Exception ex)
            {
                return Json(new { Codigo = 1, Mensaje = ex.Message, Id = dispenser_id });
            }
        }

        /// <summary>
        /// The only action here that keeps the layout. It sets the highlighted menu option and the
        /// breadcrumb codes, HOME then CLIENTES_BUSCAR, for the full price-change page.
        /// </summary>
        [HttpGet, TokenValidation("CLIENTES_BUSCAR")]
        public ActionResult CambioPrecios()
        {
            this.CodigoOpcionSeleccionada = "CLIENTES_ABONOS";
            this.CodigosOpcionNavegacion = new string[] { "HOME", "CLIENTES_BUSCAR" };
            return View();
        }

        /// <summary>
        /// Bulk price change for subscriptions. rubro_id and articulo_id are accepted but not
        /// forwarded here, while the article and loan variants below pass them on.
        /// </summary>
        [HttpPost, TokenValidation("CLIENTES_ABONOS")]
        public JsonResult CambiarDePrecioDeAbonos(int tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal
            , int tipoDeCliente, decimal precioFinal, int? rubro_id, int? articulo_id, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids)
        {
            GenerarLayout = false;
            try
            {
                // The cast to the enum never fails in C#; an int with no matching member is passed
                // through unchanged.
                var tipoDeModfic = (DalveDor.Common.Entities.BusinessEntities.TiposDeModificacionDePrecio)tipoModificacion;
                // The percentage arrives as a whole number and is turned into a fraction: 15
                // becomes 0.15 before the service sees it.
                porcentajeAumento = porcentajeAumento / 100;
                _srvTransacciones.CambiarPreciosMasivamenteAbonos(tipoDeModfic, porcentajeAumento, montoAumento, topeMaximoFinal, tipoDeCliente
                    , precioFinal, clientesIncluidos, clientesExcluidos, zona_ids, CurrentSession);
                return Json(new { Codigo = "0", Mensaje = "Los precios se han cambiado exitosamente" });
            }
            catch (Exception ex)
            {
                return Json(new { Codigo = "1", Mensaje = ex.Message });
            }
        }


        /// <summary>
        /// Same parameters and percentage scaling as the subscription price change, applied to the
        /// articles inside subscriptions and filtered by category and article as well.
        /// </summary>
        [HttpPost, TokenValidation("CLIENTES_ABONOS")]
        public JsonResult CambiarDePrecioDeArticulosDeAbonos(int tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal
            , int tipoDeCliente, decimal precioFinal, int? rubro_id, int? articulo_id, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids)
        {
            GenerarLayout = false;
            try
            {
                var tipoDeModfic = (DalveDor.Common.Entities.BusinessEntities.TiposDeModificacionDePrecio)tipoModificacion;
                porcentajeAumento = porcentajeAumento / 100;
                _srvTransacciones.CambiarPreciosMasivamenteArticulosDeAbono(tipoDeModfic, porcentajeAumento, montoAumento, topeMaximoFinal, tipoDeCliente
                    , precioFinal, rubro_id, articulo_id, clientesIncluidos, clientesExcluidos, zona_ids, CurrentSession);
                return Json(new { Codigo = "0", Mensaje = "Los precios se han cambiado exitosamente" });
            }
            catch (Exception ex)
            {
                return Json(new { Codigo = "1", Mensaje = ex.Message });
            }
        }


        /// <summary>
        /// Same pattern again for loan prices, with the same filters forwarded to the transactions
        /// service.
        /// </summary>
        [HttpPost, TokenValidation("CLIENTES_ABONOS")]
        public JsonResult CambiarDeComodatos(int tipoModificacion, decimal porcentajeAumento, decimal montoAumento, decimal topeMaximoFinal
            , int tipoDeCliente, decimal precioFinal, int? rubro_id, int? articulo_id, List<int> clientesIncluidos, List<int> clientesExcluidos, int? zona_ids)
        {
            GenerarLayout = false;
            try
            {
                var tipoDeModfic = (DalveDor.Common.Entities.BusinessEntities.TiposDeModificacionDePrecio)tipoModificacion;
                porcentajeAumento = porcentajeAumento / 100;
                _srvTransacciones.CambiarPreciosMasivamenteComodatos(tipoDeModfic, porcentajeAumento, montoAumento, topeMaximoFinal, tipoDeCliente
                    , precioFinal, rubro_id, articulo_id, clientesIncluidos, clientesExcluidos, zona_ids, CurrentSession);
                return Json(new { Codigo = "0", Mensaje = "Los precios se han cambiado exitosamente" });
            }
            catch (Exception ex)
            {
                return Json(new { Codigo = "1", Mensaje = ex.Message });
            }
        }


        /// <summary>
        /// Imputes the selected subscriptions of one client at the given date. The date string is
        /// converted by Misc.ConverToDateTime before any work, so a conversion exception is
        /// reported as Codigo "1".
        /// </summary>
        [HttpPost, TokenValidation("CLIENTES_ABONOS")]
        public JsonResult ImputarAbonosCliente(string fechaImputacion, int cliente_id, List<long> abonosIds)
        {
            GenerarLayout = false;
            try
            {
                var fechaDateTime = Misc.ConverToDateTime(fechaImputacion);
                _srvTransacciones.ImputarAbonosDeCliente(fechaDateTime, cliente_id, abonosIds, CurrentSession);
                return Json(new { Codigo = "0", Mensaje = "Se han imputado los abonos correctamente para este cliente" });
            }
            catch (Exception ex)
            {
                return Json(new { Codigo = "1", Mensaje = ex.Message });
            }
        }


        /// <summary>
        /// Creates availability records for one article and client between two dates with the given
        /// quantity, calling the transactions repository directly.
        /// </summary>
        [HttpPost, TokenValidation("CLIENTES_AB_DISPON")]
        public JsonResult GenerarDisponibles(int articuloId, int clienteId, string fechaDesde, string fechaHasta, int cantidad)
        {
            GenerarLayout = false;
            try
            {
                var fechaDesdeDateTime = Misc.ConverToDateTime(fechaDesde);
                var fechaHastaDateTime = Misc.ConverToDateTime(fechaHasta);
                _repTransacciones.GenerarDisponiblidadDeArticulosDeAbonos(articuloId, clienteId, fechaDesdeDateTime, fechaHastaDateTime, cantidad, CurrentSession);
                return Json(new { Codigo = "0", Mensaje = "Se han generado las diposnibilidades de artículo" });
            }
            catch (Exception ex)
            {
                return Json(new { Codigo = "1", Mensaje = ex.Message });
            }
        }


        /// <summary>
        /// Changes the quantity on a single existing availability record, identified by its id.
        /// </summary>
        [HttpPost, TokenValidation("CLIENTES_AB_DISPON")]
        public JsonResult ModificarDisponible(long disponibleId, int cantidad)
        {
            GenerarLayout = false;
            try
            {
                _repTransacciones.ModificarDisponibilidad(disponibleId, cantidad, CurrentSession);
                return Json(new { Codigo = "0", Mensaje = "Se ha modificado el disponible del artículo" });
            }
            catch (Exception ex)
            {
                return Json(new { Codigo = "1", Mensaje = ex.Message });
            }
        }


        /// <summary>
        /// Charges the client's available articles to sales at the given imputation date, using the
        /// subscriptions repository directly.
        /// </summary>
        [HttpPost, TokenValidation("CLIENTES_ABONOS")]
        public JsonResult ConsumirDisponibles(int clienteId, string fechaImputacionVenta)
        {
            GenerarLayout = false;
            try
            {
                var fechaDateTime = Misc.ConverToDateTime(fechaImputacionVenta);
                _repAbonosClientes.ImputarArticulosDisponiblesAVentas(clienteId, fechaDateTime, CurrentSession);
                return Json(new { Codigo = "0", Mensaje = "Se han consumido los artículos disponibles" });
            }
            catch (Exception ex)
            {
                return Json(new { Codigo = "1", Mensaje = ex.Message });
            }
        }

        /// <summary>
        /// GET returning JSON: ASP.NET MVC refuses JSON on GET unless AllowGet is passed, so both
        /// branches pass it. The data sits under respuesta, next to Codigo.
        /// </summary>
        [HttpGet, TokenValidation("CLIENTES_ABONOS")]
        public JsonResult ObtenerArticulosDeAbonosVigentes(int clienteId)
        {
            GenerarLayout = false;
            try
            {
                var obj = new { respuesta = _repAbonosClientes.ObtenerArticulosDeAbonos(clienteId, CurrentSession), Codigo="0" };
                return Json(obj, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { Codigo = "1", Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
    }

}
