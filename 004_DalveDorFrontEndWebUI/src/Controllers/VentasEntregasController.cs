/*
 * Serves the sales-and-delivery screens: searching past sales, preparing a new sale, loading a
 * customer's held articles, balances and unpaid invoices, confirming a sale or a visit, editing a
 * sold item, and downloading delivery notes and receipts. Each action pulls data from the services
 * and repositories handed to the constructor. It then renders a view or partial view, returns a
 * JSON object whose Codigo is 0 on success and 1 on failure, or returns a file. Optional
 * cliente_id and visita_id query values are read through two properties that turn absent, zero or
 * unparseable input into null.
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
using DalveDor.FrontEnd.WebUI.Models.Pages;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class VentasEntregasController : BaseController
    {
        #region Atributos
        /// <summary>
        /// Each service and the repository below are set once in the constructor and only read by
        /// the actions afterwards.
        /// </summary>
        private IService_Cliente _srvCliente;
        private IService_Usuario _srvUsuario;
        private IService_Reparto _srvReparto;
        private IService_Articulos _srvArticulos;
        private IService_Comodatos _srvComodatos;
        private IService_Facturas _srvFacturas;
        private IServiceTransacciones _srvTransacciones;
        private IService_AbonosClientes _srvAbonosClientes;
        private IService_VentasEntregas _srvVentasEntregas;
        private IRepository_VentasEntregas _repVentasEntregas;
        #endregion

        #region Propiedades
        /// <summary>
        /// Reads cliente_id from the query string for Create, treating a missing key, a value of 0
        /// and any value that fails conversion alike as "no customer".
        /// </summary>
        private int? Cliente_Id
        {
            get
            {
                int? retVal = null;
                try
                {
                    // Convert.ToInt32 returns 0 for a missing key (null string), so
                    // "?cliente_id=15" gives 15 while no parameter or "?cliente_id=abc" gives
                    // null.
                    var retValCompatibilidad = System.Convert.ToInt32(Request.QueryString["cliente_id"]);
                    if (retValCompatibilidad == 0)
                        retVal = null;
                    else
                        retVal = retValCompatibilidad;
                }
                catch (Exception)
                {
                    retVal = null;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Reads visita_id from the query string the same way as Cliente_Id and passes it on as the
        /// visit carried by a new sale.
        /// </summary>
        private long? Visita_Id
        {
            get
            {
                long? retVal = null;
                try
                {
                    // The text is parsed as Int32 and then widened to long, so only ids within the
                    // Int32 range are recognized; anything else lands in the catch and yields
                    // null.
                    var retValCompatibilidad = System.Convert.ToInt32(Request.QueryString["visita_id"]);
                    if (retValCompatibilidad == 0)
                        retVal = null;
                    else
                        retVal = retValCompatibilidad;
                }
                catch (Exception)
                {
                    retVal = null;
                }
                return retVal;
            }
        }
        #endregion

        #region Constructores
        /// <summary>
        /// All dependencies arrive through this constructor and are only stored, so each action can
        /// rely on them being set.
        /// </summary>
        public VentasEntregasController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu, IService_General srvGeneral,
                                        IService_Cliente srvCliente, IService_Usuario srvUsuario, IService_Reparto srvReparto, IService_Articulos srvArticulos,
                                        IService_Comodatos srvComodatos,IService_Facturas srvFacturas, IService_AbonosClientes srvAbonosClientes,
                                        IServiceTransacciones srvTransacciones, IService_VentasEntregas srvVentasEntregas, IRepository_VentasEntregas repVentasEntregas)
        {
            // _srvSecurity, _srvMenu, _srvGeneral and _repUsuarios are not declared in this class,
            // so these assignments fill inherited members.
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _srvCliente = srvCliente;
            _srvUsuario = srvUsuario;
            _srvReparto = srvReparto;
            _srvArticulos = srvArticulos;
            _srvComodatos = srvComodatos;
            _srvFacturas = srvFacturas;
            _srvAbonosClientes = srvAbonosClientes;
            _srvTransacciones = srvTransacciones;
            _srvVentasEntregas = srvVentasEntregas;
            _repVentasEntregas = repVentasEntregas;
            _repUsuarios = repUsuarios;
        }
        #endregion

        #region Actions
        /// <summary>
        /// Builds the empty search form, with both dates defaulting to Misc.DateNow() and a
        /// delivery-user list for filtering.
        /// </summary>
        [TokenValidation("VENTAS_BUSCAR")]
        [HttpGet]
        public ActionResult Index()
        {
            CodigoOpcionSeleccionada = "VENTAS_BUSCAR";
            CodigosOpcionNavegacion = new string[] { "HOME","VENTAS_BUSCAR" };
            VentasEntregas_Index model = new VentasEntregas_Index();

            model.FechaDesde = Misc.DateNow();
            model.FechaHasta = Misc.DateNow();
            model.Repartidores = this._srvUsuario.ObtenerUsuariosPorRol(ROL_Repartidor, this.CurrentToken);
            // The placeholder at position 0 has usuario_id 0, which the POST Index turns into a
            // null repartidor filter, so choosing it searches every delivery user.
            model.Repartidores.Insert(0, new View_UsuariosXRol_DTO() { usuario_id = 0, nombreApellido = "--Todos--" });
            return View(model);
        }
        /// <summary>
        /// Runs the search posted from the form and returns only the "_buscarVentas" partial, with
        /// GenerarLayout set to false.
        /// </summary>
        [TokenValidation("VENTAS_BUSCAR")]
        [HttpPost]
        public ActionResult Index(VentasEntregas_Index modelo)
        {
            this.GenerarLayout = false;
            int? repartidor_id = null;
            int? reparto_id = null;
            // A filter value of 0 means "any" and is passed to the service as null rather than as
            // an id.
            if (modelo.Repartidor_id != 0)
            {
                repartidor_id = modelo.Repartidor_id;
            }
            if (modelo.Reparto_id != 0)
            {
                reparto_id = modelo.Reparto_id;
            }
            // The range is widened to whole days: a FechaDesde with some time becomes midnight of
            // that day, and a FechaHasta of 14:30 becomes 23:59:59 of its own day, so sales made
            // late on the last day are included.
            modelo.FechaDesde = modelo.FechaDesde.Date;
            modelo.FechaHasta = modelo.FechaHasta.AddDays(1).Date.AddSeconds(-1);
            var ventas = this._srvVentasEntregas.BuscarVentasEntregas(modelo.FechaDesde, modelo.FechaHasta, reparto_id, repartidor_id, this.CurrentSession);
            return View("_buscarVentas",ventas);
        }

        /// <summary>
        /// Prepares the new-sale page with today as the sale date, the list of delivery runs and,
        /// when the query string carries them, the customer and visit.
        /// </summary>
        [HttpGet]
        [TokenValidation("VENTAS_NUEVO")]
        public ActionResult Create()
        {
            this.CodigoOpcionSeleccionada = "VENTAS_NUEVO";
            this.CodigosOpcionNavegacion = new string[] { "HOME", "VENTASENTREGAS", "VENTAS_NUEVO" };
            VentasEntregas_Create model = new VentasEntregas_Create();
            // The customer is fetched only when cliente_id parsed to a non-zero number; otherwise
            // ClienteActual stays unset.
            if(Cliente_Id.HasValue)
                model.ClienteActual = _srvCliente.ObtenerCliente(Cliente_Id.Value, this.CurrentToken);
            model.Repartos = this._srvReparto.ObtenerRepartos(this.CurrentToken);
            model.FechaVenta = DateTime.Today;
            model.Visita_id = Visita_Id;
            return View(model);
        }
        /// <summary>
        /// Returns the rows a customer already holds as "_RegistroArticuloVendido": active abono
        /// articles first, tagged " (ABO)" with type 2, then active comodatos, tagged " (COM)" with
        /// type 3.
        /// </summary>
        [HttpPost]
        [TokenValidation("HOME")]
        public ActionResult ObtenerArticulosPrederteminados(int cliente_id)
        {
            this.GenerarLayout = false;
            List<VentasEntregas_RegistroArticulo> retVal = new List<VentasEntregas_RegistroArticulo>();
            // Only comodatos marked activo are kept.
            var comodatos = this._srvComodatos.ObtenerComodatosDeCliente(cliente_id, this.CurrentToken).Where(x => x.activo).ToList();

            var articulosDeAbonosQueTieneElCliente = _srvAbonosClientes.ObtenerArticulosDeAbonosActivos(cliente_id, this.CurrentSession);
            if (articulosDeAbonosQueTieneElCliente != null)
            {
               foreach(var articuloAbono in articulosDeAbonosQueTieneElCliente)
                {
                    VentasEntregas_RegistroArticulo modelo = new VentasEntregas_RegistroArticulo();
                    // Rows start at quantity 0 and with PuedeSeleccionar false; the abono row also
                    // carries how many units are still available without cost and the price per
                    // extra unit.
                    modelo.Cantidad = 0;
                    modelo.NombreArticuloSeleccionado = articuloAbono.nombreArticulo + " (ABO)";
                    modelo.Articulo_id = articuloAbono.articulo_id.Value;
                    modelo.CantidadDisponibleSinCosto = articuloAbono.disponibles.Value;
                    modelo.PrecioUnitario = articuloAbono.precioExcendente.Value;
                    modelo.PuedeSeleccionar = false;
                    modelo.TipoArticuloSeleccionado = 2;
                    retVal.Add(modelo);
                }
            }
            // Unlike ObtenerSeccionCliente, no comodato is dropped here when its article also
            // appears among the abonos, so one article can yield both an ABO and a COM row.
            if (comodatos != null)
            {
                foreach (var comodato in comodatos)
                {
                    VentasEntregas_RegistroArticulo modelo = new VentasEntregas_RegistroArticulo();
                    modelo.Cantidad = 0;
                    modelo.NombreArticuloSeleccionado = comodato.nombreArticulo + " (COM)";
                    modelo.Articulo_id = comodato.articulo_id;
                    modelo.PrecioUnitario = comodato.precio;
                    modelo.PuedeSeleccionar = false;
                    modelo.TipoArticuloSeleccionado = 3;
                    retVal.Add(modelo);
                }
            }
            return View("_RegistroArticuloVendido", retVal);
        }

        /// <summary>
        /// Builds the "_SeccionCliente" partial with the customer, the articles they hold, the
        /// catalog of remaining articles, their consumption and invoicing balances and their unpaid
        /// invoices.
        /// </summary>
        [HttpPost]
        [TokenValidation("CLIENTES_BUSCAR")]
        public ActionResult ObtenerSeccionCliente(int cliente_id)
        {
            this.GenerarLayout = false;
            VentasEntregas_SeccionCliente retVal = new VentasEntregas_SeccionCliente();
            List<VentasEntregas_RegistroArticulo> articulosDelCliente = new List<VentasEntregas_RegistroArticulo>();
            var articulosDeAbonosQueTieneElCliente = _srvAbonosClientes.ObtenerArticulosDeAbonosActivos(cliente_id, this.CurrentSession);
            var comodatos = this._srvComodatos.ObtenerComodatosDeCliente(cliente_id, this.CurrentToken).Where(x => x.activo).ToList();
            // This list starts as the abono article ids and, after the next two lines, holds every
            // article id the customer already has.
            List<int> articulos_id_abonos = articulosDeAbonosQueTieneElCliente.Select(x => x.articulo_id.Value).ToList();
            // An article held both as abono and comodato is kept only as abono; e.g. abonos {5,7}
            // and comodatos {7,9} leave comodatos {9} and the id list {5,7,9}.
            comodatos = comodatos.Where(x => !articulos_id_abonos.Contains(x.articulo_id)).ToList();
            articulos_id_abonos.AddRange(comodatos.Select(x => x.articulo_id).ToList());
            if (articulosDeAbonosQueTieneElCliente != null)
            {
                
                // Rows are built exactly as in ObtenerArticulosPrederteminados: abono rows with
                // type 2, then the filtered comodato rows with type 3.
                foreach (var articuloAbono in articulosDeAbonosQueTieneElCliente)
                {
                    VentasEntregas_RegistroArticulo modelo = new VentasEntregas_RegistroArticulo();
                    modelo.Cantidad = 0;
                    modelo.NombreArticuloSeleccionado = articuloAbono.nombreArticulo + " (ABO)";
                    modelo.Articulo_id = articuloAbono.articulo_id.Value;
                    modelo.CantidadDisponibleSinCosto = articuloAbono.disponibles.Value;
                    modelo.PrecioUnitario = articuloAbono.precioExcendente.Value;
                    modelo.PuedeSeleccionar = false;
                    modelo.TipoArticuloSeleccionado = 2;
                    articulosDelCliente.Add(modelo);
                }
            }
            if (comodatos != null)
            {
                foreach (var comodato in comodatos)
                {
                    VentasEntregas_RegistroArticulo modelo = new VentasEntregas_RegistroArticulo();
                    modelo.Cantidad = 0;
                    modelo.NombreArticuloSeleccionado = comodato.nombreArticulo + " (COM)";
                    modelo.Articulo_id = comodato.articulo_id;
                    modelo.PrecioUnitario = comodato.precio;
                    modelo.PuedeSeleccionar = false;
                    modelo.TipoArticuloSeleccionado = 3;
                    articulosDelCliente.Add(modelo);
                }
            }

            retVal.ClienteActual = this._srvCliente.BuscarCliente(cliente_id);
            retVal.ArticulosDelCliente = articulosDelCliente;
            // The catalog excludes every id gathered above, so with ids {5,7,9} those three
            // articles are offered only as ABO/COM rows and never as free choices.
            retVal.ArticulosLista = this._srvArticulos.BuscarArticulos(null, null, null, null, null).Where(x => !articulos_id_abonos.Contains(x.id)).ToList();
            var saldosDelCliente = this._srvCliente.ObtenerSaldosDeCliente(cliente_id, this.CurrentSession);
            retVal.SaldoConsumos = saldosDelCliente.saldoCuentaConsumo;
            retVal.SaldoFacturas = saldosDelCliente.saldoCuentaFacturacion;
            retVal.FacturasActuales = this._srvFacturas.ObtenerImpagasFacturasDelCliente(cliente_id, this.CurrentSession);
            return View("_SeccionCliente", retVal);
        }

        /// <summary>
        /// Turns the posted ConfirmarVenta_DTO into a Confirmacion_VentaEntrega and hands it to the
        /// transaction service in one call.
        /// </summary>
        [HttpPost]
        [TokenValidation("VENTAS_NUEVO")]
        public JsonResult ConfirmarVentaEntrega(ConfirmarVenta_DTO conf)
        {
            this.GenerarLayout = false;
            try
            {
                // Every DTO field is copied across; the registering user is never taken from the
                // request but from the current session.
                Confirmacion_VentaEntrega info = new Confirmacion_VentaEntrega();
                info.Cliente_id = conf.Cliente_id;
                info.Reparto_id = conf.Reparto_id;
                info.FechaVentaEntrega = conf.FechaVentaEntrega;
                info.MontoCobradoCuenta = conf.MontoCobradoCuenta;
                info.NroRecibo = conf.NroRecibo;
                info.NroRemito = conf.NroRemito;
                info.ArticulosVendidos = conf.ArticulosVendidos;
                info.CobrosFactuas = conf.CobrosFactuas;
                info.PrestamosDevoluciones = conf.prestamosDevoluciones;
                info.longitud = conf.longitud;
                info.latitud = conf.latitud;
                info.esHojaDeRuta = conf.esHojaDeRuta;
                info.hojaDeRutaId = conf.hojaDeRutaId;
                info.esVentaExtra = conf.esVentaExtra;
                info.usuarioRegistradorId = this.CurrentSession.User.usuario_id;
                // Each invoice payment is stamped with formaDeCobro 1 and a fixed legend;
                // info.CobrosFactuas refers to the same list, so these changes reach the
                // transaction too.
                if (conf.CobrosFactuas != null)
                {
                    foreach(var factura in conf.CobrosFactuas)
                    {
                        factura.formaDeCobro = 1;
                        factura.leyendaAdicional = "Cobro al cliente";
                    }
                }
                this._srvTransacciones.TransaccionVentaEntregaCobro(info, this.CurrentSession);
                // Codigo is sent here as the string "0" or "1", while the other JSON actions in
                // this controller send it as a number.
                var b = new { Codigo = "0", Mensaje = "La venta se ha registrado exitosamente." };
                return Json(b, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                var b = new { Codigo = "1", Mensaje = ex.Message };
                return Json(b, JsonRequestBehavior.AllowGet);
            }
        }
        /// <summary>
        /// Records the result of a visit (present or absent, plus coordinates) for a customer on a
        /// route sheet and reports it as numeric Codigo 0 or 1.
        /// </summary>
        [HttpPost]
        [TokenValidation("VENTAS_NUEVO")]
        public JsonResult ConfirmarVisita(int clienteId, long hojaDeRutaId, bool esAusente, string longitud, string latitud)
        {
            try
            {
                this._srvVentasEntregas.ConfirmarVisita(clienteId, hojaDeRutaId, esAusente, longitud, latitud, this.CurrentSession);
                var dic = new { Codigo = 0, Mensaje = "Operación existosa" };
                return Json(dic, JsonRequestBehavior.AllowGet);
            }
            catch(Exception ex)
            {
                var dic = new { Codigo = 1, Mensaje = ex.Message };
                return Json(dic, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// The repository returns key/value pairs; only the first is used, its Key as the download
        /// name and its Value as the path of the file read from disk.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public FileResult ObtenerRemitoPorVenta(long idVenta)
        {
            var pathRemito = this._repVentasEntregas.ObtenerPathDeRemitoPorVenta(idVenta, this.CurrentSession);
            byte[] fileBytes = System.IO.File.ReadAllBytes(pathRemito.FirstOrDefault().Value);
            return File(fileBytes, System.Net.Mime.MediaTypeNames.Application.Octet, pathRemito.FirstOrDefault().Key);
        }
        /// <summary>
        /// The first pair's Value is handed straight to File without reading anything from disk
        /// here, and its Key names the download.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public FileResult ObtenerRemitosPorVentas(List<long> idsVentas)
        {
            var remitosEnZip = this._repVentasEntregas.ObtenerZipRemitosPorVentas(idsVentas, this.CurrentSession);
            
            return File(remitosEnZip.FirstOrDefault().Value,System.Net.Mime.MediaTypeNames.Application.Octet, remitosEnZip.FirstOrDefault().Key);
        }

        /// <summary>
        /// Same pattern as ObtenerRemitoPorVenta: the first pair's Value is read from disk as the
        /// receipt and its Key names the download.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public FileResult ObtenerReciboDeCobroConsumos(long idCobroConsumo)
        {
            var pathRecibo = this._repVentasEntregas.ObtenerPathDeReciboPorCobroConsumos(idCobroConsumo, this.CurrentSession);
            byte[] fileBytes = System.IO.File.ReadAllBytes(pathRecibo.FirstOrDefault().Value);
            string fileName = pathRecibo.FirstOrDefault().Key;
            return File(fileBytes, System.Net.Mime.MediaTypeNames.Application.Octet, fileName);
        }

        /// <summary>
        /// Same read-by-path pattern as the consumption receipt, but the id is looked up through
        /// the invoice-payment receipt query.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public FileResult ObtenerReciboDeCobroDeFactura(long idCobroConsumo)
        {
            var pathRecibo = this._repVentasEntregas.ObtenerPathDeReciboPorCobroFactura(idCobroConsumo, this.CurrentSession);
            byte[] fileBytes = System.IO.File.ReadAllBytes(pathRecibo.FirstOrDefault().Value);
            string fileName = pathRecibo.FirstOrDefault().Key;
            return File(fileBytes, System.Net.Mime.MediaTypeNames.Application.Octet, fileName);
        }

        /// <summary>
        /// Like ObtenerRemitosPorVentas, the first pair's Value is passed to File as is and its Key
        /// names the download.
        /// </summary>
        [HttpGet]
        [TokenValidation("HOME")]
        public FileResult ObtenerRemitosDeFactura(long idFactura)
        {
            var remitosEnZip = this._repVentasEntregas.ObtenerZipRemitosDeFactura(idFactura, this.CurrentSession);

            return File(remitosEnZip.FirstOrDefault().Value, System.Net.Mime.MediaTypeNames.Application.Octet, remitosEnZip.FirstOrDefault().Key);
        }

        /// <summary>
        /// Passes the optional new quantity and unit price of one sold item to the repository;
        /// success returns only Codigo 0, failure adds the exception message.
        /// </summary>
        [HttpPost]
        [TokenValidation("VENT_EDIT_PREC")]
        public JsonResult ModificarItemVendido(long idItemVendido, int? cantidad, decimal? precioUnitario)
        {
            this.GenerarLayout = false;
            try
            {
                this._repVentasEntregas.ModificarItemVendido(cantidad, precioUnitario, idItemVendido);
                return Json(new { Codigo = 0 }, JsonRequestBehavior.AllowGet);
            }
            catch(Exception ex)
            {
                return Json(new { Codigo = 1, Mensaje = ex.Message }, JsonRequestBehavior.AllowGet);

            }
        }

        #endregion
    }

    /// <summary>
    /// Model-bound body of ConfirmarVentaEntrega, copied field by field into
    /// Confirmacion_VentaEntrega.
    /// </summary>
    public class ConfirmarVenta_DTO
    {
        #region Propiedades
        public int Cliente_id { get; set; }
        public int Reparto_id { get; set; }
        /// <summary>
        /// The date travels as a string and is copied as is, without parsing in the controller.
        /// </summary>
        public string FechaVentaEntrega { get; set; }
        public string NroRemito { get; set; }
        public string NroRecibo { get; set; }
        public decimal MontoCobradoCuenta { get; set; }

        public List<DalveDor.Common.Entities.DTOs.ArticuloVentaEntrega> ArticulosVendidos { get; set; }
        public List<DalveDor.Common.Entities.DTOs.CobroFactura> CobrosFactuas { get; set; }
        public List<DalveDor.Common.Entities.DTOs.PrestamoDevolucionEnvases> prestamosDevoluciones { get; set; }
        /// <summary>
        /// esHojaDeRuta, hojaDeRutaId and esVentaExtra are forwarded unchanged into the
        /// confirmation.
        /// </summary>
        public bool esHojaDeRuta { get; set; }
        public long hojaDeRutaId { get; set; }
        public bool esVentaExtra { get; set; }
        /// <summary>
        /// Coordinates stay strings here, as they are in ConfirmarVisita.
        /// </summary>
        public string longitud { get; set; }
        public string latitud { get; set; }
        #endregion
    }
}
