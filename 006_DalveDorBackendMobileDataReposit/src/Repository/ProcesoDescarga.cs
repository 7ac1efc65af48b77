/*
 * Reads the SQLite file downloaded from a mobile device for one route date and route code, and
 * turns its tables into DTOs. The constructor finds the file from the date and code and opens it
 * through SQLiteHelper. Each Obtener method either runs a SELECT on that file or, once a
 * BaseDeDatosMobile snapshot sits in baseDeDatos, filters that snapshot in memory by cliente_id.
 * ObtenerBaseDeDatosMobile builds the snapshot by calling each list reader with a null client,
 * which always goes to SQL and so loads every row. ConfirmarClienteDescargado is the only write,
 * and CerrarBaseDeDatos closes the connection at the end.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.Backend.MobileDataRepository.Repository
{
    /// <summary>
    /// Holds one downloaded route file open through _sqlHelper and can keep all of its rows in
    /// baseDeDatos. Per-client readers use the SQL path until that cache is loaded, and the
    /// in-memory path after.
    /// </summary>
    public class ProcesoDescarga
    {
        /// <summary>
        /// Starts as a String.Format template with year, month, day and route code slots; the
        /// constructor overwrites it with the final file name, so it is only a template before
        /// construction.
        /// </summary>
        string _archivoBase = @"db_dalvedor.sqlite_{0}-{1}-{2}_{3}";
        /// <summary>
        /// Full path of the route file under the application base directory; the existence check
        /// and SQLiteHelper both use it.
        /// </summary>
        string _pathDescarga;

        DateTime fechaReparto;
        string codigoReparto;

        SQLiteHelper _sqlHelper;

        /// <summary>
        /// Snapshot of every table, or null. While null, every reader queries the file; once set,
        /// calls that pass a cliente_id filter this snapshot instead.
        /// </summary>
        BaseDeDatosMobile baseDeDatos;

        /// <summary>
        /// Builds the file name and path, fails early if the file is absent, then opens the helper.
        /// With cargarBaseDeDatos true it also loads the full snapshot at once, so any read error
        /// in that load surfaces here as a constructor exception.
        /// </summary>
        public ProcesoDescarga(DateTime _fecha, string _codigoReparto, bool cargarBaseDeDatos)
        {
            this.fechaReparto = _fecha;
            this.codigoReparto = _codigoReparto;
            // The date parts are zero-padded by their formats, so route code R7 gives
            // "db_dalvedor.sqlite_yyyy-MM-dd_R7" with the four-digit year and two-digit month and
            // day filled in.
            this._archivoBase = String.Format(this._archivoBase, fechaReparto.ToString("yyyy"),fechaReparto.ToString("MM"),fechaReparto.ToString("dd"),this.codigoReparto);
            this._pathDescarga = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,@"Archivos", @"BasesDeDatos",@"HojasDeRutas", @"Descargas", this._archivoBase);

            // Checked before SQLiteHelper is created, so no helper exists for a missing file and
            // the caller only gets this exception.
            if (!File.Exists(_pathDescarga))
            {
                throw new Exception("La base de datos aún no ha sido descargada desde el móvil.");
            }

            _sqlHelper = new SQLiteHelper(this._pathDescarga);

            // baseDeDatos is still null during this call, so every reader in
            // ObtenerBaseDeDatosMobile takes its SQL path.
            if (cargarBaseDeDatos)
            {
                this.baseDeDatos = this.ObtenerBaseDeDatosMobile();
            }
        }

        /// <summary>
        /// Builds the route closing from three tables: the header amounts from HojasDeRuta, then
        /// cash declarations, then route expenses. Both lists are created first, so they are empty
        /// rather than null when their tables have no rows.
        /// </summary>
        public CierreHojaDeRutaMobile_DTO ObtenerCierreDeHojaDeRuta()
        {
            CierreHojaDeRutaMobile_DTO retCierreHojadeRuta = new CierreHojaDeRutaMobile_DTO();
            retCierreHojadeRuta.declaracionEfectivo = new List<DeclaracionEfectivoMobile>();
            retCierreHojadeRuta.gastosReparto = new List<GastoRepartoMobile>();

            string sql = "SELECT * FROM HojasDeRuta";
            SQLiteDataReader datareader = _sqlHelper.GetReaderFromQuery(sql, null);
            // Only the first row of HojasDeRuta is read; the file is treated as holding one route
            // header.
            datareader.Read();
            retCierreHojadeRuta.montoDeclarado = Convert.ToDecimal(datareader["montoDeclarado"]);
            retCierreHojadeRuta.hojaDeRuta_id = Convert.ToInt64(datareader["id"]);
            retCierreHojadeRuta.usuarioRepartidor_id = Convert.ToInt32(datareader["usuarioRepartidor_id"]);

            sql = "SELECT * FROM [DeclaracionesEfectivo]";
            datareader = _sqlHelper.GetReaderFromQuery(sql, null);

            while (datareader.Read())
            {
                if (datareader.HasRows)
                {
                    // A row whose id is DBNull counts as 0, and so does a row whose cantidad is 0
                    // or negative; both are skipped. For example, id 4 with cantidad 2 is added,
                    // and id 3 with cantidad 0 is not.
                    if ((datareader["id"] is DBNull ? 0 : Convert.ToInt32(datareader["cantidad"])) > 0)
                    {
                        retCierreHojadeRuta.declaracionEfectivo.Add(new DeclaracionEfectivoMobile { id = Convert.ToInt32(datareader["id"]), cantidad = Convert.ToInt32(datareader["cantidad"]) });
                    }

                }
            }

            // Unlike the cash declarations, every expense row is added with no filter on amount.
            sql = "SELECT * FROM [GastosDeReparto]";
            datareader = _sqlHelper.GetReaderFromQuery(sql, null);
            while (datareader.Read())
            {
                if (datareader.HasRows)
                {
                    retCierreHojadeRuta.gastosReparto.Add(
                        new GastoRepartoMobile
                        {
                            tipoGasto_id = Convert.ToInt32(datareader["tipoGasto_id"]),
                            montoGasto = Convert.ToDecimal(datareader["montoGasto"]),
                            descripcion = Convert.ToString(datareader["descripcion"])
                        }
                     );

                }
            }



            return retCierreHojadeRuta;
        }

        /// <summary>
        /// Returns only clients marked Visitado=1, each with its visit flags, coordinates and
        /// descargado state. The operations lists stay empty until
        /// ObtenerOperacionesDeClienteVisitado fills them.
        /// </summary>
        public List<ClienteVisitadoMobile_DTO> ObtenerClientesVisitados()
        {
            List<ClienteVisitadoMobile_DTO> retClientes = new List<ClienteVisitadoMobile_DTO>();

            string sql = "SELECT * FROM Clientes WHERE Visitado=1 ";

            SQLiteDataReader datareader = _sqlHelper.GetReaderFromQuery(sql, null);
            while (datareader.Read())
            {
                if (datareader.HasRows)
                {
                    ClienteVisitadoMobile_DTO clientevisitado = new ClienteVisitadoMobile_DTO();
                    clientevisitado.cliente_id = Convert.ToInt32(datareader["cliente_id"]);
                    clientevisitado.visitado = Convert.ToBoolean(datareader["visitado"]);
                    clientevisitado.ausente = Convert.ToBoolean(datareader["ausente"]);
                    clientevisitado.cobroConsumo = Convert.ToBoolean(datareader["cobroConsumo"]);
                    clientevisitado.cobroFactura = Convert.ToBoolean(datareader["cobroFactura"]);
                    clientevisitado.devolucionArticulo = Convert.ToBoolean(datareader["devolucionArticulo"]);
                    clientevisitado.devolucionEnvases = Convert.ToBoolean(datareader["devolucionEnvases"]);
                    clientevisitado.prestamoEnvases = Convert.ToBoolean(datareader["prestamoEnvases"]);
                    clientevisitado.ventaEntrega = Convert.ToBoolean(datareader["ventaEntrega"]);
                    clientevisitado.visita_altitud = Convert.ToString(datareader["visita_altitud"]);
                    clientevisitado.visita_longitud = Convert.ToString(datareader["visita_longitud"]);
                    // latitud is filled from the altitud column, and the visit coordinates come
                    // from visita_altitud and visita_longitud.
                    clientevisitado.latitud = Convert.ToString(datareader["altitud"]);
                    clientevisitado.longitud = Convert.ToString(datareader["longitud"]);
                    clientevisitado.descargado = Convert.ToBoolean(datareader["descargado"]);
                    // An empty or null visita_fechaHora gives null. Any exception while reading or
                    // parsing through Misc.ConverToDateTime is swallowed, so the field keeps its
                    // default and the client is still added.
                    try
                    {
                        clientevisitado.visita_fechaHora = string.IsNullOrEmpty(Convert.ToString(datareader["visita_fechaHora"])) ? (DateTime?)null : Misc.ConverToDateTime(Convert.ToString(datareader["visita_fechaHora"]));
                    }
                    catch (Exception ex) { }

                    // Reading a column name the reader lacks throws, so files without these survey
                    // columns leave both properties at their defaults instead of failing the whole
                    // list.
                    try
                    {
                        clientevisitado.relevamientoCoordenadas_latitud = Convert.ToString(datareader["relevamientoCoordenadas_latitud"]);
                        clientevisitado.relevamientoCoordenadas_longitud = Convert.ToString(datareader["relevamientoCoordenadas_longitud"]);
                    }
                    catch (Exception ex) { }
                    retClientes.Add(clientevisitado);
                }
            }

            return retClientes;
        }
        /// <summary>
        /// Fills the given DTO in place and returns the same instance. Each list comes from the
        /// snapshot when baseDeDatos is loaded; if not, it comes from one SQL query per table
        /// filtered by this client's id.
        /// </summary>
        public ClienteVisitadoMobile_DTO ObtenerOperacionesDeClienteVisitado(ClienteVisitadoMobile_DTO cliente)
        {
            cliente.ArticulosVendidos = this.ObtenerArticulosVendidos(cliente.cliente_id);
            cliente.CobrosConsumos = this.ObtenerCobrosConsumos(cliente.cliente_id);
            cliente.CobrosFactura = this.ObtenerCobrosFactura(cliente.cliente_id);
            cliente.Envases = this.ObtenerEnvases(cliente.cliente_id);
            cliente.DevolucionesArticulos = this.ObtenerDevolucionesArticulos(cliente.cliente_id);
            cliente.FirmasRemito = this.ObtenerFirmasRemito(cliente.cliente_id);
            cliente.Cheques = this.ObtenerCheques(cliente.cliente_id);
            cliente.Depositos = this.ObtenerDepositos(cliente.cliente_id);
            cliente.ComprobantesEntregados = this.ObtenerComprobantesEntregados(cliente.cliente_id);
            cliente.ComprobantesFisicosUtilizados = this.ObtenerComprobantesFisicosUtilizados(cliente.cliente_id);
            return cliente;
        }

        /// <summary>
        /// When both a client id and the snapshot exist, this filters the snapshot in memory.
        /// Otherwise it queries CobrosConsumos, filtered only when an id is given, so a null id
        /// always reads the whole table even when the snapshot is loaded.
        /// </summary>
        public List<CobroConsumosMobile_DTO> ObtenerCobrosConsumos(int? cliente_id)
        {
            if (cliente_id != null && this.baseDeDatos != null)
            {
                return this.baseDeDatos.CobrosConsumos.Where(x => x.cliente_id == cliente_id.Value).ToList();
            }
            else
            {
                List<CobroConsumosMobile_DTO> retCobrosConsumos = new List<CobroConsumosMobile_DTO>();

                // With cliente_id 42 the text becomes "SELECT * FROM CobrosConsumos  WHERE
                // cliente_id=42"; with null there is no WHERE.
                string sql = "SELECT * FROM CobrosConsumos " + (cliente_id.HasValue ? " WHERE cliente_id=" + cliente_id.Value : "");

                SQLiteDataReader datareader = _sqlHelper.GetReaderFromQuery(sql, null);
                while (datareader.Read())
                {
                    if (datareader.HasRows)
                    {
                        CobroConsumosMobile_DTO cobroConsumo = new CobroConsumosMobile_DTO()
                        {
                            cliente_id = Convert.ToInt32(datareader["cliente_id"]),
                            montoCobrado = Convert.ToDecimal(datareader["montoCobrado"]),
                            formaPago = (FormasDePago)Convert.ToInt32(datareader["formaDePago_id"])
                        };
                        // formaDePago_id decides which link column is read. Cheque rows get
                        // cheque_id and Deposito rows get deposito_id, which ObtenerCheque and
                        // ObtenerDeposito can look up. Efectivo rows and any other value leave
                        // both ids at their defaults.
                        switch (cobroConsumo.formaPago)
                        {
                            case FormasDePago.Cheque:
                                cobroConsumo.cheque_id = Convert.ToInt32(datareader["cheque_id"]);
                                break;
                            case FormasDePago.Deposito:
                                cobroConsumo.deposito_id = Convert.ToInt32(datareader["deposito_id"]);
                                break;
                            case FormasDePago.Efectivo:
                                break;
                            default:
                                break;
                        }

                        retCobrosConsumos.Add(cobroConsumo);
                    }
                }

                return retCobrosConsumos;
            }
        }

        /// <summary>
        /// Follows the same snapshot-or-SQL rule as ObtenerCobrosConsumos, but reads the
        /// CobrosFacturas table and also carries factura_id and the six retention amounts per
        /// payment.
        /// </summary>
        public List<CobroFacturaMobile_DTO> ObtenerCobrosFactura(int? cliente_id)
        {
            if (cliente_id != null && this.baseDeDatos != null)
            {
                return this.baseDeDatos.CobrosFactura.Where(x => x.cliente_id == cliente_id.Value).ToList();
            }
            else
            {
                List<CobroFacturaMobile_DTO> retCobrosFactura = new List<CobroFacturaMobile_DTO>();

                string sql = "SELECT * FROM CobrosFacturas " + (cliente_id.HasValue ? " WHERE cliente_id=" + cliente_id.Value : "");

                SQLiteDataReader datareader = _sqlHelper.GetReaderFromQuery(sql, null);
                while (datareader.Read())
                {
                    if (datareader.HasRows)
                    {
                        CobroFacturaMobile_DTO cobroFactura = new CobroFacturaMobile_DTO()
                        {
                            cliente_id = Convert.ToInt32(datareader["cliente_id"]),
                            montoCobrado = Convert.ToDecimal(datareader["montoCobrado"]),
                            factura_id = Convert.ToInt32(datareader["factura_id"]),
                            formaPago = (FormasDePago)Convert.ToInt32(datareader["formaDePago_id"]),
                            retencionIVA = Convert.ToDecimal(datareader["retencionIVA"]),
                            retencionIngresosBrutos = Convert.ToDecimal(datareader["retencionIngresosBrutos"]),
                            retencionSUSS = Convert.ToDecimal(datareader["retencionSUSS"]),
                            retencionGanancias = Convert.ToDecimal(datareader["retencionGanancias"]),
                            retencionComIndu = Convert.ToDecimal(datareader["retencionComIndu"]),
                            retencionOtras = Convert.ToDecimal(datareader["retencionOtras"])
                        };
                        // Same branch as for consumption payments: only the id column matching the
                        // payment form is read, and the other columns in the row are not read.
                        switch (cobroFactura.formaPago)
                        {
                            case FormasDePago.Cheque:
                                cobroFactura.cheque_id = Convert.ToInt32(datareader["cheque_id"]);
                                break;
                            case FormasDePago.Deposito:
                                cobroFactura.deposito_id = Convert.ToInt32(datareader["deposito_id"]);
                                break;
                            case FormasDePago.Efectivo:
                                break;
                            default:
                                break;
                        }

                        retCobrosFactura.Add(cobroFactura);
                    }

                }

                return retCobrosFactura;
            }
        }
        /// <summary>
        /// Looks up one cheque by id, ignoring client. With the snapshot loaded it returns the
        /// first match or null. Without it, it returns the first SQL row or null when none match.
        /// </summary>
        public ChequeMobile_DTO ObtenerCheque(int cheque_id)
        {

            if (this.baseDeDatos != null)
            {
                return this.baseDeDatos.Cheques.FirstOrDefault(x => x.cheque_id == cheque_id);
            }
            else
            {
                string sql = "SELECT * FROM Cheques WHERE cheque_id=" + cheque_id;

                SQLiteDataReader datareader = _sqlHelper.GetReaderFromQuery(sql, null);
                while (datareader.Read())
                {
                    if (datareader.HasRows)
                    {
                        ChequeMobile_DTO retCheque = new ChequeMobile_DTO()
                        {
                            cheque_id = Convert.ToInt32(datareader["cheque_id"]),
                            fechaVencimiento = Convert.ToDateTime(datareader["fechaVencimiento"]),
                            librador = Convert.ToString(datareader["librador"]),
                            nroCheque = Convert.ToString(datareader["nroCheque"]),
                            nroSucursal = Convert.ToString(datareader["nroSucursalBanco"]),
                            banco_id = Convert.ToInt32(datareader["banco_id"]),
                            importe = Convert.ToDecimal(datareader["importe"])
                        };

                        return retCheque;
                    }
                }
                return null;
            }


        }
        /// <summary>
        /// Looks up one deposit by id, ignoring client, with the same rule as ObtenerCheque: first
        /// match from the snapshot, or first SQL row, or null.
        /// </summary>
        public DepositoMobile_DTO ObtenerDeposito(int deposito_id)
        {
            if (baseDeDatos != null)
            {
                return this.baseDeDatos.Depositos.FirstOrDefault(x => x.deposito_id == deposito_id);
            }
            else
            {

                string sql = "SELECT * FROM Depositos WHERE deposito_id=" + deposito_id;

                SQLiteDataReader datareader = _sqlHelper.GetReaderFromQuery(sql, null);
                while (datareader.Read())
                {
                    if (datareader.HasRows)
                    {
                        DepositoMobile_DTO retDeposito = new DepositoMobile_DTO()
                        {
                            deposito_id = Convert.ToInt32(datareader["deposito_id"]),
                            fechaDeDeposito = Convert.ToDateTime(datareader["fechaDeDeposito"]),
                            banco_id = Convert.ToInt32(datareader["banco_id"]),
                            importe = Convert.ToDecimal(datareader["importe"]),
                            nroDeComprobante = Convert.ToString(datareader["nroDeComprobante"])
                        };

                        return retDeposito;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Reads cheques for one client, or for all clients when cliente_id is null. The SQL rows
        /// here carry cliente_id, and the snapshot's per-client filter depends on that.
        /// </summary>
        public List<ChequeMobile_DTO> ObtenerCheques(int? cliente_id)
        {
            if (cliente_id != null && this.baseDeDatos != null)
            {
                return this.baseDeDatos.Cheques.Where(x => x.cliente_id == cliente_id.Value).ToList();
            }
            else
            {
                string sql = "SELECT * FROM Cheques " + (cliente_id.HasValue ? " WHERE cliente_id=" + cliente_id.Value : "");

                SQLiteDataReader datareader = _sqlHelper.GetReaderFromQuery(sql, null);
                List<ChequeMobile_DTO> retCheques = new List<ChequeMobile_DTO>();
                while (datareader.Read())
                {
                    if (datareader.HasRows)
                    {
                        retCheques.Add(
                            new ChequeMobile_DTO()
                            {
                                cheque_id = Convert.ToInt32(datareader["cheque_id"]),

                                fechaVencimiento = Convert.ToDateTime(datareader["fechaVencimiento"]),
                                librador = Convert.ToString(datareader["librador"]),
                                nroCheque = Convert.ToString(datareader["nroCheque"]),
                                nroSucursal = Convert.ToString(datareader["nroSucursalBanco"]),
                                banco_id = Convert.ToInt32(datareader["banco_id"]),
                                importe = Convert.ToDecimal(datareader["importe"]),
                                cliente_id = Convert.ToInt32(datareader["cliente_id"]),
                            }
                            );
                    }

                }
                return retCheques;
            }


        }

        /// <summary>
        /// Reads deposits for one client, or all when cliente_id is null, using the same
        /// snapshot-or-SQL rule. Each row keeps its cliente_id so the snapshot can later be
        /// filtered by client.
        /// </summary>
        public List<DepositoMobile_DTO> ObtenerDepositos(int? cliente_id)
        {
            if (cliente_id != null && this.baseDeDatos != null)
            {
                return this.baseDeDatos.Depositos.Where(x => x.cliente_id == cliente_id.Value).ToList();
            }
            else
            {
                string sql = "SELECT * FROM Depositos " + (cliente_id.HasValue ? " WHERE cliente_id=" + cliente_id.Value : "");

                SQLiteDataReader datareader = _sqlHelper.GetReaderFromQuery(sql, null);
                List<DepositoMobile_DTO> retDepositos = new List<DepositoMobile_DTO>();
                while (datareader.Read())
                {
                    if (datareader.HasRows)
                    {
                        retDepositos.Add(
                          new DepositoMobile_DTO()
                          {
                              deposito_id = Convert.ToInt32(datareader["deposito_id"]),
                              fechaDeDeposito = Convert.ToDateTime(datareader["fechaDeDeposito"]),
                              banco_id = Convert.ToInt32(datareader["banco_id"]),
                              importe = Convert.ToDecimal(datareader["importe"]),
                              nroDeComprobante = Convert.ToString(datareader["nroDeComprobante"]),
                              cliente_id = Convert.ToInt32(datareader["cliente_id"]),
                          }
                         );
                    }
                }
                return retDepositos;
            }
        }

        /// <summary>
        /// Reads sold or delivered articles from the VentasEntregas table, for one client or, with
        /// a null id, for all.
        /// </summary>
        public List<ArticuloVendidoMobile_DTO> ObtenerArticulosVendidos(int? cliente_id)
        {
            if (cliente_id != null && this.baseDeDatos != null)
            {
                return this.baseDeDatos.ArticulosVendidos.Where(x => x.cliente_id == cliente_id.Value).ToList();
            }
            else
            {
                List<ArticuloVendidoMobile_DTO> retArticulosVendidos = new List<ArticuloVendidoMobile_DTO>();

                string sql = "SELECT * FROM VentasEntregas " + (cliente_id.HasValue ? " WHERE cliente_id=" + cliente_id.Value : "");

                SQLiteDataReader datareader = _sqlHelper.GetReaderFromQuery(sql, null);
                while (datareader.Read())
                {
                    if (datareader.HasRows)
                    {
                        retArticulosVendidos.Add(
                                new ArticuloVendidoMobile_DTO()
                                {
                                    cliente_id = Convert.ToInt32(datareader["cliente_id"]),
                                    precioUnitario = datareader["precioUnitario"] == DBNull.Value ? 0 : Convert.ToDecimal(datareader["precioUnitario"]),
                                    articulo_id = Convert.ToInt32(datareader["articulo_id"]),
                                    cantidad = Convert.ToInt32(datareader["cantidad"])
                                }
                            );
                    }
                }

                return retArticulosVendidos;
            }
        }

        /// <summary>
        /// Reads article returns for one client or all. The motivoDolucion_ids property is filled
        /// from the motivoDevolucion_ids column.
        /// </summary>
        public List<DevolucionArticuloMobile_DTO> ObtenerDevolucionesArticulos(int? cliente_id)
        {
            if (cliente_id != null && this.baseDeDatos != null)
            {
                return this.baseDeDatos.DevolucionesArticulos.Where(x => x.cliente_id == cliente_id.Value).ToList();
            }
            else
            {
                List<DevolucionArticuloMobile_DTO> retDevolucionesArticulos = new List<DevolucionArticuloMobile_DTO>();

                string sql = "SELECT * FROM DevolucionesArticulos " + (cliente_id.HasValue ? " WHERE cliente_id=" + cliente_id.Value : "");

                SQLiteDataReader datareader = _sqlHelper.GetReaderFromQuery(sql, null);
                while (datareader.Read())
                {
                    if (datareader.HasRows)
                    {
                        retDevolucionesArticulos.Add(
                                new DevolucionArticuloMobile_DTO()
                                {
                                    cliente_id = Convert.ToInt32(datareader["cliente_id"]),
                                    articulo_id = Convert.ToInt32(datareader["articulo_id"]),
                                    cantidad = Convert.ToInt32(datareader["cantidad"]),
                                    esCambioDirecto = Convert.ToBoolean(datareader["esCambioDirecto"]),
                                    esReutilizable = Convert.ToBoolean(datareader["esReutilizable"]),
                                    motivoDolucion_ids = Convert.ToInt32(datareader["motivoDevolucion_ids"])
                                }
                            );
                    }

                }

                return retDevolucionesArticulos;
            }
        }

        /// <summary>
        /// Reads remittance signatures, excluding rows with esServicioTecnico other than 0. Because
        /// the snapshot is built with the same query, the in-memory path also holds only
        /// non-technical-service signatures.
        /// </summary>
        public List<FirmaRemitoMobile_DTO> ObtenerFirmasRemito(int? cliente_id)
        {
            if (cliente_id != null && this.baseDeDatos != null)
            {
                return this.baseDeDatos.FirmasRemito.Where(x => x.cliente_id == cliente_id.Value).ToList();
            }
            else
            {
                List<FirmaRemitoMobile_DTO> retFirmasRemito = new List<FirmaRemitoMobile_DTO>();

                // The client filter is joined with AND because the service filter already opens
                // the WHERE clause.
                string sql = "SELECT * FROM FirmasRemitos WHERE esServicioTecnico = 0 " + (cliente_id.HasValue ? " AND cliente_id=" + cliente_id.Value : "");

                SQLiteDataReader datareader = _sqlHelper.GetReaderFromQuery(sql, null);
                while (datareader.Read())
                {
                    if (datareader.HasRows)
                    {
                        FirmaRemitoMobile_DTO firmaRemito = new FirmaRemitoMobile_DTO()
                        {
                            cliente_id = Convert.ToInt32(datareader["cliente_id"]),
                            firmante = Convert.ToString(datareader["firmante"]),
                            firmaRemito = (Byte[])datareader["firmaRemito"]
                        };

                        retFirmasRemito.Add(firmaRemito);
                    }
                }
                return retFirmasRemito;
            }
        }

        /// <summary>
        /// Reads container operations, covering both returns and loans, for one client or all.
        /// tipoOperacion_id becomes evento.
        /// </summary>
        public List<DevolucionPrestamoEnvaseMobile_DTO> ObtenerEnvases(int? cliente_id)
        {
            if (cliente_id != null && this.baseDeDatos != null)
            {
                return this.baseDeDatos.Envases.Where(x => x.cliente_id == cliente_id.Value).ToList();
            }
            else
            {
                List<DevolucionPrestamoEnvaseMobile_DTO> retEnvasesDevueltos = new List<DevolucionPrestamoEnvaseMobile_DTO>();

                string sql = "SELECT * FROM OperacionesDeEnvases " + (cliente_id.HasValue ? " WHERE cliente_id=" + cliente_id.Value : "");

                SQLiteDataReader datareader = _sqlHelper.GetReaderFromQuery(sql, null);
                while (datareader.Read())
                {
                    if (datareader.HasRows)
                    {
                        DevolucionPrestamoEnvaseMobile_DTO envaseDevuelto = new DevolucionPrestamoEnvaseMobile_DTO()
                        {
                            cliente_id = Convert.ToInt32(datareader["cliente_id"]),
                            articulo_id = Convert.ToInt32(datareader["articulo_id"]),
                            cantidad = Convert.ToInt32(datareader["cantidad"]),
                            evento = Convert.ToInt32(datareader["tipoOperacion_id"])
                        };
                        try
                        {
                            // DBNull is not null, so a NULL motive reaches Convert.ToInt32, which
                            // throws InvalidCastException. The catch then leaves
                            // motivoSolicitudDeStock_id at its default, and so does a missing
                            // column.
                            var objMotivo = datareader["motivoSolicitudDeStock_id"];
                            if (objMotivo != null)
                                envaseDevuelto.motivoSolicitudDeStock_id = Convert.ToInt32(objMotivo);
                        }
                        catch (Exception ex) { }


                        retEnvasesDevueltos.Add(envaseDevuelto);
                    }

                }

                return retEnvasesDevueltos;
            }
        }
        
        /// <summary>
        /// Follows the same snapshot-or-SQL rule, but any exception, on either path, gives an empty
        /// list. A file without this table still loads into the snapshot instead of failing
        /// ObtenerBaseDeDatosMobile.
        /// </summary>
        public List<ComprobanteEntregado_DTO> ObtenerComprobantesEntregados(int? cliente_id)
        {
            try
            {
                if (cliente_id != null && this.baseDeDatos != null)
                {
                    return this.baseDeDatos.ComprobantesEntregados.Where(x => x.cliente_id == cliente_id.Value).ToList();
                }
                else
                {
                    List<ComprobanteEntregado_DTO> retComprobantesEntregados = new List<ComprobanteEntregado_DTO>();

                    string sql = "SELECT * FROM ComprobantesEntregados " + (cliente_id.HasValue ? " WHERE cliente_id=" + cliente_id.Value : "");

                    SQLiteDataReader datareader = _sqlHelper.GetReaderFromQuery(sql, null);

                    while (datareader.Read())
                    {
                        if (datareader.HasRows)
                        {
                            ComprobanteEntregado_DTO comprobante = new ComprobanteEntregado_DTO()
                            {

                                id=Convert.ToInt32(datareader["id"]),
                                cliente_id=Convert.ToInt32(datareader["cliente_id"]),
                                tipoComprobanteInterno_id=Convert.ToInt32(datareader["tipoComprobanteInterno_id"]),
                                idEntidad=Convert.ToInt64(datareader["idEntidad"])

                            };
                            retComprobantesEntregados.Add(comprobante);
                        }

                    }

                    return retComprobantesEntregados;
                }
            }
            catch (Exception ex)
            {
                return new List<ComprobanteEntregado_DTO>();
            }
        }
        
        /// <summary>
        /// Same pattern as ObtenerComprobantesEntregados: physical voucher prefix and number per
        /// client, with any exception turned into an empty list rather than a failure.
        /// </summary>
        public List<ComprobanteFisicoUtilizadoMobile_DTO> ObtenerComprobantesFisicosUtilizados(int? cliente_id)
        {
            try
            {
                if (cliente_id != null && this.baseDeDatos != null)
                {
                    return this.baseDeDatos.ComprobantesFisicosUtilizados.Where(x => x.cliente_id == cliente_id.Value).ToList();
                }
                else
                {
                    List<ComprobanteFisicoUtilizadoMobile_DTO> retComprobantesFisicosEntregados = new List<ComprobanteFisicoUtilizadoMobile_DTO>();

                    string sql = "SELECT * FROM ComprobantesFisicosUtilizados " + (cliente_id.HasValue ? " WHERE cliente_id=" + cliente_id.Value : "");

                    SQLiteDataReader datareader = _sqlHelper.GetReaderFromQuery(sql, null);

                    while (datareader.Read())
                    {
                        if (datareader.HasRows)
                        {
                            ComprobanteFisicoUtilizadoMobile_DTO comprobanteFisico = new ComprobanteFisicoUtilizadoMobile_DTO()
                            {
                                id = Convert.ToInt32(datareader["id"]),
                                cliente_id = Convert.ToInt32(datareader["cliente_id"]),
                                tipoDeComprobanteFisico_ids = Convert.ToInt32(datareader["tipoDeComprobanteFisico_ids"]),
                                nroPrefijo = Convert.ToInt64(datareader["nroPrefijo"]),
                                nroComprobante = Convert.ToInt64(datareader["nroComprobante"])
                            };
                            retComprobantesFisicosEntregados.Add(comprobanteFisico);
                        }

                    }

                    return retComprobantesFisicosEntregados;
                }
            }
            catch (Exception ex)
            {
                return new List<ComprobanteFisicoUtilizadoMobile_DTO>();
            }
        }

        /// <summary>
        /// The only write: it marks the client as downloaded in the SQLite file itself. A snapshot
        /// already in baseDeDatos keeps the descargado value it was loaded with.
        /// </summary>
        public void ConfirmarClienteDescargado(int cliente_id)
        {
            string sql = String.Format("UPDATE Clientes  SET descargado=1 WHERE cliente_id={0}", cliente_id);
            this._sqlHelper.ExecuteNonQuery(sql, null);
        }

        /// <summary>
        /// Runs each reader with a null client, in the order listed. A null id always takes the SQL
        /// path, so each list holds the whole table no matter whether a snapshot already exists. An
        /// exception from any reader except the two voucher readers stops the build, and no
        /// snapshot is returned.
        /// </summary>
        public BaseDeDatosMobile ObtenerBaseDeDatosMobile()
        {
            return new BaseDeDatosMobile()
            {
                CierreDeHojaDeRuta = this.ObtenerCierreDeHojaDeRuta(),
                ClientesVisitados = this.ObtenerClientesVisitados(),
                ArticulosVendidos = this.ObtenerArticulosVendidos(null),
                Cheques = this.ObtenerCheques(null),
                CobrosConsumos = this.ObtenerCobrosConsumos( null),
                CobrosFactura = this.ObtenerCobrosFactura(null),
                Depositos = this.ObtenerDepositos(null),
                DevolucionesArticulos = this.ObtenerDevolucionesArticulos(null),
                Envases = this.ObtenerEnvases(null),
                FirmasRemito = this.ObtenerFirmasRemito(null),
                ComprobantesEntregados=this.ObtenerComprobantesEntregados(null),
                ComprobantesFisicosUtilizados=this.ObtenerComprobantesFisicosUtilizados(null)
            };
        }

        /// <summary>
        /// Loads the snapshot on first read and reuses it after that. Setting it replaces the
        /// cache, and setting null sends later per-client calls back to SQL until the getter
        /// reloads it.
        /// </summary>
        public BaseDeDatosMobile BaseDeDatos
        {
            get
            {
                if (this.baseDeDatos == null)
                {
                    this.baseDeDatos = ObtenerBaseDeDatosMobile();
                }
                return this.baseDeDatos;
            }
            set
            {
                this.baseDeDatos = value;
            }
        }
        /// <summary>
        /// Closes the helper's connection. Later SQL paths go through the same helper, while a
        /// snapshot already loaded stays in memory and can still be filtered.
        /// </summary>
        public void CerrarBaseDeDatos()
        {
            if (this._sqlHelper != null)
            {
                this._sqlHelper.CloseConnection();
            }
        }
    }
}
