using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_NotasDeCredito : IRepository_NotasDeCredito
    {
        // A credit note's credit goes to the client's account when it is registered; imputing it marks it used against the
        // client's unpaid invoices, which the billing issue makes: until then there are none and the notes stay available
        public void ImputarNotasDeCredito(int cliente_id)
        {
            var facturas = new Repository_Facturas().ObtenerImpagasFacturasDelCliente(cliente_id);
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                var notas = conexion.Query<NotaDeCredito_DTO>("SELECT * FROM NotasDeCredito WHERE cliente_id = @cliente_id AND imputada = 0 ORDER BY fechaNotaDeCredito, id",
                    new { cliente_id }, transaccion).ToList();
                var adeudado = facturas.Sum(f => f.saldoPendiente ?? 0);
                foreach (var nota in notas)
                {
                    var utilizado = conexion.ExecuteScalar<decimal>("SELECT utilizado FROM NotasDeCredito WHERE id = @id", new { nota.id }, transaccion);
                    var imputado = Math.Min(adeudado, nota.montoCredito - utilizado);
                    if (imputado <= 0)
                        break;
                    conexion.Execute("UPDATE NotasDeCredito SET utilizado = utilizado + @imputado, imputada = (utilizado + @imputado >= montoCredito) WHERE id = @id",
                        new { imputado, nota.id }, transaccion);
                    adeudado -= imputado;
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
            if (monto <= 0)
                throw new Exception("El monto de la nota de crédito debe ser mayor a cero");
            if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Clientes WHERE id = @cliente_id AND eliminado = 0", new { cliente_id }, transaccion) == 0)
                throw new Exception("No existe el cliente " + cliente_id);
            var nota = new NotaDeCredito_DTO { cliente_id = cliente_id, descripcion = descripcion, montoCredito = monto, fechaNotaDeCredito = DateTime.Now };
            nota.id = conexion.ExecuteScalar<long>(
                "INSERT INTO NotasDeCredito (cliente_id, fechaNotaDeCredito, descripcion, montoCredito) VALUES (@cliente_id, @fechaNotaDeCredito, @descripcion, @montoCredito); " +
                "SELECT last_insert_rowid();", nota, transaccion);
            Repository_Transacciones.RegistrarMovimientoConsumos(conexion, transaccion, cliente_id, "Nota de crédito " + nota.id + (string.IsNullOrEmpty(descripcion) ? "" : ": " + descripcion),
                TiposMovimientosConsumos.AjusteCredito, nota.fechaNotaDeCredito, 0, monto, null, null);
            return nota;
        }

        public List<VIEW_NotasDeCredito_DTO> BuscarNotasDeCredito(DateTime desde, DateTime hasta, int? cliente_id, bool soloDisponibles)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_NotasDeCredito_DTO>(
                    "SELECT * FROM VIEW_NotasDeCredito WHERE date(fechaNotaDeCredito) BETWEEN date(@desde) AND date(@hasta)" +
                    (cliente_id > 0 ? " AND cliente_id = @cliente_id" : "") + (soloDisponibles ? " AND disponible > 0" : "") + " ORDER BY fechaNotaDeCredito, id",
                    new { desde, hasta, cliente_id }).ToList();
            }
        }
    }
}
