/*
 * Saves and lists adjustments to a client's consumption account. BuscarAjustes reads
 * VIEW_AjustesCuenta by date range. GuardarAjuste validates the adjustment first. Then, in one
 * transaction, it inserts the AjustesCuenta row, an optional sale with its items, and the
 * consumption movement via Repository_Transacciones.RegistrarMovimientoConsumos, and finally links
 * that movement to the adjustment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_AjustesCuenta : IRepository_AjustesCuenta
    {
        /// <summary>
        /// date() drops the time, so both bounds are whole inclusive days; a clienteId of 0 or less
        /// returns every client.
        /// </summary>
        public List<VIEW_AjustesCuenta_DTO> BuscarAjustes(DateTime fechaDesde, DateTime fechaHasta, int clienteId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_AjustesCuenta_DTO>("SELECT * FROM VIEW_AjustesCuenta WHERE date(fechaAjuste) BETWEEN date(@fechaDesde) AND date(@fechaHasta)" +
                    (clienteId > 0 ? " AND cliente_id = @clienteId" : "") + " ORDER BY fechaAjuste, id", new { fechaDesde, fechaHasta, clienteId }).ToList();
            }
        }

        /// <summary>
        /// A credit (tipoAjuste_ids 1) or debit (2) on the client's consumption account. A debit to be billed (facturar) of
        /// articles is recorded as a sale of adjusted articles, so the next invoice bills it.
        /// </summary>
        public AjustesCuenta_DTO GuardarAjuste(AjustesCuenta_DTO ajuste, CurrentSession_DTO currentSession)
        {
            // A null list counts as empty and zero-quantity lines are dropped; any lines left
            // replace montoAjuste with the sum of each line rounded to two decimals, e.g. 2 x
            // 10.50 plus 1 x 4.25 gives 25.25.
            var articulos = (ajuste.Articulos ?? new List<ArticuloAjusteCuenta_DTO>()).Where(a => a.cantidad != 0).ToList();
            if (articulos.Count > 0)
                ajuste.montoAjuste = articulos.Sum(a => Math.Round(a.precioUnitario * a.cantidad, 2));
            // Checked after that sum, so lines totalling zero or less are rejected too.
            if (ajuste.montoAjuste <= 0)
                throw new Exception("El monto del ajuste debe ser mayor a cero");
            if (ajuste.tipoAjuste_ids != 1 && ajuste.tipoAjuste_ids != 2)
                throw new Exception("El tipo de ajuste es obligatorio");
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Clientes WHERE id = @cliente_id AND eliminado = 0", ajuste, transaccion) == 0)
                    throw new Exception("No existe el cliente " + ajuste.cliente_id);
                ajuste.fechaCreacion = DateTime.Now;
                ajuste.creadoPor = currentSession?.User?.usuario_id ?? 0;
                // An unset date becomes today without time, while fechaCreacion keeps the full
                // current time.
                if (ajuste.fechaAjuste == DateTime.MinValue)
                    ajuste.fechaAjuste = Misc.DateNow().Date;
                ajuste.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO AjustesCuenta (textoEnMovimiento, cliente_id, montoAjuste, tipoAjuste_ids, facturar, creadoPor, fechaCreacion, motivoAjuste_ids, comentarios, fechaAjuste) " +
                    "VALUES (@textoEnMovimiento, @cliente_id, @montoAjuste, @tipoAjuste_ids, @facturar, @creadoPor, @fechaCreacion, @motivoAjuste_ids, @comentarios, @fechaAjuste); " +
                    "SELECT last_insert_rowid();", ajuste, transaccion);
                long? venta_id = null;
                // Only a billed debit with items makes a sale, whose total is montoAjuste, here
                // the item sum; otherwise venta_id stays null in the movement.
                if (ajuste.facturar && ajuste.tipoAjuste_ids == 2 && articulos.Count > 0)
                {
                    venta_id = conexion.ExecuteScalar<long>("INSERT INTO VentasEntregas (cliente_id, fechaVenta, fechaAlta, montoVentaEntrega) VALUES (@cliente_id, @fechaAjuste, " +
                        "@fechaCreacion, @montoAjuste); SELECT last_insert_rowid();", ajuste, transaccion);
                    foreach (var articulo in articulos)
                        conexion.Execute("INSERT INTO ArticulosXVentasEntregas (ventaEntrega_id, tipoItem_id, articulo_id, precioUnitario, cantidad, factorIVA) VALUES (@venta_id, @tipo, " +
                            "@articulo_id, @precioUnitario, @cantidad, @factorIva)", new { venta_id, tipo = (int)TiposDeArticuloVendido.ArticuloAjustado, articulo.articulo_id,
                            articulo.precioUnitario, articulo.cantidad, articulo.factorIva }, transaccion);
                }
                // Debit and credit go in separate amount arguments, the unused one 0; the default
                // text uses the adjustment id, so the adjustment insert must come first.
                Repository_Transacciones.RegistrarMovimientoConsumos(conexion, transaccion, ajuste.cliente_id, string.IsNullOrEmpty(ajuste.textoEnMovimiento) ? "Ajuste de cuenta " + ajuste.id
                    : ajuste.textoEnMovimiento, ajuste.tipoAjuste_ids == 1 ? TiposMovimientosConsumos.AjusteCredito : TiposMovimientosConsumos.AjusteDebito, ajuste.fechaAjuste,
                    ajuste.tipoAjuste_ids == 2 ? ajuste.montoAjuste : 0, ajuste.tipoAjuste_ids == 1 ? ajuste.montoAjuste : 0, venta_id, null);
                // The movement is found via last_insert_rowid(), so no other insert may run on
                // this connection between the call above and this update.
                conexion.Execute("UPDATE MovimientosCuentasConsumos SET ajustesCuenta_id = @id WHERE id = last_insert_rowid()", ajuste, transaccion);
                // An exception before here leaves the transaction uncommitted, and disposing it
                // rolls back the adjustment, the sale and the movement together.
                transaccion.Commit();
            }
            return ajuste;
        }
    }
}
