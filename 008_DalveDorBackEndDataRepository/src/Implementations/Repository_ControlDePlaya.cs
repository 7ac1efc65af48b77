/*
 * Reads and writes yard checks (ControlesDePlaya), together with their counted articles and
 * dispensers, in SQLite through Dapper. Searches go through Buscar, which builds the WHERE clause
 * from a date condition and optional route and event filters, and can load each check's articles
 * afterwards. Registering and modifying share one path inside a transaction: Validar checks the
 * route sheet and the event and fills reparto_id and the departure link, the header row is
 * written, and then GuardarDetalle replaces the article and dispenser rows. Deleting unlinks
 * return checks, removes the detail rows and then the header, also in one transaction.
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
    public class Repository_ControlDePlaya : IRepository_ControlDePlaya
    {
        public List<VIEW_ArticulosXControlDePlaya_DTO> BuscarArticulosXControlDePlaya(long controlDePlaya_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_ArticulosXControlDePlaya_DTO>(
                    "SELECT * FROM VIEW_ArticulosXControlDePlaya WHERE controlDePlaya_id = @controlDePlaya_id ORDER BY nombreArticulo", new { controlDePlaya_id }).ToList();
            }
        }

        public List<VIEW_ControlesDePlaya_DTO> BuscarControlesDePlaya(DateTime desde, DateTime hasta, List<int> repartos_ids, List<int> tiposDeEventos, bool cargarArticulos)
        {
            // Both dates are compared as calendar days, so a check at any hour of the hasta day is
            // included.
            return Buscar("date(fechaHora) BETWEEN date(@desde) AND date(@hasta)", desde, hasta, repartos_ids, tiposDeEventos, cargarArticulos);
        }

        /// <summary>
        /// The checks of the route sheets of a date. No route (or route 0) and no event mean all of them.
        /// </summary>
        public List<VIEW_ControlesDePlaya_DTO> BuscarControlesDePlaya(DateTime fechaHojaDeRuta, List<int> repartos_ids, List<int> tiposDeEventos, bool cargarArticulos)
        {
            // The same date is passed as desde and hasta. This condition only uses @desde, and
            // matches it against the route sheet's date rather than the check's own time.
            return Buscar("date(fechaRuta) = date(@desde)", fechaHojaDeRuta, fechaHojaDeRuta, repartos_ids, tiposDeEventos, cargarArticulos);
        }

        private List<VIEW_ControlesDePlaya_DTO> Buscar(string condicionFecha, DateTime desde, DateTime hasta, List<int> repartos_ids, List<int> tiposDeEventos, bool cargarArticulos)
        {
            // Route ids of 0 or below are dropped, so {0, 3} filters by route 3 alone, and {0} or
            // null applies no route filter.
            var repartos = (repartos_ids ?? new List<int>()).Where(x => x > 0).ToList();
            var eventos = tiposDeEventos ?? new List<int>();
            List<VIEW_ControlesDePlaya_DTO> controles;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Dapper expands a list bound to IN @name into one parameter per element, and each
                // IN clause is added only when its list has items. .Date strips the time part.
                controles = conexion.Query<VIEW_ControlesDePlaya_DTO>(
                    "SELECT * FROM VIEW_ControlesDePlaya WHERE " + condicionFecha +
                    (repartos.Any() ? " AND reparto_id IN @repartos" : "") + (eventos.Any() ? " AND tipoEvento_ids IN @eventos" : "") +
                    " ORDER BY fechaHora, id", new { desde = desde.Date, hasta = hasta.Date, repartos, eventos }).ToList();
            }
            // This runs after the connection is closed and costs one more query, each on its own
            // connection, for every check found.
            if (cargarArticulos)
                controles.ForEach(c => c.articulos = BuscarArticulosXControlDePlaya(c.id));
            return controles;
        }

        public void ConfirmarControlDePlaya(long controlDePlayaId, bool esAprobado, int usuario_id, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Approval or rejection stamps the approver and the current time from
                // Misc.DateNow(). No matching row means the check does not exist.
                if (conexion.Execute(
                    "UPDATE ControlesDePlaya SET estadoControlDePlaya_ids = @estado, usuarioAprueba_id = @usuario_id, fechaHoraAprobacion = @ahora WHERE id = @controlDePlayaId",
                    new { estado = (int)(esAprobado ? EstadosControlDePlaya.Aprobado : EstadosControlDePlaya.Rechazado), usuario_id, ahora = Misc.DateNow(), controlDePlayaId }) == 0)
                    throw new Exception("No existe el control de playa " + controlDePlayaId);
            }
        }

        public void EliminarControlDePlaya(long controlDePlayaId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Return checks that point to this one as their departure lose that link first, so
                // no row is left referring to a deleted check.
                conexion.Execute("UPDATE ControlesDePlaya SET controlDePlayaSalida_id = NULL WHERE controlDePlayaSalida_id = @controlDePlayaId", new { controlDePlayaId }, transaccion);
                conexion.Execute("DELETE FROM ArticulosXControlDePlaya WHERE controlDePlaya_id = @controlDePlayaId; " +
                    "DELETE FROM DispensersXControlDePlaya WHERE controlDePlaya_id = @controlDePlayaId", new { controlDePlayaId }, transaccion);
                // Throwing here skips Commit, so disposing the transaction rolls back the unlink
                // and the detail deletes above.
                if (conexion.Execute("DELETE FROM ControlesDePlaya WHERE id = @controlDePlayaId", new { controlDePlayaId }, transaccion) == 0)
                    throw new Exception("No existe el control de playa " + controlDePlayaId);
                transaccion.Commit();
            }
        }

        public void ModificarControlDePlaya(ControlesDePlaya_DTO control)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Validar runs before the UPDATE because it overwrites reparto_id and
                // controlDePlayaSalida_id on the DTO, which the UPDATE then writes.
                Validar(conexion, transaccion, control);
                // comentarios, the state and the approval fields are not part of this UPDATE and
                // keep their stored values.
                if (conexion.Execute(
                    "UPDATE ControlesDePlaya SET fechaHora = @fechaHora, usuarioControla_id = @usuarioControla_id, hojaDeRuta_id = @hojaDeRuta_id, " +
                    "tipoEvento_ids = @tipoEvento_ids, controlDePlayaSalida_id = @controlDePlayaSalida_id, kilometrosRodado = @kilometrosRodado WHERE id = @id",
                    control, transaccion) == 0)
                    throw new Exception("No existe el control de playa " + control.id);
                // Rewrites the detail from the DTO's lists. Null lists leave the check with no
                // articles or dispensers.
                GuardarDetalle(conexion, transaccion, control);
                transaccion.Commit();
            }
        }

        public List<VIEW_Articulos_DTO> ObtenerArticulosControlables()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_Articulos_DTO>("SELECT * FROM VIEW_Articulos WHERE controlableEnPlaya = 1 AND eliminado = 0 ORDER BY nombreArticulo").ToList();
            }
        }

        /// <summary>
        /// The check's row with its counted articles and its dispensers.
        /// </summary>
        public ControlesDePlaya_DTO ObtenerControlDePlaya(long id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The inner join with HojasDeRuta supplies reparto_id, so a check whose sheet row
                // is absent is reported as not existing.
                var control = conexion.QuerySingleOrDefault<ControlesDePlaya_DTO>(
                    "SELECT c.*, h.reparto_id FROM ControlesDePlaya c JOIN HojasDeRuta h ON h.id = c.hojaDeRuta_id WHERE c.id = @id", new { id });
                if (control == null)
                    throw new Exception("No existe el control de playa " + id);
                control.articulosControlados = conexion.Query<ArticulosXControlDePlaya_DTO>(
                    "SELECT * FROM ArticulosXControlDePlaya WHERE controlDePlaya_id = @id ORDER BY id", new { id }).ToList();
                control.dispensersControlados = DispensersControlados(conexion, id);
                // The id list mirrors the loaded dispensers, so the DTO can be sent back to
                // ModificarControlDePlaya without losing them.
                control.idsDispensersControlados = control.dispensersControlados.Select(d => d.id).ToList();
                return control;
            }
        }

        /// <summary>
        /// The check's view row with its articles and dispensers.
        /// </summary>
        public VIEW_ControlesDePlaya_DTO ObtenerDetallesDeControlDePlaya(long controlDePlayaId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var control = conexion.QuerySingleOrDefault<VIEW_ControlesDePlaya_DTO>("SELECT * FROM VIEW_ControlesDePlaya WHERE id = @controlDePlayaId", new { controlDePlayaId });
                if (control == null)
                    throw new Exception("No existe el control de playa " + controlDePlayaId);
                // BuscarArticulosXControlDePlaya opens a second connection while this one is still
                // open.
                control.articulos = BuscarArticulosXControlDePlaya(controlDePlayaId);
                control.dispensers = DispensersControlados(conexion, controlDePlayaId);
                return control;
            }
        }

        private static List<VIEW_Dispensers_DTO> DispensersControlados(IDbConnection conexion, long controlDePlayaId)
        {
            return conexion.Query<VIEW_Dispensers_DTO>(
                "SELECT d.* FROM VIEW_Dispensers d JOIN DispensersXControlDePlaya x ON x.dispenser_id = d.id WHERE x.controlDePlaya_id = @controlDePlayaId ORDER BY d.numeroInterno",
                new { controlDePlayaId }).ToList();
        }

        /// <summary>
        /// A new check is pending unless it comes with its approver (the handheld's), then it is approved as it is made.
        /// </summary>
        public ControlesDePlaya_DTO RegistrarNuevoControlDePlaya(ControlesDePlaya_DTO control, CurrentSession_DTO session)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                Validar(conexion, transaccion, control);
                // The state and the approval time are decided here and override whatever the
                // caller set. With an approver, the approval time equals the check's own
                // fechaHora.
                control.estadoControlDePlaya_ids = (int)(control.usuarioAprueba_id.HasValue ? EstadosControlDePlaya.Aprobado : EstadosControlDePlaya.Pendiente);
                control.fechaHoraAprobacion = control.usuarioAprueba_id.HasValue ? control.fechaHora : (DateTime?)null;
                // The new id is needed before GuardarDetalle, because its rows reference it.
                control.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO ControlesDePlaya (fechaHora, usuarioControla_id, hojaDeRuta_id, tipoEvento_ids, controlDePlayaSalida_id, kilometrosRodado, comentarios, " +
                    "estadoControlDePlaya_ids, usuarioAprueba_id, fechaHoraAprobacion) VALUES (@fechaHora, @usuarioControla_id, @hojaDeRuta_id, @tipoEvento_ids, " +
                    "@controlDePlayaSalida_id, @kilometrosRodado, @comentarios, @estadoControlDePlaya_ids, @usuarioAprueba_id, @fechaHoraAprobacion); SELECT last_insert_rowid();",
                    control, transaccion);
                GuardarDetalle(conexion, transaccion, control);
                transaccion.Commit();
            }
            return control;
        }

        /// <summary>
        /// The sheet and event must exist; a return check is tied to the sheet's last departure check.
        /// </summary>
        private static void Validar(IDbConnection conexion, IDbTransaction transaccion, ControlesDePlaya_DTO control)
        {
            // Route sheets marked eliminada count as missing. The sheet's reparto_id is copied
            // onto the DTO below.
            var reparto_id = conexion.QuerySingleOrDefault<int?>("SELECT reparto_id FROM HojasDeRuta WHERE id = @hojaDeRuta_id AND eliminada = 0", control, transaccion);
            if (!reparto_id.HasValue)
                throw new Exception("No existe la hoja de ruta " + control.hojaDeRuta_id);
            if (control.tipoEvento_ids != (int)TiposDeControlDePlaya.Salida && control.tipoEvento_ids != (int)TiposDeControlDePlaya.Entrada)
                throw new Exception("El evento del control de playa debe ser 1 (Salida) o 2 (Entrada)");
            control.reparto_id = reparto_id.Value;
            // A departure never keeps a link. A return takes the highest departure id on the same
            // sheet: departures 10 and 14 give 14, and no departures give null because MAX over no
            // rows is NULL.
            control.controlDePlayaSalida_id = control.tipoEvento_ids != (int)TiposDeControlDePlaya.Entrada ? null : conexion.QuerySingleOrDefault<long?>(
                "SELECT MAX(id) FROM ControlesDePlaya WHERE hojaDeRuta_id = @hojaDeRuta_id AND tipoEvento_ids = 1", control, transaccion);
        }

        private static void GuardarDetalle(IDbConnection conexion, IDbTransaction transaccion, ControlesDePlaya_DTO control)
        {
            // Both detail tables are emptied for this check before reinsertion, so this is a full
            // replacement, not a merge.
            conexion.Execute("DELETE FROM ArticulosXControlDePlaya WHERE controlDePlaya_id = @id; DELETE FROM DispensersXControlDePlaya WHERE controlDePlaya_id = @id", control, transaccion);
            foreach (var articulo in control.articulosControlados ?? new List<ArticulosXControlDePlaya_DTO>())
            {
                // Each article DTO is stamped with the check id and receives its own new row id.
                articulo.controlDePlaya_id = control.id;
                articulo.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO ArticulosXControlDePlaya (controlDePlaya_id, articulo_id, cantidadVacios, cantidadLlenos, cantidadFallados) " +
                    "VALUES (@controlDePlaya_id, @articulo_id, @cantidadVacios, @cantidadLlenos, @cantidadFallados); SELECT last_insert_rowid();", articulo, transaccion);
            }
            // Every id in the list, repeats included, becomes one insert.
            foreach (var dispenser_id in control.idsDispensersControlados ?? new List<int>())
                conexion.Execute("INSERT INTO DispensersXControlDePlaya (controlDePlaya_id, dispenser_id) VALUES (@id, @dispenser_id)", new { control.id, dispenser_id }, transaccion);
        }
    }
}
