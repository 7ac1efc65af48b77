/*
 * Keeps the items lent to each client (comodatos) as rows of ComodatosXCliente: listing, reading,
 * creating, editing and deactivating them, each call on its own connection. Creating and editing
 * both pass ValidarComodato first, and ProcesarFixComodatos chooses between them by id, so one
 * batch can mix new and existing loans. Deleting only clears the activo flag, and editing only
 * touches active rows, so a deactivated loan can no longer be edited or deactivated again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Comodatos : IRepository_Comodatos
    {
        /// <summary>
        /// Reads the view, not the table, so active and inactive loans come back together in id
        /// order; a client with no loans gives an empty list.
        /// </summary>
        public List<VIEW_ComodatosXCliente_DTO> ObtenerComodatosDeCliente(int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_ComodatosXCliente_DTO>("SELECT * FROM VIEW_ComodatosXCliente WHERE cliente_id = @cliente_id ORDER BY id",
                    new { cliente_id }).ToList();
            }
        }

        public ComodatosXCliente_DTO ObtenerComodato(long comodato_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Unlike the list, a missing id throws here instead of returning null, so callers
                // can use the result directly.
                var comodato = conexion.QueryFirstOrDefault<ComodatosXCliente_DTO>("SELECT * FROM ComodatosXCliente WHERE id = @comodato_id", new { comodato_id });
                if (comodato == null)
                    throw new Exception("No existe el comodato " + comodato_id);
                return comodato;
            }
        }

        public ComodatosXCliente_DTO GuardarComodato(ComodatosXCliente_DTO comodato)
        {
            ValidarComodato(comodato);
            // Checked after ValidarComodato, so a null loan has already failed with the quantity
            // message before this line reads it.
            if (comodato.articulo_id == 0)
                throw new Exception("Debe seleccionar un artículo");
            // These are set on the object so the returned loan matches the stored row;
            // fechaInactivo is not in the INSERT and is only cleared on the object.
            comodato.fechaAlta = DateTime.Now;
            comodato.activo = true;
            comodato.fechaInactivo = null;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // last_insert_rowid() runs in the same command and connection, so it gives the id
                // of this insert, which is written back into the DTO returned to the caller.
                comodato.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO ComodatosXCliente (articulo_id, cantidad, cliente_id, fechaAlta, activo, precio, observaciones) " +
                    "VALUES (@articulo_id, @cantidad, @cliente_id, @fechaAlta, 1, @precio, @observaciones); SELECT last_insert_rowid();", comodato);
            }
            return comodato;
        }

        public void ModificarComodato(ComodatosXCliente_DTO comodato)
        {
            ValidarComodato(comodato);
            // A zero count covers both an unknown id and an inactive loan, which is why the
            // message names only active loans.
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The article stays as it was: the edit form shows it but does not post it
                if (conexion.Execute("UPDATE ComodatosXCliente SET cantidad = @cantidad, precio = @precio, observaciones = @observaciones WHERE id = @id AND activo = 1",
                    comodato) == 0)
                    throw new Exception("No existe el comodato activo " + comodato.id);
            }
        }

        public void EliminarComodato(long comodato_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Deactivated, not deleted: the client's inactive loans stay listed
                if (conexion.Execute("UPDATE ComodatosXCliente SET activo = 0, fechaInactivo = @fecha WHERE id = @comodato_id AND activo = 1",
                    new { comodato_id, fecha = DateTime.Now }) == 0)
                    throw new Exception("No existe el comodato activo " + comodato_id);
            }
        }

        /// <summary>
        /// Saves the loans of a survey: each one is modified when it has an id, created otherwise.
        /// </summary>
        public void ProcesarFixComodatos(List<ComodatosXCliente_DTO> comodatos)
        {
            foreach (var comodato in comodatos)
            {
                // An id of 0 or below means a new loan. A positive id of an unknown or inactive
                // loan makes ModificarComodato throw, and the loans handled before it stay saved,
                // since no transaction wraps the loop.
                if (comodato.id > 0)
                    ModificarComodato(comodato);
                else
                    GuardarComodato(comodato);
            }
        }

        private static void ValidarComodato(ComodatosXCliente_DTO comodato)
        {
            // Zero or negative quantities are rejected, and a null loan gets the same message.
            if (comodato == null || comodato.cantidad <= 0)
                throw new Exception("La cantidad debe ser mayor a cero");
        }
    }
}
