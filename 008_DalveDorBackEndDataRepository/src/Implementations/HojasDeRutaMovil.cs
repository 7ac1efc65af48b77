/*
 * Moves a route sheet between the server's SQLite database and a driver's handheld database file.
 * Loading checks that the sheet may go out, fills the device file through ProcesoCarga from
 * queries and repositories, and marks the sheet EN_REPARTO; on any failure it discards the
 * half-built file and rethrows. Unloading reads the uploaded file through ProcesoDescarga, checks
 * that it belongs to the sheet, and registers each client not yet downloaded through
 * RegistrarCliente. Only when every client succeeds does it record expenses and cash declared and
 * move the sheet to DESCARGADA.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dapper;
using DalveDor.Backend.MobileDataRepository.Repository;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    /// <summary>
    /// Loading a route sheet onto the driver's handheld: 006's ProcesoCarga writes the sheet, its clients and what the
    /// device needs into Archivos/BasesDeDatos/HojasDeRutas/Carga/{yyyyMMdd}_{codigoReparto}.sqlite, which
    /// HojasDeRuta/DescargarBaseDeDatos serves to the device.
    /// </summary>
    internal class CargaMovil
    {
        /// <summary>
        /// Only combines paths and creates nothing; for example Carpeta("HojasDeRutas", "Carga")
        /// gives {BaseDirectory}/Archivos/BasesDeDatos/HojasDeRutas/Carga.
        /// </summary>
        internal static string Carpeta(params string[] partes)
        {
            return Path.Combine(new[] { AppDomain.CurrentDomain.BaseDirectory, "Archivos", "BasesDeDatos" }.Concat(partes).ToArray());
        }

        public void Cargar(VIEW_HojasDeRutas_DTO hoja)
        {
            // A closed sheet is refused whatever its state.
            if (hoja.cerrada)
                throw new Exception("La hoja de ruta " + hoja.id + " está cerrada");
            // EN_REPARTO passes as well as GENERADA, so a sheet already loaded can be loaded
            // again; any later state is refused.
            if (hoja.estadoHojaDeRuta_ids != Estados_HojasDeRuta.GENERADA && hoja.estadoHojaDeRuta_ids != Estados_HojasDeRuta.EN_REPARTO)
                throw new Exception("La hoja de ruta " + hoja.id + " ya fue descargada del móvil");
            // A sheet without a móvil is refused before any file or folder is touched.
            if (hoja.movil_id == null)
                throw new Exception("La hoja de ruta " + hoja.id + " no tiene un móvil asignado");
            // Builds the template file from Movil.sql the first time only, and creates the folders
            // for loads and uploads, before ProcesoCarga generates the load file.
            BaseDeDatos.CrearBaseDeDatosMovilSiNoExiste(Carpeta("Original", "db_dalvedor.sqlite"));
            Directory.CreateDirectory(Carpeta("HojasDeRutas", "Carga"));
            Directory.CreateDirectory(Carpeta("HojasDeRutas", "Descargas"));

            // The sheet's client ids, used by every IN @clientes filter below; Dapper expands the
            // list into one parameter per id.
            var clientes = hoja.Clientes.Select(c => c.cliente_id).ToList();
            var repGeneral = new Repository_General();
            // Created outside the try so the catch can still finish and delete the file it
            // started.
            var proceso = new ProcesoCarga(hoja);
            try
            {
                // The device file must exist before any Cargar call writes into it.
                proceso.GenerarBaseDeDatosCarga();
                using (var conexion = BaseDeDatos.AbrirConexion())
                {
                    var filtro = new { clientes, hoja.fechaRuta, hoja.repartidor_id };
                    proceso.CargarClientes();
                    // date() drops the time part and both bounds are inclusive, so a subscription
                    // that ends on the route's day is still loaded.
                    proceso.CargarAbonosDeClientes(conexion.Query<VIEW_ArticulosXAbonos_Disponibles_DTO>(
                        "SELECT * FROM VIEW_ArticulosXAbonos_Disponibles WHERE cliente_id IN @clientes AND date(vigenciaDesde) <= date(@fechaRuta) " +
                        "AND date(vigenciaHasta) >= date(@fechaRuta) ORDER BY cliente_id, id", filtro).ToList());
                    proceso.CargarComodatosDeClientes(conexion.Query<VIEW_ComodatosXCliente_DTO>(
                        "SELECT * FROM VIEW_ComodatosXCliente WHERE cliente_id IN @clientes AND activo = 1 ORDER BY cliente_id, id", filtro).ToList());
                    // The clients' unpaid invoices; billing adjustments keep no balance to collect: none
                    var repFacturas = new Repository_Facturas();
                    // One query per client for its unpaid invoices, flattened into a single list
                    // for the device.
                    proceso.CargarFacturasDeClientes(clientes.SelectMany(c => repFacturas.ObtenerImpagasFacturasDelCliente(c)).ToList());
                    proceso.CargarAjustesDeFacturacionDeClientes(new List<VIEW_AjustesFacturacion_DTO>());
                    // Only the loans this action type names that still have a quantity owed
                    // greater than zero.
                    proceso.CargarPrestamosPendientes(conexion.Query<VIEW_PrestamosDevolucionesEnvases_DTO>(
                        "SELECT * FROM VIEW_PrestamosDevolucionesEnvases WHERE cliente_id IN @clientes AND tipoAccion_ids = 1 AND cantidadAdeudada > 0 ORDER BY cliente_id, id",
                        filtro).ToList());
                    // Alarms are not read from the database: each client flagged tieneAlarmas gets
                    // one built here, with type 1 and the fixed container text.
                    proceso.CargarAlarmas(hoja.Clientes.Where(c => c.tieneAlarmas).Select(c => new VIEW_AlarmasDeClienteHojaDeRuta_DTO
                    {
                        hojaDeRuta_id = hoja.id, cliente_id = c.cliente_id, tipoDeAlarma_ids = 1, tipoDeAlarma = "Envases prestados", comentarios = "Tiene envases pendientes de devolución"
                    }).ToList());
                    // Articles not deleted, plus five satellite tables fetched one id per call;
                    // the same five ids are fetched again together for CargarValoresSatelites.
                    proceso.CargarGenerales(conexion.Query<VIEW_Articulos_DTO>("SELECT * FROM VIEW_Articulos WHERE eliminado = 0 ORDER BY id").ToList(),
                        repGeneral.GetValuesFromTableSatelite(new List<int> { 200 }), repGeneral.GetValuesFromTableSatelite(new List<int> { 380 }),
                        repGeneral.GetValuesFromTableSatelite(new List<int> { 370 }), repGeneral.GetValuesFromTableSatelite(new List<int> { 390 }),
                        repGeneral.GetValuesFromTableSatelite(new List<int> { 790 }));
                    // Only the driver's own user row goes to the device, password included; when
                    // repartidor_id is null, id = NULL matches no row and the list is empty.
                    proceso.CargarUsuarios(conexion.Query<Usuario_DTO>("SELECT id, nombreApellido, userName, password FROM Usuarios WHERE id = @repartidor_id", filtro).ToList(), false);
                    proceso.CargarComprobantesFisicosValidos(new Repository_ComprobantesFisicos().ObtenerSecuenciaValidaParaReparto(hoja.reparto_id));
                    proceso.CargarValoresSatelites(repGeneral.GetValuesFromTableSatelite(new List<int> { 200, 370, 380, 390, 790 }));
                    // The quoted columns key and value are aliased to clave and valor so that
                    // Dapper can fill the private Configuracion class.
                    proceso.CargarConfiguraciones(conexion.Query<Configuracion>("SELECT \"key\" AS clave, \"value\" AS valor FROM Configuraciones ORDER BY id")
                        .Select(c => Tuple.Create(c.clave, c.valor)).ToList());
                    // Dispensers whose location is one of the sheet's clients.
                    proceso.CargarDispensers(conexion.Query<VIEW_Dispensers_DTO>("SELECT * FROM VIEW_Dispensers WHERE clienteLocacion_id IN @clientes ORDER BY id", filtro).ToList());
                    proceso.CargarPreciosEspeciales(conexion.Query<PrecioDeClienteDto>(
                        "SELECT * FROM PreciosDeClientes WHERE activo = 1 AND cliente_id IN @clientes ORDER BY cliente_id, articulo_id", filtro).ToList());
                    // Only the price lists that the sheet's clients are assigned through
                    // Clientes.listaDePrecios_id, active rows only.
                    proceso.CargarListasDePrecios(conexion.Query<VIEW_ArticulosDeListaDePrecio_DTO>(
                        "SELECT id, articulo_id, listaDePrecio_id, precio, activo FROM ArticulosDeListaDePrecio WHERE activo = 1 AND listaDePrecio_id IN " +
                        "(SELECT listaDePrecios_id FROM Clientes WHERE id IN @clientes) ORDER BY listaDePrecio_id, articulo_id", filtro).ToList());
                    // One service visit per client that has one; QueryFirst throws when the id has
                    // no row, which aborts the whole load through the catch.
                    foreach (var servicioTecnico_id in hoja.Clientes.Where(c => c.servicioTecnico_id != null).Select(c => c.servicioTecnico_id))
                        proceso.CargarServicioTecnico(
                            conexion.QueryFirst<VIEW_ServiciosTecnicos_DTO>("SELECT * FROM VIEW_ServiciosTecnicos WHERE id = @servicioTecnico_id", new { servicioTecnico_id }),
                            conexion.Query<VIEW_DispensersAsociadosAServiciosTecnicos_DTO>(
                                "SELECT * FROM VIEW_DispensersAsociadosAServiciosTecnicos WHERE servicioTecnico_id = @servicioTecnico_id", new { servicioTecnico_id }).ToList());
                    // The state changes only after every part of the file has been written; for a
                    // sheet already EN_REPARTO the same value is written again.
                    conexion.Execute("UPDATE HojasDeRuta SET estadoHojaDeRuta_ids = @estado WHERE id = @id", new { estado = Estados_HojasDeRuta.EN_REPARTO, hoja.id });
                }
                proceso.FinalizarProceso();
            }
            catch
            {
                try
                {
                    // FinalizarProceso runs before EliminarBaseDeDatos, as on success, and any
                    // cleanup error is swallowed.
                    proceso.FinalizarProceso();
                    proceso.EliminarBaseDeDatos();
                }
                catch (Exception) { }
                // Rethrows the load's own exception with its original stack trace, not a cleanup
                // failure.
                throw;
            }
        }

        /// <summary>
        /// Target of the Configuraciones query; its property names match the SQL aliases, and that
        /// match is how Dapper fills each value.
        /// </summary>
        private class Configuracion
        {
            public string clave { get; set; }
            public string valor { get; set; }
        }
    }

    /// <summary>
    /// Unloading the handheld: 006's ProcesoDescarga reads the file the device uploaded (HojasDeRuta/SubirBaseDeDatos) and
    /// each visited client's sales, collections, cheques, deposits, returns, container movements and signatures, and the
    /// sheet's expenses and cash declared, are registered through the repositories the web screens use. A client is marked
    /// downloaded in the file once registered, so unloading again after an error goes on with the others.
    /// </summary>
    internal class DescargaMovil
    {
        public void Descargar(VIEW_HojasDeRutas_DTO hoja, CurrentSession_DTO currentSession)
        {
            // Only a sheet that is out on a device can be unloaded; once unloading succeeds, the
            // sheet is DESCARGADA and a second attempt fails here.
            if (hoja.estadoHojaDeRuta_ids != Estados_HojasDeRuta.EN_REPARTO)
                throw new Exception("La hoja de ruta " + hoja.id + " no está cargada en un móvil");
            // Registrations are made as the sheet's driver, else as the session user, else as 0
            // when there is neither.
            var usuario_id = hoja.repartidor_id ?? (currentSession != null && currentSession.User != null ? currentSession.User.usuario_id : 0);
            // Built from the sheet's date and route code; its database is closed in the finally
            // whether unloading succeeds or not.
            var proceso = new ProcesoDescarga(hoja.fechaRuta, hoja.codigoReparto, true);
            try
            {
                var cierre = proceso.BaseDeDatos.CierreDeHojaDeRuta;
                // Stops before anything is registered if the uploaded file carries another sheet's
                // closing data.
                if (cierre.hojaDeRuta_id != hoja.id)
                    throw new Exception("La base de datos subida es de la hoja de ruta " + cierre.hojaDeRuta_id + ", no de la " + hoja.id);
                var errores = new List<string>();
                // Clients already marked downloaded are skipped, so a retry after a partial
                // failure registers only the rest.
                foreach (var cliente in proceso.BaseDeDatos.ClientesVisitados.Where(c => !c.descargado))
                {
                    try
                    {
                        // A visited client who is not on the sheet becomes an error and stays
                        // unmarked.
                        if (!hoja.Clientes.Any(c => c.cliente_id == cliente.cliente_id))
                            throw new Exception("no está en la hoja de ruta");
                        RegistrarCliente(hoja, proceso.ObtenerOperacionesDeClienteVisitado(cliente), usuario_id);
                        // Marked only after RegistrarCliente returns; if it throws, the client
                        // stays pending for the next attempt.
                        proceso.ConfirmarClienteDescargado(cliente.cliente_id);
                    }
                    catch (Exception ex)
                    {
                        // Errors are collected so that one failing client does not stop the
                        // others.
                        errores.Add("Cliente " + cliente.cliente_id + ": " + ex.Message);
                    }
                }
                // Any client error aborts before expenses, cash and the state change, so the sheet
                // stays EN_REPARTO and can be unloaded again.
                if (errores.Count > 0)
                    throw new Exception(string.Join(". ", errores));

                var repGastos = new Repository_Gastos();
                // Each expense from the device is created for the sheet's route and date.
                foreach (var gasto in cierre.gastosReparto)
                    repGastos.Create_Gasto(new GastosReparto_DTO { tipoGasto_ids = gasto.tipoGasto_id, monto = gasto.montoGasto, descripcionGasto = gasto.descripcion },
                        hoja.reparto_id, hoja.fechaRuta);
                var repHojas = new Repository_HojasDeRuta();
                // When the device sent cash counted by note, those counts are used; otherwise the
                // single declared total is registered with 0 as its second argument.
                if (cierre.declaracionEfectivo.Count > 0)
                    repHojas.RegistrarDineroDeclarado(cierre.declaracionEfectivo.Select(d => new DeclaracionesEfectivo_DTO { billete_id = d.id, cantidad = d.cantidad }).ToList(), hoja.id);
                else
                    repHojas.RegistrarDineroDeclarado(cierre.montoDeclarado, 0, hoja.id);
                // The state changes last, after everything else for the sheet has been registered.
                repHojas.CambiarDeEstadoHojaDeRuta(hoja.id, Estados_HojasDeRuta.DESCARGADA);
            }
            finally
            {
                proceso.CerrarBaseDeDatos();
            }
        }

        private static void RegistrarCliente(VIEW_HojasDeRutas_DTO hoja, ClienteVisitadoMobile_DTO cliente, int usuario_id)
        {
            var fechaVisita = cliente.visita_fechaHora ?? hoja.fechaRuta;
            // An absent client gets only a visit, flagged true, in its own transaction; nothing
            // else from the device is registered for that client.
            if (cliente.ausente)
            {
                using (var conexion = BaseDeDatos.AbrirConexion())
                using (var transaccion = conexion.BeginTransaction())
                {
                    Repository_Transacciones.RegistrarVisita(conexion, transaccion, cliente.cliente_id, hoja.id, true, cliente.visita_altitud, cliente.visita_longitud, usuario_id);
                    transaccion.Commit();
                }
                return;
            }
            // The ranges of the route the paper vouchers used belong to, checked before anything is registered
            var rangos = new Dictionary<int, long>();
            // Every paper voucher must fall within an active range of the sheet's route, with
            // BETWEEN inclusive at both ends; one outside throws before any cheque or sale is
            // created.
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                foreach (var comprobante in cliente.ComprobantesFisicosUtilizados)
                {
                    var rango_id = conexion.ExecuteScalar<long?>(
                        "SELECT id FROM RangosDeComprobantesFisicos WHERE reparto_id = @reparto_id AND tipoDeComprobanteFisico_ids = @tipoDeComprobanteFisico_ids " +
                        "AND prefijo = @nroPrefijo AND @nroComprobante BETWEEN desde AND hasta AND activo = 1",
                        new { hoja.reparto_id, comprobante.tipoDeComprobanteFisico_ids, comprobante.nroPrefijo, comprobante.nroComprobante });
                    if (rango_id == null)
                        throw new Exception("el comprobante " + comprobante.nroPrefijo + "-" + comprobante.nroComprobante + " no está en un rango del reparto");
                    // Keyed by the device's voucher id so that the sequence rows written after the
                    // sale reuse the range found here.
                    rangos[comprobante.id] = rango_id.Value;
                }
            }

            // Cheques and deposits first: the collections name them by their id on the device
            var repCheques = new Repository_ChequesDepositos();
            // Maps each device cheque id to the new server id; a collection that names device
            // cheque 3 is linked to cheques[3]. A duplicate device id makes ToDictionary throw.
            var cheques = cliente.Cheques.ToDictionary(c => c.cheque_id, c => repCheques.Create_Cheque(new Cheque_DTO
            {
                librador = c.librador, nroCheque = c.nroCheque, banco_ids = c.banco_id, importe = c.importe, fechaVencimiento = c.fechaVencimiento,
                clienteEntrega_id = cliente.cliente_id, nroSucursalBanco = c.nroSucursal, chequeMobile_id = c.cheque_id, hojaDeRuta_id = hoja.id, fechaRecibido = fechaVisita
            }).id);
            // The same mapping, for deposits.
            var depositos = cliente.Depositos.ToDictionary(d => d.deposito_id, d => repCheques.Create_Deposito(new Deposito_DTO
            {
                nroDeComprobante = d.nroDeComprobante, banco_ids = d.banco_id, importe = d.importe, fechaDeDeposito = d.fechaDeDeposito, clienteEntrega_id = cliente.cliente_id,
                depositoMobile_id = d.deposito_id, hojaDeRuta_id = hoja.id, fechaRegistro = fechaVisita
            }).id);

            // The sale with the first collection, then each other collection, as the sales screen confirms them
            var repTransacciones = new Repository_Transacciones();
            // A copy, so that removing each collection as it is used leaves the device's list
            // untouched.
            var cobros = cliente.CobrosConsumos.ToList();
            var articulos = cliente.ArticulosVendidos.Select(a => new ArticuloVentaEntrega { Articulo_id = a.articulo_id, Cantidad = a.cantidad }).ToList();
            // The paper delivery note the driver filled in, if any
            var remito = cliente.ComprobantesFisicosUtilizados.Select(c => c.nroPrefijo + "-" + c.nroComprobante).FirstOrDefault();
            // The loop runs at least once even without collections. With three account collections
            // it makes three confirmations: the first carries the articles, the invoice
            // collections, the delivery note and collection 1, then collections 2 and 3 each go
            // alone.
            var primera = true;
            while (primera || cobros.Count > 0)
            {
                // Null only when there are no account collections, which leaves an amount of 0 and
                // Efectivo as the form of payment.
                var cobro = cobros.FirstOrDefault();
                // Cheque and deposit ids go through the maps built above; a device id missing from
                // them throws KeyNotFoundException and aborts this client.
                var confirmacion = new Confirmacion_VentaEntrega
                {
                    ArticulosVendidos = primera ? articulos : new List<ArticuloVentaEntrega>(),
                    // The invoices collected go with the first confirmation
                    CobrosFactuas = primera ? cliente.CobrosFactura.Select(c => new CobroFactura
                    {
                        Factura_id = c.factura_id, MontoCobrado = c.montoCobrado, formaDeCobro = (int)c.formaPago, retencionIVA = c.retencionIVA,
                        retencionIngresosBrutos = c.retencionIngresosBrutos, retencionSUSS = c.retencionSUSS, retencionGanancias = c.retencionGanancias,
                        retencionComInd = c.retencionComIndu, retencionOtras = c.retencionOtras,
                        cheque_id = c.cheque_id.HasValue ? cheques[c.cheque_id.Value] : (long?)null, deposito_id = c.deposito_id.HasValue ? depositos[c.deposito_id.Value] : (long?)null
                    }).ToList() : new List<CobroFactura>(),
                    MontoCobradoCuenta = cobro == null ? 0 : cobro.montoCobrado,
                    FormaDePago_ids = cobro == null ? (int)FormasDePago.Efectivo : (int)cobro.formaPago,
                    Cheque_id = cobro != null && cobro.cheque_id.HasValue ? cheques[cobro.cheque_id.Value] : (long?)null,
                    Deposito_id = cobro != null && cobro.deposito_id.HasValue ? depositos[cobro.deposito_id.Value] : (long?)null,
                    FechaVentaEntrega = fechaVisita.ToString("dd/MM/yyyy"),
                    Reparto_id = hoja.reparto_id,
                    Cliente_id = cliente.cliente_id,
                    esHojaDeRuta = true,
                    hojaDeRutaId = hoja.id,
                    latitud = cliente.visita_altitud,
                    longitud = cliente.visita_longitud,
                    usuarioRegistradorId = usuario_id,
                    EsVentaMovil = true,
                    NroRemito = primera ? remito : null
                };
                // Removed only after it has been built into the confirmation, so the next pass
                // takes the following collection.
                if (cobro != null)
                    cobros.RemoveAt(0);
                // Only a confirmation with something in it is registered; an empty first pass
                // records a plain visit flagged false instead, and a later pass with an amount of
                // 0 registers nothing.
                if (confirmacion.ArticulosVendidos.Count > 0 || confirmacion.MontoCobradoCuenta > 0 || confirmacion.CobrosFactuas.Count > 0)
                    repTransacciones.TransaccionVentaEntregaCobro(confirmacion);
                else if (primera)
                    using (var conexion = BaseDeDatos.AbrirConexion())
                    using (var transaccion = conexion.BeginTransaction())
                    {
                        // A visit with neither sale nor collection (containers, returns or nothing)
                        Repository_Transacciones.RegistrarVisita(conexion, transaccion, cliente.cliente_id, hoja.id, false, cliente.visita_altitud, cliente.visita_longitud, usuario_id);
                        transaccion.Commit();
                    }
                primera = false;
            }

            // The highest visit id for this client on this sheet, taken as the visit just
            // registered; it is null when no visit exists.
            long? visita_id;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                visita_id = conexion.ExecuteScalar<long?>("SELECT MAX(id) FROM VisitasAClientes WHERE cliente_id = @cliente_id AND hojaDeRuta_id = @id",
                    new { cliente.cliente_id, hoja.id });
                // A paper voucher number used is no longer free in its range of the route
                foreach (var comprobante in cliente.ComprobantesFisicosUtilizados)
                {
                    var rango_id = rangos[comprobante.id];
                    // idEntidad is the newest sale of that visit, and it is NULL when the visit
                    // had no sale.
                    conexion.Execute("INSERT INTO SecuenciaDeComprobantesFisicos (rango_id, numero, idEntidad, tipoEntidadId) VALUES (@rango_id, @nroComprobante, " +
                        "(SELECT MAX(id) FROM VentasEntregas WHERE visita_id = @visita_id), @tipoDeComprobanteFisico_ids)",
                        new { rango_id, comprobante.nroComprobante, visita_id, comprobante.tipoDeComprobanteFisico_ids });
                }
                // Each delivery-note signature is stored against the client and the sheet.
                foreach (var firma in cliente.FirmasRemito)
                    conexion.Execute("INSERT INTO FirmasRemitos (cliente_id, hojaDeRuta_id, firmante, firmaRemito) VALUES (@cliente_id, @hojaDeRuta_id, @firmante, @firmaRemito)",
                        new { cliente.cliente_id, hojaDeRuta_id = hoja.id, firma.firmante, firma.firmaRemito });
            }
            var repEnvases = new Repository_Envases();
            // Container movements are linked to visita_id, which may be null.
            foreach (var envase in cliente.Envases)
                repEnvases.RegistrarPrestamoDevolucionEnvases(new PrestamosDevolucione_DTO
                {
                    tipoAccion_ids = envase.evento, articulo_id = envase.articulo_id, cantidad = envase.cantidad, cliente_id = cliente.cliente_id, hojaDeRuta_id = hoja.id,
                    fechaHora = fechaVisita, usuario_id = usuario_id, comentarios = "Hoja de ruta " + hoja.id, clienteFactura_id = cliente.cliente_id, visita_id = visita_id
                });
            // All returns go in one call, and only when there are any.
            if (cliente.DevolucionesArticulos.Any())
                new Repository_Devoluciones().RegistrarDevoluciones(cliente.DevolucionesArticulos.Select(d => new Devolucion_DTO
                {
                    articulo_id = d.articulo_id, cantidadDevuelta = d.cantidad, motivoDevolucion_ids = d.motivoDolucion_ids, cliente_id = cliente.cliente_id,
                    fechaDevolucion = fechaVisita, esCambioDirecto = d.esCambioDirecto, clienteFacturar_id = cliente.cliente_id, reparto_id = hoja.reparto_id, hojaDeRuta_id = hoja.id
                }).ToList(), cliente.cliente_id);
        }
    }
}
