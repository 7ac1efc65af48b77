/*
 * Builds a per-route SQLite database for the mobile app. It copies a template database file, names
 * the copy after the route sheet's date and code, and fills its tables with the route header and
 * with whatever clients, invoices, adjustments, loans, alerts, users, document number ranges,
 * technical orders, dispensers, prices and lookup values the caller passes in. An instance serves
 * one route sheet, and GenerarBaseDeDatosCarga must run first because it creates both the copy and
 * the SQLiteHelper that every later insert goes through. The public Cargar methods loop over their
 * input and hand each item to a private writer that builds named parameters and runs one INSERT.
 * FinalizarProceso closes the helper and EliminarBaseDeDatos removes the file, and both depend on
 * state set by GenerarBaseDeDatosCarga.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using DalveDor.Common.Entities.DTOs;
using System.IO;

namespace DalveDor.Backend.MobileDataRepository.Repository
{
    /// <summary>
    /// Holds the state of one load run: the route sheet, the path of its generated database, and
    /// the helper bound to that file. The route sheet is set only in the constructor, so every call
    /// on an instance works on the same route sheet and the same database file.
    /// </summary>
    public class ProcesoCarga
    {
        // Variables internas
        VIEW_HojasDeRutas_DTO _hojaDeRuta;        
        /// <summary>
        /// Full path of the generated copy. It stays null until GenerarBaseDeDatosCarga computes
        /// it, and EliminarBaseDeDatos reads it again to know which file to remove.
        /// </summary>
        string _path_db_carga;
        /// <summary>
        /// Helper bound to the generated copy. It stays null until GenerarBaseDeDatosCarga creates
        /// it, so calling any Cargar method, CargarServicioTecnico or FinalizarProceso before that,
        /// or after a run that failed before the helper was built, throws NullReferenceException.
        /// </summary>
        SQLiteHelper _sqlHelper;

        /// <summary>
        /// Only stores the route sheet. Nothing touches the disk or the database until
        /// GenerarBaseDeDatosCarga is called.
        /// </summary>
        public ProcesoCarga(VIEW_HojasDeRutas_DTO hojaDeRuta)
        {
            this._hojaDeRuta = hojaDeRuta;
        }

        /// <summary>
        /// Recreates the route's database from the template and inserts the route header. Each
        /// stage updates seccion, so a failure reports the last marker reached. For example, a
        /// failing File.Copy reports 'Se copia la base de dato al path de carga', while a failing
        /// SQLiteHelper constructor reports 'Base de datos copiada al path de carga', because that
        /// marker is the last one set before the constructor runs.
        /// </summary>
        public void GenerarBaseDeDatosCarga()
        {
            // Starts empty, so an exception thrown while the paths are being built yields a
            // message with an empty stage text.
            string seccion = "";
            try
            {
                // Obtener el nombre del path donde se encuentra la db incial para luego copiarla
                string path_db_final = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Archivos", "BasesDeDatos", "Original", "db_dalvedor.sqlite");

                // Establecer el nombre del archivo que mantendra la nueva copia de la BD
                string carpeta = String.Format("{0}_{1}.sqlite", _hojaDeRuta.fechaRuta.ToString("yyyyMMdd"), _hojaDeRuta.codigoReparto);
                // The file name is the route date formatted as yyyyMMdd, an underscore, then
                // codigoReparto, placed under Archivos/BasesDeDatos/HojasDeRutas/Carga below the
                // application base directory. For codigoReparto 12 the name ends in '_12.sqlite'.
                // The same date and code always give the same path, so a second run for that route
                // targets the file of the first.
                _path_db_carga = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Archivos", "BasesDeDatos", "HojasDeRutas", "Carga", carpeta);

                // eliminar la base y volver a copiar
                if (File.Exists(_path_db_carga))
                {
                    seccion = "Se debe elimnar el archivo anterior";
                    // Deleting first is needed because the two-argument File.Copy below throws
                    // IOException when the target already exists. It also discards every row
                    // written by an earlier run for the same date and code.
                    File.Delete(_path_db_carga);
                    seccion = "Archivo anterior eliminado";
                }

                // Ahora hacemos una copia de la BD y la guardamos en la carpeta HojasDeRutas
                seccion = "Se copia la base de dato al path de carga";
                // Copies the template file unchanged. If the template is missing or the Carga
                // folder does not exist, File.Copy throws and the catch below reports this stage.
                File.Copy(path_db_final, _path_db_carga);
                seccion = "Base de datos copiada al path de carga";

                // Creamos instancia de SqlHelper
                _sqlHelper = new SQLiteHelper(_path_db_carga);
                seccion = "SQLiteHelper inicializado";

                // Guardamos lod datos de la hoja de ruta
                GuardarHojaDeRuta(_hojaDeRuta);
                seccion = "Hoja de ruta guardada en base";
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception. Its message starts with a period,
                // then carries the stage text and the caught exception's message, so callers can
                // tell from the text how far the setup got.
                throw new Exception(". Ultimo mensaje en ProcesoCarga.GenerarBaseDeDatosCarga(): " + seccion + ". Exception: " + ex.Message + ". ");
            }
        }

        public void CargarClientes()
        {
            // Reads the clients from the route sheet given to the constructor rather than from an
            // argument. A null Clientes collection throws at the foreach, and an empty one inserts
            // nothing.
            foreach (VIEW_ClientesXHojaDeRuta_DTO cliente in _hojaDeRuta.Clientes)
            {
                GuardarClienteHojaDeRuta(cliente);
            }

        }

        /// <summary>
        /// Writes one ArticulosDeAbonos row per item in list order. A null list throws
        /// NullReferenceException and an empty one writes nothing. The same holds for every other
        /// list taken by the public methods, except in CargarUsuarios and
        /// CargarComprobantesFisicosValidos, which skip a null list.
        /// </summary>
        public void CargarAbonosDeClientes(List<VIEW_ArticulosXAbonos_Disponibles_DTO> articulos)
        {
            foreach (VIEW_ArticulosXAbonos_Disponibles_DTO articulo in articulos)
            {
                GuardarArticuloAbono(articulo);
            }

        }

        /// <summary>
        /// Comodato rows keep the server id in their id column, unlike abono rows, which are
        /// inserted without any id.
        /// </summary>
        public void CargarComodatosDeClientes(List<VIEW_ComodatosXCliente_DTO> articulos)
        {
            foreach (VIEW_ComodatosXCliente_DTO articulo in articulos)
            {
                GuardarArticuloComodato(articulo);
            }

        }

        /// <summary>
        /// Invoices share the Facturas table with the adjustments written by
        /// CargarAjustesDeFacturacionDeClientes and with the id 0 row that CargarGenerales adds.
        /// </summary>
        public void CargarFacturasDeClientes(List<VIEW_Facturas_DTO> facturas)
        {
            foreach (VIEW_Facturas_DTO factura in facturas)
            {
                GuardarFacturaDeCliente(factura);
            }

        }

        /// <summary>
        /// Adjustments go through GuardarAjusteDeCliente into the Facturas table, so they share its
        /// columns and its id column with ordinary invoices.
        /// </summary>
        public void CargarAjustesDeFacturacionDeClientes(List<VIEW_AjustesFacturacion_DTO> ajustes)
        {
            foreach (VIEW_AjustesFacturacion_DTO ajuste in ajustes)
            {
                GuardarAjusteDeCliente(ajuste);
            }

        }

        /// <summary>
        /// Every loan must have a cantidadAdeudada value; GuardarPrestamoACliente reads it with
        /// .Value.
        /// </summary>
        public void CargarPrestamosPendientes(List<VIEW_PrestamosDevolucionesEnvases_DTO> prestamos)
        {
            foreach (VIEW_PrestamosDevolucionesEnvases_DTO prestamo in prestamos)
            {
                GuardarPrestamoACliente(prestamo);
            }
        }

        /// <summary>
        /// Writes one AlertasDeCliente row per alarm, in list order.
        /// </summary>
        public void CargarAlarmas(List<VIEW_AlarmasDeClienteHojaDeRuta_DTO> alarmas)
        {
            foreach (VIEW_AlarmasDeClienteHojaDeRuta_DTO alerta in alarmas)
            {
                GuardarAlertaDeCliente(alerta);
            }
        }

        /// <summary>
        /// Loads the general lookup data. Return reasons, list articles, payment forms, banks,
        /// expense types and stock request reasons each go to their own table in that order, and a
        /// synthetic 'Cobro a cuenta' invoice is added last. None of the six lists may be null, and
        /// a failure partway leaves the earlier tables already filled.
        /// </summary>
        public void CargarGenerales(List<VIEW_Articulos_DTO> articulos, 
            List<ValoresTablasSateliteDTO> motivosDeDevoluciones,
            List<ValoresTablasSateliteDTO> formasDePago,
            List<ValoresTablasSateliteDTO> bancos,
            List<ValoresTablasSateliteDTO> tiposDeGastos,
            List<ValoresTablasSateliteDTO> motivosDeSolicitudDeStock)
        {
            //Guardar motivos de devolucion
            foreach (ValoresTablasSateliteDTO motivo in motivosDeDevoluciones)
            {
                // Each return reason keeps its valor_ids as id and its valorTexto as motivo.
                GuardarMotivosDeDevolucion(motivo);
            }

            //Guardar articulos de lista
            foreach (VIEW_Articulos_DTO articulo in articulos)
            {
                // Articles of the list are written with their maximum price; see
                // GuardarArticuloLista.
                GuardarArticuloLista(articulo);
            }

            //Guardar formas de pago
            foreach (ValoresTablasSateliteDTO formaDePago in formasDePago)
            {
                GuardarFormaDePago(formaDePago);
            }

            //Guardar bancos
            foreach (ValoresTablasSateliteDTO banco in bancos)
            {
                GuardarBanco(banco);
            }

            //Guardar tipos de gastos
            foreach (ValoresTablasSateliteDTO tipoDeGasto in tiposDeGastos)
            {
                GuardarTipoDeGasto(tipoDeGasto);
            }

            //Guardar motivos de solicitud de stock
            foreach (ValoresTablasSateliteDTO motivo in motivosDeSolicitudDeStock)
            {
                GuardarMotivosDeSolicitudDeStock(motivo);
            }

            // Cargamos la opcion de cobranza a cuenta como una "factura / comprobante del cliente"
            var tipoCobranzaCuenta = new VIEW_Facturas_DTO
            {
                nroFactura = "Cobro a cuenta",
                tipoFactura = "-",
                id = 0
            };

            // Goes through the normal invoice writer, so the stored number stays 'Cobro a cuenta'
            // only while numeroComprobante has no value. The entregada flag and every field not
            // set in the initializer come from the DTO's defaults.
            GuardarFacturaDeCliente(tipoCobranzaCuenta);
        }

        /// <summary>
        /// Lookup values carry their key in valor_ids and their text in valorTexto. This writer and
        /// the other single-lookup writers map those two fields onto each table's own column names,
        /// here formaDePago_id and descripcionFormaPago.
        /// </summary>
        private void GuardarFormaDePago(ValoresTablasSateliteDTO formaDePago)
        {
            List<SQLiteParameter> parametros = new List<SQLiteParameter>
            {
                new SQLiteParameter("@formaDePago_id", formaDePago.valor_ids),
                new SQLiteParameter("@descripcionFormaPago", formaDePago.valorTexto)
            };

            _sqlHelper.ExecuteNonQuery("INSERT INTO [FormasDePago] (formaDePago_id, descripcionFormaPago) VALUES (@formaDePago_id, @descripcionFormaPago)", parametros);
        }

        /// <summary>
        /// Same two-field mapping as the payment forms, written to banco_id and nombreBanco in
        /// Bancos.
        /// </summary>
        private void GuardarBanco(ValoresTablasSateliteDTO banco)
        {
            List<SQLiteParameter> parametros = new List<SQLiteParameter>
            {
                new SQLiteParameter("@banco_id", banco.valor_ids),
                new SQLiteParameter("@nombreBanco", banco.valorTexto)
            };

            _sqlHelper.ExecuteNonQuery("INSERT INTO [Bancos] (banco_id, nombreBanco) VALUES (@banco_id, @nombreBanco)", parametros);
        }

        /// <summary>
        /// Closes the helper's connection. It needs a prior successful call to
        /// GenerarBaseDeDatosCarga, otherwise _sqlHelper is null and this throws
        /// NullReferenceException.
        /// </summary>
        public void FinalizarProceso()
        {
            _sqlHelper.CloseConnection();
        }

        /// <summary>
        /// Deletes the generated file. If GenerarBaseDeDatosCarga never computed the path,
        /// File.Delete receives null and throws ArgumentNullException. A valid path whose file is
        /// already gone raises no error. The path is set before the copy step, so it is also usable
        /// after a run that failed during the copy.
        /// </summary>
        public void EliminarBaseDeDatos()
        {
            File.Delete(_path_db_carga);
        }

        /// <summary>
        /// The esSupervisor flag applies to the whole list, so a caller with both supervisors and
        /// regular users needs one call per role. A null list writes nothing.
        /// </summary>
        public void CargarUsuarios(List<Usuario_DTO> usuarios, bool esSupervisor)
        {
            if (usuarios != null)
            {
                foreach (Usuario_DTO usuario in usuarios)
                {
                    GuardarUsuario(usuario, esSupervisor);
                }
            }
        }

        /// <summary>
        /// A null list is skipped. Each range also writes all of its available numbers; see
        /// GuardarSecuencia.
        /// </summary>
        public void CargarComprobantesFisicosValidos(List<SecuenciaCompFisicoValido> secuencias)
        {
            if (secuencias != null)
            {
                foreach (SecuenciaCompFisicoValido secuencia in secuencias)
                {
                    GuardarSecuencia(secuencia);
                }
            }
        }

        /// <summary>
        /// Calls the private single-item overload of the same name, chosen by the argument type.
        /// Each row keeps its tablaSatelites_id, so values from many lookup tables share the one
        /// ValoresSatelites table.
        /// </summary>
        public void CargarValoresSatelites(List<ValoresTablasSateliteDTO> valores)
        {
            foreach (ValoresTablasSateliteDTO valor in valores)
            {
                CargarValoresSatelites(valor);
            }
        }

        /// <summary>
        /// Item1 is stored as the key and Item2 as the value, in list order and without any check
        /// for repeated keys.
        /// </summary>
        public void CargarConfiguraciones(List<Tuple<string, string>> configuraciones)
        {
            foreach (Tuple<string, string> configuracion in configuraciones)
            {
                CargarConfiguracion(configuracion.Item1, configuracion.Item2);
            }
        }

        /// <summary>
        /// Writes one Dispensers row per item, in list order.
        /// </summary>
        public void CargarDispensers(List<VIEW_Dispensers_DTO> dispensers)
        {
            foreach (VIEW_Dispensers_DTO dispenser in dispensers)
            {
                CargarDispenser(dispenser);
            }
        }

        /// <summary>
        /// Writes one PreciosEspeciales row per client and article pair, in list order.
        /// </summary>
        public void CargarPreciosEspeciales(List<PrecioDeClienteDto> precios)
        {
            foreach (PrecioDeClienteDto precio in precios)
            {
                CargarPrecioEspecial(precio);
            }

        }

        /// <summary>
        /// Writes one ListasDePrecios row per list and article pair, in list order.
        /// </summary>
        public void CargarListasDePrecios(List<VIEW_ArticulosDeListaDePrecio_DTO> listas)
        {
            foreach (VIEW_ArticulosDeListaDePrecio_DTO lista in listas)
            {
                CargarArticuloDeListaDePrecio(lista);
            }

        }
        // METODO PRIVADO QUE GUARDA LA CABECERA DE LA HOJA DE RUTA ======================================
        private void GuardarHojaDeRuta(VIEW_HojasDeRutas_DTO hojaDeRuta)
        {
            // Inserts the single header row of the route, reusing the route sheet's id as the row
            // id.
            var query = "INSERT INTO  [HojasDeRuta" +
                                "] ([id], [usuario], [password], [nombreReparto], [fechaReparto] " +
                                ", [montoDeclarado], [cerrada], [codigoReparto], [usuarioRepartidor_id])  " +
                                "VALUES " +
                                "(@id, @usuario, @password, @nombreReparto, @fechaReparto " +
                                ", @montoDeclarado, @cerrada, @codigoReparto, @usuarioRepartidor_id) ";

            // The usuario and password columns get the fixed literal 'repartidor' and
            // usuarioRepartidor_id gets the fixed literal 99, none of them taken from the route
            // sheet. fechaReparto comes from fechaRuta and montoDeclarado from
            // montoEfectivoDeclarado.
            List<SQLiteParameter> parametros = new List<SQLiteParameter>
            {
                new SQLiteParameter("@id", hojaDeRuta.id),
                new SQLiteParameter("@usuario", "repartidor"),
                new SQLiteParameter("@password", "repartidor"),
                new SQLiteParameter("@nombreReparto", hojaDeRuta.nombreReparto),
                new SQLiteParameter("@fechaReparto", hojaDeRuta.fechaRuta),
                new SQLiteParameter("@montoDeclarado", hojaDeRuta.montoEfectivoDeclarado),
                new SQLiteParameter("@cerrada", hojaDeRuta.cerrada),
                new SQLiteParameter("@codigoReparto", hojaDeRuta.codigoReparto),
                new SQLiteParameter("@usuarioRepartidor_id", 99)
            };

            _sqlHelper.ExecuteNonQuery(query, parametros);
        }

        // METODO PRIVADO QUE GUARDA CLIENTES DE LA HOJA DE RUTA =============
        private void GuardarClienteHojaDeRuta(VIEW_ClientesXHojaDeRuta_DTO cliente)
        {
            // The column list and the VALUES list must stay in the same order, with one @name per
            // column, and every @name needs a parameter added below. Adding a client column
            // therefore means editing all three places.
            string query = "INSERT INTO Clientes ( cliente_id,nombreCliente,tipoCliente_ids,estadoCliente_ids,nombreProvincia,nombreCiudad,nombreBarrio,domicilioCompleto,torre,piso,depto,manzana,lote,numeroPuerta,nombreCalle,actividadCliente,fechaIngreso,altitud,longitud,fechaUtlimaEntrega,fechaUltimoCobroFactura,fechaUltimoCobroConsumos,fechaUltimaEnvases,fechaUltimaDevoluciones,orden,esVentaExtra,saldoFacturacion,saldoConsumos,permiteVender,permiteCobrar,permitePrestarEnvases,enviarSMS,esPedido,comunicacion1,comunicacion2,comunicacion3,comunicacion4,creditoDisponible,visitado,ausente,ventaEntrega,cobroConsumo,cobroFactura,devolucionEnvases,prestamoEnvases,devolucionArticulo,visita_altitud,visita_longitud,visita_fechaHora,descargado,tieneAlertas,haVistoAlertas,saldoNotasDeCredito,requiereRemito,tipoDeVisitaId,relevarCoordenadas,listaDePrecioId) VALUES (@cliente_id,@nombreCliente,@tipoCliente_ids,@estadoCliente_ids,@nombreProvincia,@nombreCiudad,@nombreBarrio,@domicilioCompleto,@torre,@piso,@depto,@manzana,@lote,@numeroPuerta,@nombreCalle,@actividadCliente,@fechaIngreso,@altitud,@longitud,@fechaUtlimaEntrega,@fechaUltimoCobroFactura,@fechaUltimoCobroConsumos,@fechaUltimaEnvases,@fechaUltimaDevoluciones,@orden,@esVentaExtra,@saldoFacturacion,@saldoConsumos,@permiteVender,@permiteCobrar,@permitePrestarEnvases,@enviarSMS,@esPedido,@comunicacion1,@comunicacion2,@comunicacion3,@comunicacion4,@creditoDisponible,@visitado,@ausente,@ventaEntrega,@cobroConsumo,@cobroFactura,@devolucionEnvases,@prestamoEnvases,@devolucionArticulo,@visita_altitud,@visita_longitud,@visita_fechaHora,@descargado,@tieneAlertas,@haVistoAlertas,@saldoNotasDeCredito,@requiereRemito,@tipoDeVisitaId,@relevarCoordenadas,@listaDePrecioId)";

            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@cliente_id", cliente.cliente_id));
            parametros.Add(new SQLiteParameter("@nombreCliente", cliente.nombreCliente));
            parametros.Add(new SQLiteParameter("@tipoCliente_ids", cliente.tipoCliente_ids));
            parametros.Add(new SQLiteParameter("@estadoCliente_ids", cliente.estadoCliente_ids));
            parametros.Add(new SQLiteParameter("@nombreProvincia", cliente.nombreProvincia));
            parametros.Add(new SQLiteParameter("@nombreCiudad", cliente.nombreCiudad));
            parametros.Add(new SQLiteParameter("@nombreBarrio", cliente.nombreBarrio));
            parametros.Add(new SQLiteParameter("@domicilioCompleto", cliente.domicilioCompleto));
            parametros.Add(new SQLiteParameter("@torre", cliente.torre));
            parametros.Add(new SQLiteParameter("@piso", cliente.piso));
            parametros.Add(new SQLiteParameter("@depto", cliente.depto));
            parametros.Add(new SQLiteParameter("@manzana", cliente.manzana));
            parametros.Add(new SQLiteParameter("@lote", cliente.lote));
            parametros.Add(new SQLiteParameter("@numeroPuerta", cliente.numeroPuerta));
            parametros.Add(new SQLiteParameter("@nombreCalle", cliente.nombreCalle));
            parametros.Add(new SQLiteParameter("@actividadCliente", cliente.actividadCliente));
            parametros.Add(new SQLiteParameter("@fechaIngreso", cliente.fechaIngreso));
            parametros.Add(new SQLiteParameter("@altitud", cliente.altitud));
            parametros.Add(new SQLiteParameter("@longitud", cliente.longitud));
            parametros.Add(new SQLiteParameter("@fechaUtlimaEntrega", cliente.fechaUtlimaEntrega));
            parametros.Add(new SQLiteParameter("@fechaUltimoCobroFactura", cliente.fechaUltimoCobroFactura));
            parametros.Add(new SQLiteParameter("@fechaUltimoCobroConsumos", cliente.fechaUltimoCobroConsumos));
            parametros.Add(new SQLiteParameter("@fechaUltimaEnvases", cliente.fechaUltimaEnvases));
            parametros.Add(new SQLiteParameter("@fechaUltimaDevoluciones", cliente.fechaUltimaDevoluciones));
            parametros.Add(new SQLiteParameter("@orden", cliente.orden));
            parametros.Add(new SQLiteParameter("@esVentaExtra", cliente.esVentaExtra));
            parametros.Add(new SQLiteParameter("@saldoFacturacion", cliente.saldoFacturacion));
            parametros.Add(new SQLiteParameter("@saldoConsumos", cliente.saldoConsumos));
            parametros.Add(new SQLiteParameter("@permiteVender", cliente.permiteVender));
            parametros.Add(new SQLiteParameter("@permiteCobrar", cliente.permiteCobrar));
            parametros.Add(new SQLiteParameter("@permitePrestarEnvases", cliente.permitePrestarEnvases));
            parametros.Add(new SQLiteParameter("@enviarSMS", cliente.enviarSMS));
            parametros.Add(new SQLiteParameter("@esPedido", cliente.esPedido));
            parametros.Add(new SQLiteParameter("@comunicacion1", cliente.comunicacion1));
            parametros.Add(new SQLiteParameter("@comunicacion2", cliente.comunicacion2));
            parametros.Add(new SQLiteParameter("@comunicacion3", cliente.comunicacion3));
            parametros.Add(new SQLiteParameter("@comunicacion4", cliente.comunicacion4));
            parametros.Add(new SQLiteParameter("@creditoDisponible", cliente.creditoDisponible));
            parametros.Add(new SQLiteParameter("@visitado", cliente.visitado));
            parametros.Add(new SQLiteParameter("@ausente", cliente.ausente));
            parametros.Add(new SQLiteParameter("@ventaEntrega", cliente.ventaEntrega));
            parametros.Add(new SQLiteParameter("@cobroConsumo", cliente.cobroConsumo));
            parametros.Add(new SQLiteParameter("@cobroFactura", cliente.cobroFactura));
            parametros.Add(new SQLiteParameter("@devolucionEnvases", cliente.devolucionEnvases));
            parametros.Add(new SQLiteParameter("@prestamoEnvases", cliente.prestamoEnvases));
            parametros.Add(new SQLiteParameter("@devolucionArticulo", cliente.devolucionArticulo));
            parametros.Add(new SQLiteParameter("@visita_altitud", cliente.visita_altitud));
            parametros.Add(new SQLiteParameter("@visita_longitud", cliente.visita_longitud));
            parametros.Add(new SQLiteParameter("@visita_fechaHora", cliente.visita_fechaHora));
            // A freshly loaded client starts with descargado, haVistoAlertas and
            // relevarCoordenadas set to false. tieneAlertas, by contrast, is copied from the DTO's
            // tieneAlarmas.
            parametros.Add(new SQLiteParameter("@descargado", false));
            parametros.Add(new SQLiteParameter("@tieneAlertas", cliente.tieneAlarmas));
            parametros.Add(new SQLiteParameter("@haVistoAlertas", false));
            parametros.Add(new SQLiteParameter("@saldoNotasDeCredito", cliente.saldoNotasDeCredito));
            // conRemito is nullable, and null is stored as false.
            parametros.Add(new SQLiteParameter("@requiereRemito", cliente.conRemito.HasValue ? cliente.conRemito.Value : false));
            // The visit type is derived from servicioTecnico_id, esPedido and esVentaExtra rather
            // than copied from a single field.
            parametros.Add(new SQLiteParameter("@tipoDeVisitaId", obtenerTipoDeVisita(cliente)));
            parametros.Add(new SQLiteParameter("@relevarCoordenadas", false));
            parametros.Add(new SQLiteParameter("@listaDePrecioId", cliente.listaDePrecios_id));
            _sqlHelper.ExecuteNonQuery(query, parametros);
        }

        //1-Cliente Normal, 2-Venta Extra, 3-Pedido, 4-Servicio tecnico
        private int obtenerTipoDeVisita(VIEW_ClientesXHojaDeRuta_DTO cliente)
        {
            
            // The checks run in order: technical service, then order, then extra sale, else the
            // default 1. A client with a servicioTecnico_id gets 4 even when esPedido is true.
            // With no service, esPedido true gives 3 even when esVentaExtra is also true. If these
            // flags are nullable, the '== true' tests count null as false, so a client with null
            // flags and no service gets 1.
            var tipoDeVisitaId = 1;
            if(cliente.servicioTecnico_id != null)
            {
                tipoDeVisitaId = 4;
            }
            else
            {
                if (cliente.esPedido == true)
                {
                    tipoDeVisitaId = 3;
                }
                else
                {
                    if (cliente.esVentaExtra == true)
                    {
                        tipoDeVisitaId = 2;
                    }
                }
            }
            return tipoDeVisitaId;
        }


        // METODO PRIVADO QUE GUARDA ARTICULOS DE LISTA =============
        private void GuardarArticuloLista(VIEW_Articulos_DTO articulo)
        {
            // Writes one article of the general list. Its columns take their values from fields
            // whose names differ from the column names, as mapped below.
            string query = "INSERT INTO ArticulosDeLista " +
                                "([id],[codigoInterno],[nombreArticulo],[precio]" +
                                ",[tipoDeEnvase_ids],[controlableEnPlaya], [tipoArticulo_ids], [cantidadPorPack]) VALUES " +
                                "(@id,@codigoInterno,@nombreArticulo,@precio" +
                                ",@tipoDeEnvase_ids,@controlableEnPlaya,@tipoArticulo_ids,@cantidadPorPack)";

            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@id", articulo.id));
            parametros.Add(new SQLiteParameter("@codigoInterno", articulo.codigoInterno));
            parametros.Add(new SQLiteParameter("@nombreArticulo", articulo.nombreArticulo));
            // The list price stored is the article's precioMaximo. Likewise, tipoDeEnvase_ids
            // comes from tipoEnvase_ids and cantidadPorPack comes from cantidadXPack.
            parametros.Add(new SQLiteParameter("@precio", articulo.precioMaximo));
            parametros.Add(new SQLiteParameter("@tipoDeEnvase_ids", articulo.tipoEnvase_ids));
            parametros.Add(new SQLiteParameter("@controlableEnPlaya", articulo.controlableEnPlaya));
            parametros.Add(new SQLiteParameter("@tipoArticulo_ids", articulo.tipoArticulo_ids));
            parametros.Add(new SQLiteParameter("@cantidadPorPack", articulo.cantidadXPack));

            _sqlHelper.ExecuteNonQuery(query, parametros);
        }

        /// <summary>
        /// Return reasons go to MotivosDeDevolucion with the key as id and the text as motivo.
        /// </summary>
        private void GuardarMotivosDeDevolucion(ValoresTablasSateliteDTO motivo)
        {
            List<SQLiteParameter> parametros = new List<SQLiteParameter>
            {
                new SQLiteParameter("@id", motivo.valor_ids),
                new SQLiteParameter("@motivo", motivo.valorTexto)
            };

            _sqlHelper.ExecuteNonQuery("INSERT INTO [MotivosDeDevolucion] (id, motivo) VALUES (@id, @motivo)", parametros);
        }

        /// <summary>
        /// Same shape as the return reasons, but written to MotivosDeSolicitudesDeStock.
        /// </summary>
        private void GuardarMotivosDeSolicitudDeStock(ValoresTablasSateliteDTO motivo)
        {
            List<SQLiteParameter> parametros = new List<SQLiteParameter>
            {
                new SQLiteParameter("@id", motivo.valor_ids),
                new SQLiteParameter("@motivo", motivo.valorTexto)
            };

            _sqlHelper.ExecuteNonQuery("INSERT INTO [MotivosDeSolicitudesDeStock] (id, motivo) VALUES (@id, @motivo)", parametros);
        }

        /// <summary>
        /// Expense types map the key to tipoGasto_id and the text to descripcion.
        /// </summary>
        private void GuardarTipoDeGasto(ValoresTablasSateliteDTO tipoDeGasto)
        {
            List<SQLiteParameter> parametros = new List<SQLiteParameter>
            {
                new SQLiteParameter("@tipoGasto_id", tipoDeGasto.valor_ids),
                new SQLiteParameter("@descripcion", tipoDeGasto.valorTexto)
            };

            _sqlHelper.ExecuteNonQuery("INSERT INTO [TiposGastos] (tipoGasto_id, descripcion) VALUES (@tipoGasto_id, @descripcion)", parametros);
        }

        /// <summary>
        /// Each row links an article to a client with a validity window, a quantity and a
        /// precioExcendente. No id column is written for these rows.
        /// </summary>
        private void GuardarArticuloAbono(VIEW_ArticulosXAbonos_Disponibles_DTO articulo)
        {
            string query = "INSERT INTO ArticulosDeAbonos " +
                                "(articulo_id,cliente_id,vigenciaDesde,vigenciaHasta,cantidad,precioExcendente) VALUES " +
                                "(@articulo_id,@cliente_id,@vigenciaDesde,@vigenciaHasta,@cantidad,@precioExcendente)";

            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@articulo_id", articulo.articulo_id));
            parametros.Add(new SQLiteParameter("@cliente_id", articulo.cliente_id));
            parametros.Add(new SQLiteParameter("@vigenciaDesde", articulo.vigenciaDesde));
            parametros.Add(new SQLiteParameter("@vigenciaHasta", articulo.vigenciaHasta));
            parametros.Add(new SQLiteParameter("@cantidad", articulo.cantidad));
            parametros.Add(new SQLiteParameter("@precioExcendente", articulo.precioExcendente));

            _sqlHelper.ExecuteNonQuery(query, parametros);
        }

        /// <summary>
        /// Each comodato row keeps the server id together with its article, client, quantity and
        /// price.
        /// </summary>
        private void GuardarArticuloComodato(VIEW_ComodatosXCliente_DTO articulo)
        {
            string query = "INSERT INTO ArticulosDeComodatos " +
                                "(id,articulo_id,cliente_id,cantidad,precio) VALUES " +
                                "(@id,@articulo_id,@cliente_id,@cantidad,@precio)";

            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@id", articulo.id));
            parametros.Add(new SQLiteParameter("@articulo_id", articulo.articulo_id));
            parametros.Add(new SQLiteParameter("@cliente_id", articulo.cliente_id));
            parametros.Add(new SQLiteParameter("@cantidad", articulo.cantidad));
            parametros.Add(new SQLiteParameter("@precio", articulo.precio));

            _sqlHelper.ExecuteNonQuery(query, parametros);

        }

        /// <summary>
        /// Writes one invoice row. The number and the delivered flag are derived, and every other
        /// column is copied straight from the DTO.
        /// </summary>
        private void GuardarFacturaDeCliente(VIEW_Facturas_DTO factura)
        {
            string query = "INSERT INTO Facturas " +
                                "(id,cliente_id,nroFactura,fechaFactura,tipoFactura,montoFacturaTotal" +
                                ",fechaVencimiento1,fechaVencimiento2,fechaVencimiento3" +
                                ",cobradoActual,saldoActual,entregada ) VALUES " +
                                "(@id,@cliente_id,@nroFactura,@fechaFactura,@tipoFactura,@montoFacturaTotal" +
                                ",@fechaVencimiento1,@fechaVencimiento2,@fechaVencimiento3" +
                                ",@cobradoActual,@saldoActual,@entregada)";

            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@id", factura.id));
            parametros.Add(new SQLiteParameter("@cliente_id", factura.cliente_id));
            // Prefers the numeric numeroComprobante, turned into text, and falls back to the
            // nroFactura text only when it has no value. For example, a numeroComprobante of 1502
            // stores '1502' whatever nroFactura holds.
            parametros.Add(new SQLiteParameter("@nroFactura", factura.numeroComprobante.HasValue ? factura.numeroComprobante.ToString() : factura.nroFactura));
            parametros.Add(new SQLiteParameter("@fechaFactura", factura.fechaFactura));
            parametros.Add(new SQLiteParameter("@tipoFactura", factura.tipoFactura));
            parametros.Add(new SQLiteParameter("@montoFacturaTotal", factura.montoFacturaTotal));
            parametros.Add(new SQLiteParameter("@fechaVencimiento1", factura.fechaVencimiento1));
            parametros.Add(new SQLiteParameter("@fechaVencimiento2", factura.fechaVencimiento2));
            parametros.Add(new SQLiteParameter("@fechaVencimiento3", factura.fechaVencimiento3));
            parametros.Add(new SQLiteParameter("@cobradoActual", factura.cobrado));
            parametros.Add(new SQLiteParameter("@saldoActual", factura.saldoPendiente));
            // entregada is true when either delivery date is set, by email or on paper, and false
            // when both are missing.
            parametros.Add(new SQLiteParameter("@entregada", factura.fechaEntregadaEmail.HasValue || factura.fechaEntregadaPapel.HasValue));

            _sqlHelper.ExecuteNonQuery(query, parametros);

        }

        /// <summary>
        /// Maps an adjustment onto the invoice columns. The number comes from
        /// numeroComprobanteAjusteAfip, the type from tipoAjuste and the total from totalAjuste.
        /// fechaCreacion fills the invoice date and all three due dates.
        /// </summary>
        private void GuardarAjusteDeCliente(VIEW_AjustesFacturacion_DTO ajuste)
        {
            string query = "INSERT INTO Facturas " +
                                "(id,cliente_id,nroFactura,fechaFactura,tipoFactura,montoFacturaTotal" +
                                ",fechaVencimiento1,fechaVencimiento2,fechaVencimiento3" +
                                ",cobradoActual,saldoActual,entregada ) VALUES " +
                                "(@id,@cliente_id,@nroFactura,@fechaFactura,@tipoFactura,@montoFacturaTotal" +
                                ",@fechaVencimiento1,@fechaVencimiento2,@fechaVencimiento3" +
                                ",@cobradoActual,@saldoActual,@entregada)";

            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@id", ajuste.id));
            parametros.Add(new SQLiteParameter("@cliente_id", ajuste.cliente_id));
            parametros.Add(new SQLiteParameter("@nroFactura", ajuste.numeroComprobanteAjusteAfip));
            parametros.Add(new SQLiteParameter("@fechaFactura", ajuste.fechaCreacion));
            parametros.Add(new SQLiteParameter("@tipoFactura", ajuste.tipoAjuste));
            parametros.Add(new SQLiteParameter("@montoFacturaTotal", ajuste.totalAjuste));
            parametros.Add(new SQLiteParameter("@fechaVencimiento1", ajuste.fechaCreacion));
            parametros.Add(new SQLiteParameter("@fechaVencimiento2", ajuste.fechaCreacion));
            parametros.Add(new SQLiteParameter("@fechaVencimiento3", ajuste.fechaCreacion));
            // The adjustment's own balances: what was collected of it and what is left
            parametros.Add(new SQLiteParameter("@cobradoActual", ajuste.totalCobrado));
            parametros.Add(new SQLiteParameter("@saldoActual", ajuste.saldoDisponible));
            // Uses the same delivered rule as invoices: either delivery date being set makes the
            // row delivered.
            parametros.Add(new SQLiteParameter("@entregada", ajuste.fechaEntregadaEmail.HasValue || ajuste.fechaEntregadaPapel.HasValue));

            _sqlHelper.ExecuteNonQuery(query, parametros);
        }

        /// <summary>
        /// Writes one pending container loan. The article name and the dates are turned into
        /// display text before they are stored.
        /// </summary>
        private void GuardarPrestamoACliente(VIEW_PrestamosDevolucionesEnvases_DTO prestamo)
        {
            string query = "INSERT INTO PrestamosPendientes " +
                                "(articulo_id,nombreArticulo,cantidadAdeudada,fechaPrestamo,fechaVencimiento,cliente_id) VALUES " +
                                "(@articulo_id,@nombreArticulo,@cantidadAdeudada,@fechaPrestamo,@fechaVencimiento,@cliente_id)";

            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@articulo_id", prestamo.articulo_id));
            // The stored name is the internal code in parentheses, a space, then the article name.
            // For example, code 'B20' and name 'Bidon' give '(B20) Bidon'.
            parametros.Add(new SQLiteParameter("@nombreArticulo", "("+prestamo.codigoInternoArt+") "+prestamo.nombreArticulo));
            // .Value throws InvalidOperationException when cantidadAdeudada is null. That aborts
            // the load at this loan, and the rows already written stay in the file.
            parametros.Add(new SQLiteParameter("@cantidadAdeudada", prestamo.cantidadAdeudada.Value));
            // Dates are stored as dd/MM/yyyy text rather than as DateTime values. In a .NET custom
            // format, '/' is replaced by the current culture's date separator.
            parametros.Add(new SQLiteParameter("@fechaPrestamo", prestamo.fechaHora.ToString("dd/MM/yyyy")));
            // A loan with no due date stores an empty string, not NULL.
            parametros.Add(new SQLiteParameter("@fechaVencimiento", prestamo.fechaVencimiento.HasValue ? prestamo.fechaVencimiento.Value.ToString("dd/MM/yyyy") : ""));
            parametros.Add(new SQLiteParameter("@cliente_id", prestamo.cliente_id));

            _sqlHelper.ExecuteNonQuery(query, parametros);
        }

        private void GuardarAlertaDeCliente(VIEW_AlarmasDeClienteHojaDeRuta_DTO alerta)
        {
            string query = "INSERT INTO AlertasDeCliente " +
                                "(cliente_id,tipoDeAlerta_ids,tipoDeAlerta,comentarios) VALUES " +
                                "(@cliente_id,@tipoDeAlerta_ids,@tipoDeAlerta,@comentarios)";

            // The DTO's alarm fields, tipoDeAlarma_ids and tipoDeAlarma, fill the tipoDeAlerta_ids
            // and tipoDeAlerta columns.
            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@cliente_id", alerta.cliente_id));
            parametros.Add(new SQLiteParameter("@tipoDeAlerta_ids", alerta.tipoDeAlarma_ids));
            parametros.Add(new SQLiteParameter("@tipoDeAlerta", alerta.tipoDeAlarma));
            parametros.Add(new SQLiteParameter("@comentarios", alerta.comentarios));
            

            _sqlHelper.ExecuteNonQuery(query, parametros);
        }

        private void GuardarUsuario(Usuario_DTO usuario, bool esSupervisor)
        {
            // Writes one app user. Its fields are copied from the DTO, and the role flag comes
            // from the caller.
            string query = "INSERT INTO UsuariosApp " +
                                "(usuario_id,nombreApellido,username,password,esSupervisor) VALUES " +
                                "(@usuario_id,@nombreApellido,@username,@password,@esSupervisor)";

            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@usuario_id", usuario.id));
            parametros.Add(new SQLiteParameter("@nombreApellido", usuario.nombreApellido));
            parametros.Add(new SQLiteParameter("@username", usuario.userName));
            parametros.Add(new SQLiteParameter("@password", usuario.password));
            // The role comes from the CargarUsuarios argument, not from the user DTO.
            parametros.Add(new SQLiteParameter("@esSupervisor", esSupervisor));


            _sqlHelper.ExecuteNonQuery(query, parametros);
        }

        /// <summary>
        /// Writes the range header first, then one NumerosDeComprobantesDisponibles row per number,
        /// all tied together by idRango. An empty numeros list leaves just the header, and a null
        /// one throws after the header has been written.
        /// </summary>
        private void GuardarSecuencia(SecuenciaCompFisicoValido secuencia)
        {
            string query = "INSERT INTO ComprobantesFisicos " +
                                "(idRango,tipoDeComprobante,idTipoComprobante,prefijo) VALUES " +
                                "(@idRango,@tipoDeComprobante,@idTipoComprobante,@prefijo)";

            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@idRango", secuencia.idRango));
            parametros.Add(new SQLiteParameter("@tipoDeComprobante", secuencia.tipoDeComprobante));
            parametros.Add(new SQLiteParameter("@idTipoComprobante", secuencia.idTipoComprobante));
            parametros.Add(new SQLiteParameter("@prefijo", secuencia.prefijo));

            _sqlHelper.ExecuteNonQuery(query, parametros);

            foreach (long nroDisponible in secuencia.numeros)
            {
                GuardarNumeroDeComprobanteFisicoDisponible(nroDisponible, secuencia.idRango);
            }
        }

        /// <summary>
        /// Writes one available document number of a range, linked to the range header through
        /// rangoId.
        /// </summary>
        private void GuardarNumeroDeComprobanteFisicoDisponible(long nroDisponible, long rangoId)
        {
            string query = "INSERT INTO NumerosDeComprobantesDisponibles " +
                                "(idRango,nroComprobante,utilizado) VALUES " +
                                "(@idRango,@nroComprobante,@utilizado)";

            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@idRango", rangoId));
            parametros.Add(new SQLiteParameter("@nroComprobante", nroDisponible));
            // Every number is loaded as not yet used.
            parametros.Add(new SQLiteParameter("@utilizado", false));

            _sqlHelper.ExecuteNonQuery(query, parametros);
        }

        /// <summary>
        /// Loads one technical service order at a time. The server id goes into
        /// ordenDeTrabajoServer_id, and then each dispenser passed with the order is written.
        /// </summary>
        public void CargarServicioTecnico(VIEW_ServiciosTecnicos_DTO servicioTecnico, List<VIEW_DispensersAsociadosAServiciosTecnicos_DTO> dispensers)
        {
            string query = "INSERT INTO OrdenesDeTrabajo " +
                                "(ordenDeTrabajoServer_id,cliente_id,sintoma,prioridad,franjaHoraria,comentarios,cantDispensers,sectorUbicacion,responsableEnCliente,telefonoResponsable) VALUES " +
                                "(@ordenDeTrabajoServer_id,@cliente_id,@sintoma,@prioridad,@franjaHoraria,@comentarios,@cantDispensers,@sectorUbicacion,@responsableEnCliente,@telefonoResponsable)";

            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@ordenDeTrabajoServer_id", servicioTecnico.id));
            parametros.Add(new SQLiteParameter("@cliente_id", servicioTecnico.cliente_id));
            parametros.Add(new SQLiteParameter("@sintoma", servicioTecnico.sintoma));
            parametros.Add(new SQLiteParameter("@prioridad", servicioTecnico.prioridad));
            parametros.Add(new SQLiteParameter("@franjaHoraria", servicioTecnico.franjaHoraria));
            parametros.Add(new SQLiteParameter("@comentarios", servicioTecnico.comentarios));
            parametros.Add(new SQLiteParameter("@cantDispensers", servicioTecnico.cantidadDispensers));
            parametros.Add(new SQLiteParameter("@sectorUbicacion", servicioTecnico.sectorUbicacion));
            parametros.Add(new SQLiteParameter("@responsableEnCliente", servicioTecnico.responsableEnCliente));
            parametros.Add(new SQLiteParameter("@telefonoResponsable", servicioTecnico.telefonoResponsable));
            _sqlHelper.ExecuteNonQuery(query, parametros);

            // Each dispenser's link comes from its own servicioTecnico_id, not from
            // servicioTecnico.id. The dispensers only point at this order if the caller passes
            // ones that belong to it. A null list throws after the order row has been written.
            foreach (VIEW_DispensersAsociadosAServiciosTecnicos_DTO dispenser in dispensers)
            {
                CargarDispenserAsociado(dispenser);
            }
            
        }

        private void CargarDispenserAsociado(VIEW_DispensersAsociadosAServiciosTecnicos_DTO dispenser)
        {
            var query = "INSERT INTO DispensersAsociados " +
                                "(nroDispenser,dispenser_id,deCliente,OrdenDeTrabajoServer_id,mantemientoCargado) VALUES " +
                                "(@nroDispenser,@dispenser_id,@deCliente,@OrdenDeTrabajoServer_id,@mantemientoCargado)";

            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@nroDispenser", dispenser.numeroInterno));
            parametros.Add(new SQLiteParameter("@dispenser_id", dispenser.id));
            parametros.Add(new SQLiteParameter("@deCliente", dispenser.deCliente));
            parametros.Add(new SQLiteParameter("@OrdenDeTrabajoServer_id", dispenser.servicioTecnico_id));
            // mantemientoCargado starts as false for each linked dispenser.
            parametros.Add(new SQLiteParameter("@mantemientoCargado", false));

            _sqlHelper.ExecuteNonQuery(query, parametros);
        }

        /// <summary>
        /// Writes one lookup value together with the id of the lookup table it belongs to, so one
        /// table can hold several lookups.
        /// </summary>
        private void CargarValoresSatelites(ValoresTablasSateliteDTO motivo)
        {
            List<SQLiteParameter> parametros = new List<SQLiteParameter>
            {
                new SQLiteParameter("@tabla_id", motivo.tablaSatelites_id),
                new SQLiteParameter("@valor_id", motivo.valor_ids),
                new SQLiteParameter("@valor_texto", motivo.valorTexto)
            };

            _sqlHelper.ExecuteNonQuery("INSERT INTO [ValoresSatelites] (tabla_id, valor_id, valor_texto) VALUES (@tabla_id, @valor_id, @valor_texto)", parametros);
        }

        /// <summary>
        /// Writes one key and value pair into Configuraciones.
        /// </summary>
        private void CargarConfiguracion(string clave, string valor)
        {
            List<SQLiteParameter> parametros = new List<SQLiteParameter>
            {
                new SQLiteParameter("@clave", clave),
                new SQLiteParameter("@valor", valor)
            };

            _sqlHelper.ExecuteNonQuery("INSERT INTO [Configuraciones] (clave, valor) VALUES (@clave, @valor)", parametros);
        }

        /// <summary>
        /// The dispenser's cliente_id is taken from clienteLocacion_id. numeroInterno,
        /// marcaDispenser and tipoDispenser fill nroDispenser, marca and tipo.
        /// </summary>
        private void CargarDispenser(VIEW_Dispensers_DTO dispenser)
        {
            List<SQLiteParameter> parametros = new List<SQLiteParameter>
            {
                new SQLiteParameter("@id", dispenser.id),
                new SQLiteParameter("@nroDispenser", dispenser.numeroInterno),
                new SQLiteParameter("@marca", dispenser.marcaDispenser),
                new SQLiteParameter("@tipo", dispenser.tipoDispenser),
                new SQLiteParameter("@color", dispenser.color),
                new SQLiteParameter("@cliente_id", dispenser.clienteLocacion_id)
            };

            _sqlHelper.ExecuteNonQuery("INSERT INTO [Dispensers] (id, nroDispenser, marca, tipo, color, cliente_id) VALUES (@id, @nroDispenser, @marca, @tipo, @color, @cliente_id)", parametros);
        }

        private void CargarArticuloDeListaDePrecio(VIEW_ArticulosDeListaDePrecio_DTO articulo)
        {
            // Writes one article's price within one price list. The list id a client uses is
            // stored separately on the client row as listaDePrecioId.
            string query = "INSERT INTO ListasDePrecios " +
                               "(listaId,articuloId,precio) VALUES " +
                               "(@listaId,@articuloId,@precio)";

            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@listaId", articulo.listaDePrecio_id));
            parametros.Add(new SQLiteParameter("@articuloId", articulo.articulo_id));
            parametros.Add(new SQLiteParameter("@precio", articulo.precio));
            _sqlHelper.ExecuteNonQuery(query, parametros);
        }

        private void CargarPrecioEspecial(PrecioDeClienteDto articulo)
        {
            // Writes a client-specific price for one article, kept apart from the price list rows.
            string query = "INSERT INTO PreciosEspeciales " +
                               "(articuloId,clienteId,precio) VALUES " +
                               "(@articuloId,@clienteId,@precio)";

            List<SQLiteParameter> parametros = new List<SQLiteParameter>();
            parametros.Add(new SQLiteParameter("@articuloId", articulo.articulo_id));
            parametros.Add(new SQLiteParameter("@clienteId", articulo.cliente_id));
            parametros.Add(new SQLiteParameter("@precio", articulo.precio));
            _sqlHelper.ExecuteNonQuery(query, parametros);
        }
    }
}
