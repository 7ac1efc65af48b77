/*
 * Records credit notes for a client, searches them, and applies their unused balance to the
 * client's unpaid invoices, using Dapper over SQLite. Registering writes the note and a
 * consumption-account movement in one transaction. The public overload opens that transaction
 * itself, while the internal one lets a caller that already holds a connection and transaction
 * include the note in its own work. Imputing reads the unpaid invoices, then walks them against
 * the notes with balance left inside a single transaction. For each pairing it writes a note
 * update, an invoice collection and a movement on each account, and it commits only after the last
 * pairing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_NotasDeCredito : IRepository_NotasDeCredito
    {
        // A credit note's credit goes to the client's consumption account when it is registered; imputing it pays the client's
        // unpaid invoices, oldest first: a collection of each invoice (notaDeCredito_id) and its credit moves from the consumption
        // account to the billing account
        public void ImputarNotasDeCredito(int cliente_id)
        {
            // Invoices are read through their own repository before the connection below is
            // opened; the order they come back in decides which invoice is paid first.
            var facturas = new Repository_Facturas().ObtenerImpagasFacturasDelCliente(cliente_id);
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Notes are taken oldest first, with id breaking ties between notes of the same
                // date, so older credit is spent before newer credit.
                var notas = conexion.Query<VIEW_NotasDeCredito_DTO>("SELECT * FROM VIEW_NotasDeCredito WHERE cliente_id = @cliente_id AND disponible > 0 ORDER BY fechaNotaDeCredito, id",
                    new { cliente_id }, transaccion).ToList();
                // Both checks throw before anything is written, and leaving the using blocks
                // without Commit discards the transaction.
                if (notas.Count == 0)
                    throw new Exception("El cliente no tiene notas de crédito disponibles");
                if (facturas.Count == 0)
                    throw new Exception("El cliente no tiene facturas impagas");
                // One timestamp serves as the collection date, the registration date and the
                // movement date for every pairing in this run.
                var fecha = Misc.DateNow();
                foreach (var factura in facturas)
                {
                    // A null pending balance counts as zero, so the first Math.Min gives zero and
                    // the invoice is skipped.
                    var pendiente = factura.saldoPendiente ?? 0;
                    // The filter runs again for each invoice, so notes emptied by earlier invoices
                    // are skipped. Example: an invoice owing 100 against notes with 60 and 70
                    // available takes 60 and then 40, and the second note keeps 30 for the next
                    // invoice.
                    foreach (var nota in notas.Where(n => n.disponible > 0))
                    {
                        var imputado = Math.Min(pendiente, nota.disponible.Value);
                        // This is reached once the invoice is fully covered, and it ends the note
                        // loop for that invoice.
                        if (imputado <= 0)
                            break;
                        // In a SQL UPDATE every expression reads the row as it was before the
                        // update, so imputada compares the new total used with montoCredito.
                        conexion.Execute("UPDATE NotasDeCredito SET utilizado = utilizado + @imputado, imputada = (utilizado + @imputado >= montoCredito) WHERE id = @id",
                            new { imputado, nota.id }, transaccion);
                        // The collection row carries the note's id, which links the payment to the
                        // credit it came from. Its generated id ties the billing movement below to
                        // this collection.
                        var cobro_id = conexion.ExecuteScalar<long>(
                            "INSERT INTO CobrosFacturas (factura_id, fechaCobro, fechaAlta, montoCobro, notaDeCredito_id) VALUES (@factura_id, @fecha, @fecha, @imputado, @id); " +
                            "SELECT last_insert_rowid();", new { factura_id = factura.id, fecha, imputado, nota.id }, transaccion);
                        var descripcion = "Nota de crédito " + nota.id + " imputada a la factura " + factura.id;
                        // The consumption movement puts the amount in the opposite column from the
                        // one RegistrarNotaDeCredito used. The billing movement records the same
                        // amount against this invoice and collection.
                        Repository_Transacciones.RegistrarMovimientoConsumos(conexion, transaccion, cliente_id, descripcion, TiposMovimientosConsumos.AjusteDebito, fecha, imputado, 0, null, null);
                        Repository_ProcesoDeFacturacion.RegistrarMovimientoFacturacion(conexion, transaccion, cliente_id, descripcion, eTiposMovimientosFacturacion.Ajustes, fecha, 0, imputado,
                            factura.id, cobro_id);
                        // Only a pairing that covers the whole remaining balance changes the
                        // invoice's state, so an invoice the notes only partly cover keeps its
                        // state.
                        if (imputado == pendiente)
                            conexion.Execute("UPDATE Facturas SET estadoFactura_ids = 3 WHERE id = @id", factura, transaccion);
                        // Updating the in-memory balances keeps the next pairing in step with the
                        // rows just written.
                        nota.disponible -= imputado;
                        pendiente -= imputado;
                    }
                }
                transaccion.Commit();
            }
        }

        public NotaDeCredito_DTO RegistrarNotaDeCredito(string descripcion, int cliente_id, decimal monto)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                var nota = RegistrarNotaDeCredito(conexion, transaccion, descripcion, cliente_id, monto);
                transaccion.Commit();
                return nota;
            }
        }

        internal static NotaDeCredito_DTO RegistrarNotaDeCredito(IDbConnection conexion, IDbTransaction transaccion, string descripcion, int cliente_id, decimal monto)
        {
            // Zero or negative amounts are refused before any query runs.
            if (monto <= 0)
                throw new Exception("El monto de la nota de crédito debe ser mayor a cero");
            // A client flagged as eliminado counts as missing.
            if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Clientes WHERE id = @cliente_id AND eliminado = 0", new { cliente_id }, transaccion) == 0)
                throw new Exception("No existe el cliente " + cliente_id);
            var nota = new NotaDeCredito_DTO { cliente_id = cliente_id, descripcion = descripcion, montoCredito = monto, fechaNotaDeCredito = Misc.DateNow() };
            // The id comes from last_insert_rowid in the same command batch on this connection, so
            // it is the id of this insert.
            nota.id = conexion.ExecuteScalar<long>(
                "INSERT INTO NotasDeCredito (cliente_id, fechaNotaDeCredito, descripcion, montoCredito) VALUES (@cliente_id, @fechaNotaDeCredito, @descripcion, @montoCredito); " +
                "SELECT last_insert_rowid();", nota, transaccion);
            // The description is added after a colon only when one was given.
            Repository_Transacciones.RegistrarMovimientoConsumos(conexion, transaccion, cliente_id, "Nota de crédito " + nota.id + (string.IsNullOrEmpty(descripcion) ? "" : ": " + descripcion),
                TiposMovimientosConsumos.AjusteCredito, nota.fechaNotaDeCredito, 0, monto, null, null);
            return nota;
        }

        public List<VIEW_NotasDeCredito_DTO> BuscarNotasDeCredito(DateTime desde, DateTime hasta, int? cliente_id, bool soloDisponibles)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // SQLite's date() drops the time part, so a note made at any time on the hasta day
                // is included. A null, zero or negative cliente_id fails the > 0 test and leaves
                // out the client filter. soloDisponibles adds the balance filter.
                return conexion.Query<VIEW_NotasDeCredito_DTO>(
                    "SELECT * FROM VIEW_NotasDeCredito WHERE date(fechaNotaDeCredito) BETWEEN date(@desde) AND date(@hasta)" +
                    (cliente_id > 0 ? " AND cliente_id = @cliente_id" : "") + (soloDisponibles ? " AND disponible > 0" : "") + " ORDER BY fechaNotaDeCredito, id",
                    new { desde, hasta, cliente_id }).ToList();
            }
        }
    }
}
