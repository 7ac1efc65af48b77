/*
 * Manages dispensers through SQLite and Dapper: searches over VIEW_Dispensers that hide deleted
 * rows, single reads, assignment to a client, creation, editing and soft deletion. Create and
 * update both normalize the internal number through ValidarDispenser and then reject a number used
 * by another non-deleted dispenser, so the trimmed number is what gets stored and compared. Most
 * list methods reuse SELECT_VIEW or the filtered BuscarDispensers, while the single reads by id do
 * not filter out deleted rows. Assignment, update and removal report a dispenser as missing when
 * no live row matches.
 */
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
    public class Repository_Dispensers : IRepository_Dispensers
    {
        /// <summary>
        /// Every query built on this base excludes deleted dispensers.
        /// </summary>
        private const string SELECT_VIEW = "SELECT * FROM VIEW_Dispensers WHERE eliminado = 0";

        /// <summary>
        /// Shared by the INSERT, which writes these columns plus fechaUltimoCambioDeEstado and
        /// eliminado.
        /// </summary>
        private const string COLUMNAS = "numeroInterno, numeroSerie, tipoDispenser_ids, codigoCarcaDispenser_ids, marcaDispenser, tipoContratoActual_ids, " +
            "observaciones, estadoDispenserActual_ids, ubicacionActual_ids, condicionActual_ids, fechaDeNuevo, fechaDeCompra, fechaUltimaReparacion, " +
            "fechaUltimaRestauracion, fechaUltimaSanitización, mesesEntreSanitizaciones, sanitizacionPorCliente, diasEntreSanitizacionesPorCliente, " +
            "fechaProximaSanitizacion, color_ids";

        public void AsignarDispenserACliente(int clienteId, int dispenser_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The one client id fills the current, location and billing client columns. The
                // dispenser is marked as installed at the client, with the current local time.
                if (conexion.Execute(
                    "UPDATE Dispensers SET clienteActual_id = @clienteId, clienteLocacion_id = @clienteId, clienteFactura_id = @clienteId, " +
                    "fechaInstalacionCliente = @fecha, ubicacionActual_ids = @instalado WHERE id = @dispenser_id AND eliminado = 0",
                    new { clienteId, dispenser_id, fecha = DateTime.Now, instalado = (int)UbicacionesDispensers.InstaladoEnCliente }) == 0)
                    throw new Exception("No existe el dispenser " + dispenser_id);
            }
        }

        // ocultarBloqueados leaves out the dispensers that cannot be used: those in state Baja or Fuera de servicio.
        public List<VIEW_Dispensers_DTO> BuscarDispensers(int? id = null, string numeroSerie = null, string numeroInterno = null, int? tipoDispenser_ids = null, int? codigoMarca = null, int? clienteId = null, int? estadoDispenserActual_ids = null, int? tipoContrato_ids = null, int? condicionActual_ids = null, int? ubicacionActual_ids = null, bool ocultarBloqueados = false, int? color_ids = null)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Each filter is skipped when its parameter is null, and blank strings are turned
                // into null, so a call with no arguments lists every live dispenser. The serial
                // number matches as a substring, while the internal number must match exactly.
                return conexion.Query<VIEW_Dispensers_DTO>(
                    SELECT_VIEW + " AND (@id IS NULL OR id = @id) AND (@numeroSerie IS NULL OR numeroSerie LIKE '%' || @numeroSerie || '%') " +
                    "AND (@numeroInterno IS NULL OR numeroInterno = @numeroInterno) AND (@tipoDispenser_ids IS NULL OR tipoDispenser_ids = @tipoDispenser_ids) " +
                    "AND (@codigoMarca IS NULL OR codigoMarca = @codigoMarca) AND (@clienteId IS NULL OR clienteActual_id = @clienteId) " +
                    "AND (@estadoDispenserActual_ids IS NULL OR estadoDispenserActual_ids = @estadoDispenserActual_ids) " +
                    "AND (@tipoContrato_ids IS NULL OR tipoContratoActual_ids = @tipoContrato_ids) " +
                    "AND (@condicionActual_ids IS NULL OR condicionActual_ids = @condicionActual_ids) " +
                    "AND (@ubicacionActual_ids IS NULL OR ubicacionActual_ids = @ubicacionActual_ids) AND (@color_ids IS NULL OR color_ids = @color_ids) " +
                    "AND (@ocultarBloqueados = 0 OR estadoDispenserActual_ids NOT IN (@baja, @fueraDeServicio)) ORDER BY numeroInterno",
                    new
                    {
                        id,
                        numeroSerie = string.IsNullOrWhiteSpace(numeroSerie) ? null : numeroSerie.Trim(),
                        numeroInterno = string.IsNullOrWhiteSpace(numeroInterno) ? null : numeroInterno.Trim(),
                        tipoDispenser_ids,
                        codigoMarca,
                        clienteId,
                        estadoDispenserActual_ids,
                        tipoContrato_ids,
                        condicionActual_ids,
                        ubicacionActual_ids,
                        color_ids,
                        ocultarBloqueados,
                        baja = (int)EstadosDeDispensers.Baja,
                        fueraDeServicio = (int)EstadosDeDispensers.FueraDeServicio
                    }).ToList();
            }
        }

        // The quick search: internal or serial number, or the client's name.
        public List<VIEW_Dispensers_DTO> BuscarDispensers(string valorBuscado)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // An empty or null text gives LIKE '%%', which matches every row where any of the
                // three fields is non-null.
                return conexion.Query<VIEW_Dispensers_DTO>(
                    SELECT_VIEW + " AND (numeroInterno LIKE '%' || @valor || '%' OR numeroSerie LIKE '%' || @valor || '%' OR nombreCliente LIKE '%' || @valor || '%') " +
                    "ORDER BY numeroInterno", new { valor = (valorBuscado ?? "").Trim() }).ToList();
            }
        }

        public DispenserDTO Create_Dispenser(DispenserDTO dispenser)
        {
            // ValidarDispenser trims numeroInterno in place before the duplicate check and the
            // insert use it.
            ValidarDispenser(dispenser);
            // A new dispenser is in the yard unless told otherwise.
            if (dispenser.ubicacionActual_ids <= 0)
                dispenser.ubicacionActual_ids = (int)UBICACION_DISPENSERS.EN_PLAYA;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                ValidarNumeroInternoRepetido(conexion, dispenser);
                // DynamicParameters takes the DTO's properties as parameters and adds @ahora for
                // the state-change date.
                var parametros = new DynamicParameters(dispenser);
                parametros.Add("ahora", DateTime.Now);
                // Replace puts @ before every column after the first, and the literal "@" covers
                // the first, so "numeroInterno, numeroSerie" becomes "@numeroInterno,
                // @numeroSerie". The returned id is narrowed to int.
                dispenser.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Dispensers (" + COLUMNAS + ", fechaUltimoCambioDeEstado, eliminado) VALUES (@" + COLUMNAS.Replace(", ", ", @") +
                    ", @ahora, 0); SELECT last_insert_rowid();", parametros);
            }
            // Mirrors the 0 written for eliminado, so the returned DTO matches the row.
            dispenser.eliminado = false;
            return dispenser;
        }

        public DispenserDTO Get_Dispenser(int dispenser_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // There is no eliminado filter, so a deleted dispenser is still returned by its
                // id.
                var dispenser = conexion.QuerySingleOrDefault<DispenserDTO>("SELECT * FROM Dispensers WHERE id = @dispenser_id", new { dispenser_id });
                if (dispenser == null)
                    throw new Exception("No existe el dispenser " + dispenser_id);
                return dispenser;
            }
        }

        public VIEW_Dispensers_DTO Get_Dispenser_Completo(int dispenser_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // As in Get_Dispenser, deleted rows are returned here too.
                var dispenser = conexion.QuerySingleOrDefault<VIEW_Dispensers_DTO>("SELECT * FROM VIEW_Dispensers WHERE id = @dispenser_id", new { dispenser_id });
                if (dispenser == null)
                    throw new Exception("No existe el dispenser " + dispenser_id);
                return dispenser;
            }
        }

        // The maintenance history (mantenimientos) is added by the technical-service repository's tables when they exist.
        public VIEW_Dispensers_DTO ObtenerDispenserConDetalles(int dispenserId)
        {
            return Get_Dispenser_Completo(dispenserId);
        }

        public List<VIEW_Dispensers_DTO> ObtenerDispenserDeAbono(long abono_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Returns only the live dispensers tied to this abono_id, sorted by internal
                // number.
                return conexion.Query<VIEW_Dispensers_DTO>(SELECT_VIEW + " AND abono_id = @abono_id ORDER BY numeroInterno", new { abono_id }).ToList();
            }
        }

        public List<VIEW_Dispensers_DTO> ObtenerDispenserDeClientes(int cliente_id)
        {
            // Filters on clienteActual_id, the column that AsignarDispenserACliente sets.
            return BuscarDispensers(clienteId: cliente_id);
        }

        public VIEW_Dispensers_DTO ObtenerDispenserPorNumeroInterno(string numeroInterno)
        {
            var dispenser = BuscarDispensers(numeroInterno: numeroInterno ?? "").FirstOrDefault();
            if (dispenser == null)
                throw new Exception("No existe el dispenser con número interno " + numeroInterno);
            return dispenser;
        }

        // Functional, in the yard and with no client.
        public List<VIEW_Dispensers_DTO> ObtenerDispensersDisponiblesParaInstalacion()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_Dispensers_DTO>(
                    SELECT_VIEW + " AND clienteActual_id IS NULL AND estadoDispenserActual_ids = @funcional AND ubicacionActual_ids = @enPlaya ORDER BY numeroInterno",
                    new { funcional = (int)ESTADOS_DISPENSERS.FUNCIONAL, enPlaya = (int)UBICACION_DISPENSERS.EN_PLAYA }).ToList();
            }
        }

        // The next number after the highest numeric internal number (deleted dispensers keep theirs).
        public string ObtenerNumeroInternoSugerido()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // GLOB '*[^0-9]*' drops numbers containing any non-digit, and the empty string is
                // dropped separately. For example, "7", "12" and "A3" give "13", and no numeric
                // number at all gives "1".
                return (conexion.ExecuteScalar<long>(
                    "SELECT IFNULL(MAX(CAST(numeroInterno AS INTEGER)), 0) + 1 FROM Dispensers WHERE numeroInterno NOT GLOB '*[^0-9]*' AND numeroInterno <> ''")).ToString();
            }
        }

        public void Remove_Dispenser(int dispenser_id)
        {
            // Only a live row is marked, so removing an already deleted dispenser throws.
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Plans, loans and service orders keep the dispenser's id, so it is marked deleted.
                if (conexion.Execute("UPDATE Dispensers SET eliminado = 1 WHERE id = @dispenser_id AND eliminado = 0", new { dispenser_id }) == 0)
                    throw new Exception("No existe el dispenser " + dispenser_id);
            }
        }

        // The state, location, condition and service dates are changed by the technical service, and the client, plan
        // and installation date by the assignments: none of them is changed here (the edit form has none of them).
        public void Update_Dispenser(DispenserDTO dispenser)
        {
            ValidarDispenser(dispenser);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                ValidarNumeroInternoRepetido(conexion, dispenser);
                // Only the editable columns listed are written, and deleted dispensers cannot be
                // edited.
                if (conexion.Execute(
                    "UPDATE Dispensers SET numeroInterno = @numeroInterno, numeroSerie = @numeroSerie, tipoDispenser_ids = @tipoDispenser_ids, " +
                    "codigoCarcaDispenser_ids = @codigoCarcaDispenser_ids, marcaDispenser = @marcaDispenser, tipoContratoActual_ids = @tipoContratoActual_ids, " +
                    "observaciones = @observaciones, fechaDeNuevo = @fechaDeNuevo, fechaDeCompra = @fechaDeCompra, mesesEntreSanitizaciones = @mesesEntreSanitizaciones, " +
                    "sanitizacionPorCliente = @sanitizacionPorCliente, diasEntreSanitizacionesPorCliente = @diasEntreSanitizacionesPorCliente, color_ids = @color_ids " +
                    "WHERE id = @id AND eliminado = 0", dispenser) == 0)
                    throw new Exception("No existe el dispenser " + dispenser.id);
            }
        }

        private static void ValidarDispenser(DispenserDTO dispenser)
        {
            // A null DTO and a blank internal number fail with the same error.
            if (dispenser == null || string.IsNullOrWhiteSpace(dispenser.numeroInterno))
                throw new Exception("El número interno del dispenser es obligatorio");
            dispenser.numeroInterno = dispenser.numeroInterno.Trim();
        }

        private static void ValidarNumeroInternoRepetido(IDbConnection conexion, DispenserDTO dispenser)
        {
            // The row's own id is excluded, so an update that keeps its number passes. Numbers of
            // deleted dispensers may be reused.
            if (conexion.ExecuteScalar<long>(
                "SELECT COUNT(*) FROM Dispensers WHERE numeroInterno = @numeroInterno AND eliminado = 0 AND id <> @id", dispenser) > 0)
                throw new Exception("Ya existe un dispenser con el número interno " + dispenser.numeroInterno);
        }
    }
}
