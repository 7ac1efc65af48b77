/*
 * Keeps the visits and sales captured on route sheets in TEMP tables, one record per client and
 * sheet, each with its delivered articles. Saves, absences, not-managed marks and Excel imports
 * all go through Guardar, which deletes the client's previous capture on that sheet and inserts
 * the new one within the caller's transaction. Reads rebuild a record together with its articles,
 * and deletes remove the articles before their visits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Utilities.Providers;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_TransaccionesTemporales : IRepository_TransaccionesTemporales
    {
        /// <summary>
        /// Most parameters are filled from the DTO's properties by name; esNoGestion and origen are
        /// added by Guardar. Absences and not-managed marks put the latitude into altitud.
        /// </summary>
        private const string INSERTAR_VISITA =
            "INSERT INTO TEMP_VisitasVentasEntregas (cliente_id, hojaDeRuta_id, montoCobroConsumos, nroReciboCobroConsumos, fechaHora, altitud, longitud, esVisitado, " +
            "esVentaEntrega, esCobroConsumos, esCobroFacturas, esEnvases, esDevoluciones, esAusente, esNoGestion, clienteXHojaDeRuta_id, esVentaExtra, montoCobroACuenta, " +
            "formaDePago_ids, esVentaMovil, facturarVenta, origenDeTransaccion) VALUES (@cliente_id, @hojaDeRuta_id, @montoCobroConsumos, @nroReciboCobroConsumos, @fechaHora, " +
            "@altitud, @longitud, @esVisitado, @esVentaEntrega, @esCobroConsumos, @esCobroFacturas, @esEnvases, @esDevoluciones, @esAusente, @esNoGestion, " +
            "@clienteXHojaDeRuta_id, @esVentaExtra, @montoCobroACuenta, @formaDePago_ids, @esVentaMovil, @facturarVenta, @origen); SELECT last_insert_rowid();";

        public void EliminarVentaVisita(long ventaVisita_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Both deletes run as one batch without a transaction. The articles go first,
                // keyed by the visit id.
                conexion.Execute("DELETE FROM TEMP_ArticulosXVentasEntregas WHERE venta_id = @ventaVisita_id; DELETE FROM TEMP_VisitasVentasEntregas WHERE id = @ventaVisita_id",
                    new { ventaVisita_id });
            }
        }

        public void EliminarVentasVisitasDeHojaDeRuta(long hojaDeRuta_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Articles are found through their visits on the sheet, so they have to be deleted
                // before the visits.
                conexion.Execute("DELETE FROM TEMP_ArticulosXVentasEntregas WHERE venta_id IN (SELECT id FROM TEMP_VisitasVentasEntregas WHERE hojaDeRuta_id = @hojaDeRuta_id); " +
                    "DELETE FROM TEMP_VisitasVentasEntregas WHERE hojaDeRuta_id = @hojaDeRuta_id", new { hojaDeRuta_id });
            }
        }

        // A client has one capture per sheet: saving again replaces it with its articles
        public TEMP_VisitasVentasEntregas_DTO GuardarVentaVisita(TEMP_VisitasVentasEntregas_DTO ventaVisita, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Saving from here never marks the visit as not managed.
                var id = Guardar(conexion, transaccion, ventaVisita, false);
                transaccion.Commit();
                // The record is read again on a new connection after the commit, so the caller
                // receives the stored articles with their ids.
                return ObtenerVentaVisita(id);
            }
        }

        private static long Guardar(IDbConnection conexion, IDbTransaction transaccion, TEMP_VisitasVentasEntregas_DTO v, bool esNoGestion)
        {
            // The client must be on the sheet. The link id found is written into the caller's DTO.
            v.clienteXHojaDeRuta_id = conexion.ExecuteScalar<long?>("SELECT id FROM ClientesXHojasDeRuta WHERE cliente_id = @cliente_id AND hojaDeRuta_id = @hojaDeRuta_id",
                v, transaccion);
            if (v.clienteXHojaDeRuta_id == null)
                throw new Exception("El cliente " + v.cliente_id + " no está en la hoja de ruta " + v.hojaDeRuta_id);
            // A null article list counts as empty. A quantity of 0 or less rejects the save before
            // anything is deleted.
            if ((v.ArticulosEntregados ?? new List<TEMP_ArticulosXVentasEntregas_DTO>()).Any(a => a.cantidad <= 0))
                throw new Exception("La cantidad vendida debe ser mayor a cero");
            // Deleting the client's previous capture on this sheet, articles first, is what keeps
            // one capture per client and sheet.
            conexion.Execute("DELETE FROM TEMP_ArticulosXVentasEntregas WHERE venta_id IN (SELECT id FROM TEMP_VisitasVentasEntregas WHERE cliente_id = @cliente_id " +
                "AND hojaDeRuta_id = @hojaDeRuta_id); DELETE FROM TEMP_VisitasVentasEntregas WHERE cliente_id = @cliente_id AND hojaDeRuta_id = @hojaDeRuta_id", v, transaccion);
            // DynamicParameters takes the DTO's properties, and the two extra values are those the
            // insert needs that the DTO does not map directly.
            var p = new DynamicParameters(v);
            p.Add("esNoGestion", esNoGestion);
            p.Add("origen", (int)v.origenDeTransaccion);
            var id = conexion.ExecuteScalar<long>(INSERTAR_VISITA, p, transaccion);
            foreach (var articulo in v.ArticulosEntregados ?? new List<TEMP_ArticulosXVentasEntregas_DTO>())
                conexion.Execute("INSERT INTO TEMP_ArticulosXVentasEntregas (venta_id, articulo_id, cantidad, precio, abono_id) VALUES (@id, @articulo_id, @cantidad, @precio, @abono_id)",
                    new { id, articulo.articulo_id, articulo.cantidad, articulo.precio, articulo.abono_id }, transaccion);
            // The id is the new visit record's own, since any earlier capture was deleted above.
            return id;
        }

        // Rows of each sheet of each file: fecha, reparto_id, cliente_id, articulo_id, cantidad, precio (empty: the client's price), cobrado.
        // The rows of one client on one date and route become that client's captured sale on the route's sheet of the date.
        public string ImportarVentasDesdeExcel(List<string> fileNames, IRepository_HojasDeRuta repHojaDeRuta)
        {
            // Rows from every table of every file are pooled, so one client's rows for a date and
            // route are merged even across files.
            var filas = new List<DataRow>();
            foreach (var archivo in fileNames)
                foreach (DataTable tabla in new ExcelProvider(archivo).ReadExcelFile(archivo).Tables)
                    filas.AddRange(tabla.Rows.Cast<DataRow>());
            if (filas.Count == 0)
                throw new Exception("Los archivos no tienen ventas para importar");
            // Any cell that does not convert throws here, before the transaction opens, and
            // nothing is saved.
            var ventas = filas.GroupBy(f => new { fecha = Convert.ToDateTime(f["fecha"]).Date, reparto_id = Convert.ToInt32(f["reparto_id"]), cliente_id = Convert.ToInt32(f["cliente_id"]) }).ToList();
            var listaDePrecios = new Repository_ListaDePrecios();
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                foreach (var venta in ventas)
                {
                    // A missing route sheet throws, and the whole import rolls back.
                    var hoja = repHojaDeRuta.ObtenerHojaDeRuta(venta.Key.fecha, venta.Key.reparto_id);
                    if (hoja == null)
                        throw new Exception("No existe la hoja de ruta del reparto " + venta.Key.reparto_id + " del " + venta.Key.fecha.ToString("dd/MM/yyyy"));
                    // An empty price cell takes the client's price, and an article with no price
                    // gets 0.
                    var precios = listaDePrecios.ObtenerPreciosParaArticulosPorCliente(venta.Key.cliente_id, venta.Select(f => Convert.ToInt32(f["articulo_id"])).ToList());
                    var articulos = venta.Select(f => new TEMP_ArticulosXVentasEntregas_DTO
                    {
                        articulo_id = Convert.ToInt32(f["articulo_id"]),
                        cantidad = Convert.ToInt32(f["cantidad"]),
                        precio = f["precio"] != DBNull.Value ? Convert.ToDecimal(f["precio"])
                            : precios.Where(p => p.articulo_id == Convert.ToInt32(f["articulo_id"])).Select(p => p.precio).FirstOrDefault()
                    }).ToList();
                    // Empty cobrado cells count as 0. Only a positive total marks the capture as a
                    // collection.
                    var cobrado = venta.Sum(f => f["cobrado"] == DBNull.Value ? 0 : Convert.ToDecimal(f["cobrado"]));
                    // The visit time is the date at midnight. Each group replaces any earlier
                    // capture of that client on that sheet.
                    Guardar(conexion, transaccion, new TEMP_VisitasVentasEntregas_DTO
                    {
                        cliente_id = venta.Key.cliente_id, hojaDeRuta_id = hoja.id, fechaHora = venta.Key.fecha, esVisitado = true, esVentaEntrega = articulos.Count > 0,
                        esCobroConsumos = cobrado > 0, montoCobroConsumos = cobrado, ArticulosEntregados = articulos
                    }, false);
                }
                transaccion.Commit();
            }
            // The message reports the number of client groups saved and the number of rows read.
            return "Se importaron " + ventas.Count + " ventas de " + filas.Count + " filas";
        }

        public OperacionesHojaDeRuta ObtenerOpercionesEnHojaDeRuta(int? repartoId, DateTime fecha)
        {
            // A null route id matches every route of the date.
            const string filtro = " WHERE date(fechaRuta) = date(@fecha) AND (@repartoId IS NULL OR reparto_id = @repartoId) ORDER BY nombreReparto, nombreCliente, id";
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return new OperacionesHojaDeRuta
                {
                    Articulos = conexion.Query<VIEW_TEMP_ArticulosXVentasEntregas_DTO>("SELECT * FROM VIEW_TEMP_ArticulosXVentasEntregas" + filtro, new { fecha, repartoId }).ToList(),
                    CobrosConsumosACuenta = conexion.Query<VIEW_TEMP_CobrosConsumosACuenta_DTO>("SELECT * FROM VIEW_TEMP_CobrosConsumosACuenta" + filtro, new { fecha, repartoId }).ToList()
                };
            }
        }

        public TEMP_VisitasVentasEntregas_DTO ObtenerVentaVisita(long ventaVisita_id)
        {
            return Obtener("id = @ventaVisita_id", new { ventaVisita_id });
        }

        public TEMP_VisitasVentasEntregas_DTO ObtenerVentaVisita(int cliente_id, long hojaDeRutaId)
        {
            return Obtener("cliente_id = @cliente_id AND hojaDeRuta_id = @hojaDeRutaId", new { cliente_id, hojaDeRutaId });
        }

        private static TEMP_VisitasVentasEntregas_DTO Obtener(string filtro, object parametros)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Only the first match is returned, and null when there is none. Articles are
                // loaded only when a record was found.
                var venta = conexion.QueryFirstOrDefault<TEMP_VisitasVentasEntregas_DTO>("SELECT * FROM TEMP_VisitasVentasEntregas WHERE " + filtro, parametros);
                if (venta != null)
                    venta.ArticulosEntregados = conexion.Query<TEMP_ArticulosXVentasEntregas_DTO>("SELECT * FROM TEMP_ArticulosXVentasEntregas WHERE venta_id = @id ORDER BY id",
                        new { venta.id }).ToList();
                return venta;
            }
        }

        public void RegistrarAusente(int cliente_id, long hojaDeRutaId, string latitud, string longitud)
        {
            // An absence is stored as a visit that happened with the client absent.
            Registrar(new TEMP_VisitasVentasEntregas_DTO { cliente_id = cliente_id, hojaDeRuta_id = hojaDeRutaId, esVisitado = true, esAusente = true, altitud = latitud, longitud = longitud }, false);
        }

        // Not managed: the driver did not get to the client
        public void RegistrarNoGestion(int cliente_id, long hojaDeRutaId, string latitud, string longitud)
        {
            // Neither visited nor absent is set here, and esNoGestion is passed as true.
            Registrar(new TEMP_VisitasVentasEntregas_DTO { cliente_id = cliente_id, hojaDeRuta_id = hojaDeRutaId, altitud = latitud, longitud = longitud }, true);
        }

        private static void Registrar(TEMP_VisitasVentasEntregas_DTO visita, bool esNoGestion)
        {
            // The time is now. Going through Guardar, a mark replaces any earlier capture of the
            // client on the sheet, including its articles.
            visita.fechaHora = DateTime.Now;
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                Guardar(conexion, transaccion, visita, esNoGestion);
                transaccion.Commit();
            }
        }
    }
}
