/*
 * Reads sales and deliveries with their items, edits a sold item and records client visits. It
 * also writes delivery-note and receipt PDFs to disk through DocumentosPdf, returning maps from
 * file name to path. ModificarItemVendido keeps the item, the article's stock, the sale's amount
 * and the client's consumption account in step within one transaction. ZipDeRemitos bundles
 * several delivery notes by calling ObtenerPathDeRemitoPorVenta once for each distinct sale. Date
 * filters compare by calendar day, so hasta counts as a whole day.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dapper;
using DalveDor.Common.Utilities;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_VentasEntregas : IRepository_VentasEntregas
    {
        // Each sale comes with its articles
        public List<VIEW_VentasEntregas_DTO> BuscarVentasEntregas(DateTime desde, DateTime hasta, int? reparto_id, int? repartidor_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Optional filters are appended only when given; unused parameters stay in the
                // object and are ignored. Passing only reparto_id 4 adds ' AND reparto_id =
                // @reparto_id'.
                var ventas = conexion.Query<VIEW_VentasEntregas_DTO>(
                    "SELECT * FROM VIEW_VentasEntregas WHERE date(fechaVenta) BETWEEN date(@desde) AND date(@hasta)" +
                    (reparto_id.HasValue ? " AND reparto_id = @reparto_id" : "") + (repartidor_id.HasValue ? " AND repartidor_id = @repartidor_id" : "") +
                    " ORDER BY fechaVenta, id", new { desde, hasta, reparto_id, repartidor_id }).ToList();
                // Reads the items of every sale found in one query, then splits them by sale in
                // memory. A sale with no items gets an empty list.
                var articulos = conexion.Query<VIEW_ArticulosXVentasEntregas_DTO>("SELECT * FROM VIEW_ArticulosXVentasEntregas WHERE ventaEntrega_id IN @ids ORDER BY id",
                    new { ids = ventas.Select(v => v.id).ToList() }).ToList();
                ventas.ForEach(v => v.Articulos = articulos.Where(a => a.ventaEntrega_id == v.id).ToList());
                return ventas;
            }
        }

        public List<VIEW_VentasEntregas_DTO> BuscarVentasEntregasPorCliente(DateTime desde, DateTime hasta, int clienteId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Unlike BuscarVentasEntregas, this method attaches no items.
                return conexion.Query<VIEW_VentasEntregas_DTO>(
                    "SELECT * FROM VIEW_VentasEntregas WHERE cliente_id = @clienteId AND date(fechaVenta) BETWEEN date(@desde) AND date(@hasta) ORDER BY fechaVenta, id",
                    new { desde, hasta, clienteId }).ToList();
            }
        }

        public void ConfirmarVisita(int clienteId, long hojaDeRutaId, bool esAusente, string longitud, string latitud)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The client must be on the route sheet before anything is recorded.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM ClientesXHojasDeRuta WHERE cliente_id = @clienteId AND hojaDeRuta_id = @hojaDeRutaId",
                    new { clienteId, hojaDeRutaId }) == 0)
                    throw new Exception("El cliente no está en la hoja de ruta " + hojaDeRutaId);
                // Recording is left to Repository_Transacciones on this connection, with no
                // transaction.
                Repository_Transacciones.RegistrarVisita(conexion, null, clienteId, hojaDeRutaId, esAusente, latitud, longitud, 0);
            }
        }

        // The sale's amount and the client's account follow the new quantity and price
        public void ModificarItemVendido(int? cantidad, decimal? precioUnitario, long idItemVendido)
        {
            // A null value means keep the current one. A lifted comparison with null is false, so
            // only a negative value that is actually given is rejected.
            if (cantidad < 0 || precioUnitario < 0)
                throw new Exception("La cantidad y el precio no pueden ser negativos");
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                var item = conexion.QueryFirstOrDefault<VIEW_ArticulosXVentasEntregas_DTO>("SELECT * FROM VIEW_ArticulosXVentasEntregas WHERE id = @idItemVendido",
                    new { idItemVendido }, transaccion);
                if (item == null)
                    throw new Exception("No existe el artículo vendido " + idItemVendido);
                var nuevaCantidad = cantidad ?? item.cantidad;
                var nuevoPrecio = precioUnitario ?? item.precioUnitario;
                conexion.Execute("UPDATE ArticulosXVentasEntregas SET cantidad = @nuevaCantidad, precioUnitario = @nuevoPrecio WHERE id = @idItemVendido",
                    new { nuevaCantidad, nuevoPrecio, idItemVendido }, transaccion);
                // Stock moves by the change in quantity: going from 5 to 8 subtracts 3, and going
                // from 5 to 2 adds 3 back.
                conexion.Execute("UPDATE Articulos SET stockActual = stockActual - @diferencia WHERE id = @articulo_id",
                    new { diferencia = nuevaCantidad - item.cantidad, item.articulo_id }, transaccion);
                // Example: 5 units at 100 changed to 8 units at 90 gives 720 - 500 = 220, which is
                // added to the sale's amount.
                var diferenciaMonto = nuevaCantidad * nuevoPrecio - item.cantidad * item.precioUnitario;
                conexion.Execute("UPDATE VentasEntregas SET montoVentaEntrega = montoVentaEntrega + @diferenciaMonto WHERE id = @ventaEntrega_id",
                    new { diferenciaMonto, item.ventaEntrega_id }, transaccion);
                // A positive difference is a debit adjustment of that amount. A negative one is a
                // credit of its absolute value: -60 gives debit 0 and credit 60. No movement is
                // recorded when the amount is unchanged, even if stock moved. Commit comes last,
                // so a failure undoes the item, stock and amount together.
                if (diferenciaMonto != 0)
                    Repository_Transacciones.RegistrarMovimientoConsumos(conexion, transaccion, item.cliente_id, "Modificación de la venta/entrega " + item.ventaEntrega_id,
                        diferenciaMonto > 0 ? TiposMovimientosConsumos.AjusteDebito : TiposMovimientosConsumos.AjusteCredito, DateTime.Now,
                        Math.Max(diferenciaMonto, 0), Math.Max(-diferenciaMonto, 0), item.ventaEntrega_id, null);
                transaccion.Commit();
            }
        }

        public List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerArticulosXVentaEntrega(long ventaEntrega_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_ArticulosXVentasEntregas_DTO>("SELECT * FROM VIEW_ArticulosXVentasEntregas WHERE ventaEntrega_id = @ventaEntrega_id ORDER BY id",
                    new { ventaEntrega_id }).ToList();
            }
        }

        public List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerArticulosXVentaEntregaPorCliente(int cliente_id, DateTime desde, DateTime hasta)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_ArticulosXVentasEntregas_DTO>(
                    "SELECT * FROM VIEW_ArticulosXVentasEntregas WHERE cliente_id = @cliente_id AND date(fechaVenta) BETWEEN date(@desde) AND date(@hasta) ORDER BY fechaVenta, id",
                    new { cliente_id, desde, hasta }).ToList();
            }
        }

        public Dictionary<string, string> ObtenerPathDeReciboPorCobroConsumos(long cobroConsumo_id, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Joins the client view to get the name and address. When nroRecibo is missing,
                // the title uses the collection id.
                var cobro = conexion.QueryFirstOrDefault<ReciboDeCobro>(
                    "SELECT cc.id, cc.fechaCobro, cc.montoCobrado, cc.nroRecibo, c.nombreCliente, c.domicilioCompleto FROM CobrosConsumos cc " +
                    "JOIN VIEW_Clientes c ON c.cliente_id = cc.cliente_id WHERE cc.id = @cobroConsumo_id", new { cobroConsumo_id });
                if (cobro == null)
                    throw new Exception("No existe el cobro " + cobroConsumo_id);
                // The file name depends only on the id, so every request for the same collection
                // targets the same path.
                var nombre = "Recibo_" + cobroConsumo_id + ".pdf";
                var ruta = Path.Combine(DocumentosPdf.Carpeta("Recibos"), nombre);
                DocumentosPdf.Escribir(ruta, "Recibo " + (cobro.nroRecibo ?? cobroConsumo_id.ToString()), new string[]
                {
                    "Fecha: " + cobro.fechaCobro.ToString("dd/MM/yyyy"),
                    "Cliente: " + cobro.nombreCliente, "Domicilio: " + cobro.domicilioCompleto,
                    "Recibimos la suma de $ " + DocumentosPdf.Importe(cobro.montoCobrado) + " a cuenta de consumos."
                }, null);
                return new Dictionary<string, string> { { nombre, ruta } };
            }
        }

        public Dictionary<string, string> ObtenerPathDeReciboPorCobroFactura(long cobroFactura_id, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var cobro = conexion.QueryFirstOrDefault<VIEW_CobrosFacturas_DTO>("SELECT * FROM VIEW_CobrosFacturas WHERE id = @cobroFactura_id", new { cobroFactura_id });
                if (cobro == null)
                    throw new Exception("No existe el cobro de factura " + cobroFactura_id);
                var nombre = "Recibo_Factura_" + cobroFactura_id + ".pdf";
                var ruta = Path.Combine(DocumentosPdf.Carpeta("Recibos"), nombre);
                // The title uses recibo_id when present, otherwise the collection id. The text
                // names the invoice by number, or by factura_id when there is no number.
                DocumentosPdf.Escribir(ruta, "Recibo " + (cobro.recibo_id ?? cobroFactura_id), new string[]
                {
                    "Fecha: " + cobro.fechaCobro.ToString("dd/MM/yyyy"),
                    "Cliente: " + cobro.nombreCliente, "Domicilio: " + cobro.domicilioCompleto,
                    "Recibimos la suma de $ " + DocumentosPdf.Importe(cobro.montoCobro) + " a cuenta de la " + cobro.tipoFactura + " " + (cobro.nroFactura ?? cobro.factura_id.ToString()) + "."
                }, null);
                return new Dictionary<string, string> { { nombre, ruta } };
            }
        }

        public Dictionary<string, string> ObtenerPathDeRemitoPorVenta(long ventaEntrega_id, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var venta = conexion.QueryFirstOrDefault<VIEW_VentasEntregas_DTO>("SELECT * FROM VIEW_VentasEntregas WHERE id = @ventaEntrega_id", new { ventaEntrega_id });
                if (venta == null)
                    throw new Exception("No existe la venta " + ventaEntrega_id);
                // A header row comes first, then one row per item whose subtotal is quantity times
                // price, e.g. 3 at 150 gives 450.
                var tabla = new List<string[]> { new[] { "Código", "Artículo", "Cantidad", "Precio unitario", "Subtotal" } };
                tabla.AddRange(ObtenerArticulosXVentaEntrega(ventaEntrega_id).Select(i => new[]
                {
                    i.codigoInterno, i.nombreArticulo, i.cantidad.ToString(), DocumentosPdf.Importe(i.precioUnitario), DocumentosPdf.Importe(i.cantidad * i.precioUnitario)
                }));
                var nombre = "Remito_" + ventaEntrega_id + ".pdf";
                var ruta = Path.Combine(DocumentosPdf.Carpeta("Remitos"), nombre);
                // The title uses nroRemito when present, otherwise the sale id. A null
                // montoTotalVenta is shown as 0.
                DocumentosPdf.Escribir(ruta, "Remito " + (string.IsNullOrEmpty(venta.nroRemito) ? ventaEntrega_id.ToString() : venta.nroRemito), new[]
                {
                    "Fecha: " + venta.fechaVenta.ToString("dd/MM/yyyy"), "Cliente: " + venta.nombreCliente, "Domicilio: " + venta.domicilioCompleto,
                    "Total: $ " + DocumentosPdf.Importe(venta.montoTotalVenta ?? 0)
                }, tabla);
                return new Dictionary<string, string> { { nombre, ruta } };
            }
        }

        public Dictionary<string, string> ObtenerZipRemitosDeFactura(long factura_id, CurrentSession_DTO currentSession)
        {
            // The id list is read and its connection closed before the zip is built; each delivery
            // note then opens its own connections.
            List<long> ventas;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Deleted sales are left out, and an invoice with none left is an error.
                ventas = conexion.Query<long>("SELECT id FROM VentasEntregas WHERE factura_id = @factura_id AND eliminada = 0 ORDER BY id", new { factura_id }).ToList();
            }
            if (ventas.Count == 0)
                throw new Exception("La factura " + factura_id + " no tiene remitos");
            return ZipDeRemitos(ventas, "Remitos_Factura_" + factura_id + ".zip", currentSession);
        }

        public Dictionary<string, string> ObtenerZipRemitosPorVentas(List<long> idsVentas, CurrentSession_DTO currentSession)
        {
            if (idsVentas == null || idsVentas.Count == 0)
                throw new Exception("No ha seleccionado ninguna venta");
            // The name carries a timestamp to the second from the local clock.
            return ZipDeRemitos(idsVentas, "Remitos_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".zip", currentSession);
        }

        // The zip's name and path; the delivery notes inside keep their own names
        private Dictionary<string, string> ZipDeRemitos(List<long> idsVentas, string nombre, CurrentSession_DTO currentSession)
        {
            // Any file at that path is deleted before writing. This matters when the same invoice
            // is zipped again, because its zip name repeats.
            var ruta = Path.Combine(DocumentosPdf.Carpeta("Remitos"), nombre);
            if (File.Exists(ruta))
                File.Delete(ruta);
            // Duplicate sale ids are dropped first; a repeat would give a repeated file name, and
            // ToDictionary throws on duplicate keys. Each delivery note is written to disk before
            // zipping, and an unknown id throws, which stops the whole zip.
            FileFunctions.CreateZipFile(idsVentas.Distinct().Select(id => ObtenerPathDeRemitoPorVenta(id, currentSession).First()).ToDictionary(r => r.Key, r => r.Value), ruta);
            return new Dictionary<string, string> { { nombre, ruta } };
        }

        /// <summary>
        /// Holds only the columns the consumption receipt prints. nroRecibo is text and may be
        /// null, in which case the title uses the id.
        /// </summary>
        private class ReciboDeCobro
        {
            public DateTime fechaCobro { get; set; }
            public decimal montoCobrado { get; set; }
            public string nroRecibo { get; set; }
            public string nombreCliente { get; set; }
            public string domicilioCompleto { get; set; }
        }
    }
}
