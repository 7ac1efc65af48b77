/*
 * Takes a daily snapshot of the balance of each client not marked eliminado into
 * SaldoCapturadoDeCliente. All balances are read first, with one Repository_Clientes call per
 * client. Then one transaction deletes the rows carrying today's numeric date key and inserts one
 * row per client, so the delete and the inserts commit or fail together.
 */
using System;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Implementations;

namespace DalveDor.BackEnd.DataRepository.Jobs
{
    public static class SaldosDeClientesStaticJob
    {
        /// <summary>
        /// Keeps today's balance (consumption plus billing account) of every client in SaldoCapturadoDeCliente; a
        /// second run on the same day replaces that day's snapshot.
        /// </summary>
        public static void CapturarSaldosActuales()
        {
            var repClientes = new Repository_Clientes();
            var ahora = Misc.DateNow();
            // The date's year, month and day digits run together as one int. This key is what lets
            // a rerun on the same day find and replace the earlier rows.
            var fechaNumerica = Convert.ToInt32(ahora.ToString("yyyyMMdd"));
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var clientes = conexion.Query<int>("SELECT id FROM Clientes WHERE eliminado = 0 ORDER BY id").ToList();
                // Balances are gathered before the transaction opens, so an exception in any
                // client's read stops the job before the delete and leaves the old snapshot as it
                // was.
                var saldos = clientes.Select(id => repClientes.ObtenerSaldosDeCliente(id)).ToList();
                using (var transaccion = conexion.BeginTransaction())
                {
                    conexion.Execute("DELETE FROM SaldoCapturadoDeCliente WHERE fechaNumericaDeSaldo = @fechaNumerica", new { fechaNumerica }, transaccion);
                    // The stored saldoActual is saldoCuentaConsumo plus saldoCuentaFacturacion.
                    // Each row gets a fresh GUID in 32-hex-digit form as _id.
                    foreach (var saldo in saldos)
                        conexion.Execute(
                            "INSERT INTO SaldoCapturadoDeCliente (_id, clienteId, saldoActual, fechaDeSaldo, fechaCaptura, fechaNumericaDeSaldo) " +
                            "VALUES (@_id, @clienteId, @saldoActual, @fechaDeSaldo, @fechaCaptura, @fechaNumerica)",
                            new { _id = Guid.NewGuid().ToString("N"), clienteId = saldo.cliente_id, saldoActual = saldo.saldoCuentaConsumo + saldo.saldoCuentaFacturacion,
                                  fechaDeSaldo = ahora.Date, fechaCaptura = ahora, fechaNumerica }, transaccion);
                    transaccion.Commit();
                }
            }
        }
    }
}
