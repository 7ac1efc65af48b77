/*
 * Stores cheques and bank deposits with Dapper, one connection per call, and gives each the same
 * set of operations: create, update, delete, get by id and list by range. A create returns the
 * same DTO with the generated id, and an update or delete throws when no row matches. A delete is
 * refused while any CobrosConsumos row still points at the cheque or deposit, so collections never
 * refer to a removed item. Listings read the VIEW_Cheques and VIEW_Depositos views, filtered by an
 * optional client and an inclusive range of whole days.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    /// <summary>
    /// The cheques and deposits received from clients (the unload of a route sheet registers those of the handheld).
    /// </summary>
    public class Repository_ChequesDepositos : IRepository_ChequesDepositos
    {
        public Cheque_DTO Create_Cheque(Cheque_DTO cheque)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The INSERT and SELECT last_insert_rowid() run in one command on the same
                // connection, so the id returned is the new row's id; it is stored on the DTO that
                // was passed in.
                cheque.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO Cheques (librador, nroCheque, banco_ids, importe, fechaVencimiento, clienteEntrega_id, cobrado, nroSucursalBanco, chequeMobile_id, " +
                    "hojaDeRuta_id, fechaRecibido) VALUES (@librador, @nroCheque, @banco_ids, @importe, @fechaVencimiento, @clienteEntrega_id, @cobrado, " +
                    "@nroSucursalBanco, @chequeMobile_id, @hojaDeRuta_id, @fechaRecibido); SELECT last_insert_rowid();", cheque);
            }
            return cheque;
        }

        public void Update_Cheque(Cheque_DTO cheque)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // chequeMobile_id and hojaDeRuta_id are not in the SET list, so an edit keeps the
                // handheld reference and the route sheet the cheque was created with;
                // fechaRecibido, however, can be changed.
                if (conexion.Execute(
                    "UPDATE Cheques SET librador = @librador, nroCheque = @nroCheque, banco_ids = @banco_ids, importe = @importe, fechaVencimiento = @fechaVencimiento, " +
                    "clienteEntrega_id = @clienteEntrega_id, cobrado = @cobrado, nroSucursalBanco = @nroSucursalBanco, fechaRecibido = @fechaRecibido WHERE id = @id", cheque) == 0)
                    throw new Exception("No existe el cheque " + cheque.id);
            }
        }

        public void Delete_Cheque(int itemId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The usage check runs before the DELETE, so a cheque tied to a collection is left
                // in place and gets its own message instead of "does not exist".
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM CobrosConsumos WHERE cheque_id = @itemId", new { itemId }) > 0)
                    throw new Exception("El cheque está utilizado en cobros");
                if (conexion.Execute("DELETE FROM Cheques WHERE id = @itemId", new { itemId }) == 0)
                    throw new Exception("No existe el cheque " + itemId);
            }
        }

        public Cheque_DTO GetChequeById(int itemId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.QueryFirstOrDefault<Cheque_DTO>("SELECT * FROM Cheques WHERE id = @itemId", new { itemId });
            }
        }

        /// <summary>
        /// A null clienteId makes the first test true, which selects every client. A cheque with no
        /// fechaRecibido is placed by its fechaVencimiento instead. SQLite's date() drops the time
        /// of day, so both ends of the range count as whole days, and a cheque received late on the
        /// last day is still included.
        /// </summary>
        public List<VIEW_Cheques_DTO> GetAllCheques(int? clienteId, DateTime fechaDesde, DateTime fechaHasta)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_Cheques_DTO>(
                    "SELECT * FROM VIEW_Cheques WHERE (@clienteId IS NULL OR clienteEntrega_id = @clienteId) AND date(IFNULL(fechaRecibido, fechaVencimiento)) " +
                    "BETWEEN date(@fechaDesde) AND date(@fechaHasta) ORDER BY fechaRecibido, id", new { clienteId, fechaDesde, fechaHasta }).ToList();
            }
        }

        public Deposito_DTO Create_Deposito(Deposito_DTO deposito)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // depositoMobile_id, hojaDeRuta_id and fechaRegistro are written only here, since
                // Update_Deposito does not set them, so they keep their creation values.
                deposito.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO Depositos (nroDeComprobante, banco_ids, importe, fechaDeDeposito, clienteEntrega_id, verificado, depositoMobile_id, hojaDeRuta_id, " +
                    "fechaRegistro) VALUES (@nroDeComprobante, @banco_ids, @importe, @fechaDeDeposito, @clienteEntrega_id, @verificado, @depositoMobile_id, " +
                    "@hojaDeRuta_id, @fechaRegistro); SELECT last_insert_rowid();", deposito);
            }
            return deposito;
        }

        public void Update_Deposito(Deposito_DTO deposito)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Only the receipt number, bank, amount, date, client and verified flag can be
                // edited; a deposit stays tied to the route sheet it came from.
                if (conexion.Execute(
                    "UPDATE Depositos SET nroDeComprobante = @nroDeComprobante, banco_ids = @banco_ids, importe = @importe, fechaDeDeposito = @fechaDeDeposito, " +
                    "clienteEntrega_id = @clienteEntrega_id, verificado = @verificado WHERE id = @id", deposito) == 0)
                    throw new Exception("No existe el depósito " + deposito.id);
            }
        }

        public void Delete_Deposito(int itemId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // As with cheques, a deposit used by any collection cannot be deleted, and the
                // check runs before the DELETE.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM CobrosConsumos WHERE deposito_id = @itemId", new { itemId }) > 0)
                    throw new Exception("El depósito está utilizado en cobros");
                if (conexion.Execute("DELETE FROM Depositos WHERE id = @itemId", new { itemId }) == 0)
                    throw new Exception("No existe el depósito " + itemId);
            }
        }

        public Deposito_DTO GetDepositoById(int itemId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.QueryFirstOrDefault<Deposito_DTO>("SELECT * FROM Depositos WHERE id = @itemId", new { itemId });
            }
        }

        /// <summary>
        /// Deposits are filtered only by fechaDeDeposito, compared as whole days through date(). A
        /// null clienteId selects deposits of every client.
        /// </summary>
        public List<VIEW_Depositos_DTO> GetAllDepositos(int? clienteId, DateTime fechaDesde, DateTime fechaHasta)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_Depositos_DTO>(
                    "SELECT * FROM VIEW_Depositos WHERE (@clienteId IS NULL OR clienteEntrega_id = @clienteId) AND date(fechaDeDeposito) " +
                    "BETWEEN date(@fechaDesde) AND date(@fechaHasta) ORDER BY fechaDeDeposito, id", new { clienteId, fechaDesde, fechaHasta }).ToList();
            }
        }
    }
}
