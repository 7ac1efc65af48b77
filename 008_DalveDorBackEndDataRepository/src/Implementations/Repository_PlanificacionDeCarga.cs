/*
 * Builds, reads and edits load plans, which give for a chosen date the quantity of each article
 * each route should carry, taken from past deliveries. GenerarPlanificacion wipes the date's plan,
 * then inserts a new header, its reference dates and one row per route and article inside one
 * transaction, and reads the result back through Leer before committing. Leer is the shared
 * reader: it picks the newest plan of a date and fills in its reference dates, its articles and,
 * through Vehiculos, each planned route's vehicle. The handheld read narrows that same result to
 * one route sheet.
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
    /// <summary>
    /// One load plan per date: per route and article, what was delivered on the reference dates times the factor.
    /// </summary>
    public class Repository_PlanificacionDeCarga : IRepository_PlanificacionDeCarga
    {
        public VIEW_PlanificacionDeCarga_DTO ObtenerPlanificacion(DateTime fecha, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return Leer(conexion, fecha);
            }
        }

        /// <summary>
        /// Replaces the date's plan. The quantity of a route and article is the sum of the articles delivered on the route's
        /// sheets on the reference dates (imputing a subscription, an item of type Abono, delivers nothing) times the factor, rounded up.
        /// </summary>
        public VIEW_PlanificacionDeCarga_DTO GenerarPlanificacion(List<DateTime> fechasReferencia, DateTime fecha, decimal factor, CurrentSession_DTO currentSession)
        {
            // A null list counts as empty; dates are cut to the day and deduplicated, so two times
            // on the same day weigh only once.
            var fechas = (fechasReferencia ?? new List<DateTime>()).Select(x => x.Date).Distinct().ToList();
            if (!fechas.Any())
                throw new Exception("Debe indicar al menos una fecha de referencia");
            if (factor <= 0)
                throw new Exception("El factor debe ser mayor que cero");

            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // Child rows are deleted before the header so none is left pointing at a deleted
                // plan; date() matches the stored date whatever its time of day.
                conexion.Execute(
                    "DELETE FROM ArticulosXPlanificacionDeCarga WHERE planificacion_id IN (SELECT id FROM PlanificacionesDeCarga WHERE date(fechaDeCarga) = date(@fecha)); " +
                    "DELETE FROM FechasXPlanificacionDeCarga WHERE planificacion_id IN (SELECT id FROM PlanificacionesDeCarga WHERE date(fechaDeCarga) = date(@fecha)); " +
                    "DELETE FROM PlanificacionesDeCarga WHERE date(fechaDeCarga) = date(@fecha)", new { fecha = fecha.Date }, transaccion);
                // The generating user comes from currentSession.User, so the session and its user
                // must be present.
                var planificacion_id = conexion.ExecuteScalar<long>(
                    "INSERT INTO PlanificacionesDeCarga (fechaDeCarga, factor, fechaDeGeneracion, usuarioGenera_id) VALUES (@fecha, @factor, @ahora, @usuario_id); SELECT last_insert_rowid();",
                    new { fecha = fecha.Date, factor, ahora = Misc.DateNow(), usuario_id = currentSession.User.usuario_id }, transaccion);
                foreach (var f in fechas)
                    conexion.Execute("INSERT INTO FechasXPlanificacionDeCarga (planificacion_id, fecha) VALUES (@planificacion_id, @f)", new { planificacion_id, f }, transaccion);

                // SQLite's date() yields yyyy-MM-dd text, so the days are passed in that format,
                // and Dapper expands the list into the IN clause. Deleted sales, items without an
                // article and items of the Abono type are left out.
                var entregados = conexion.Query<ArticulosXPlanificacionDeCarga_DTO>(
                    "SELECT h.reparto_id, i.articulo_id, SUM(i.cantidad) AS cantidadCalculada FROM ArticulosXVentasEntregas i JOIN VentasEntregas v ON v.id = i.ventaEntrega_id " +
                    "JOIN HojasDeRuta h ON h.id = v.hojaRuta_id WHERE v.eliminada = 0 AND i.tipoItem_id <> @abono AND i.articulo_id IS NOT NULL AND date(v.fechaVenta) IN @dias " +
                    "GROUP BY h.reparto_id, i.articulo_id", new { dias = fechas.Select(x => x.ToString("yyyy-MM-dd")).ToList(), abono = (int)TiposDeArticuloVendido.Abono }, transaccion);
                foreach (var e in entregados)
                {
                    // Rounded up to whole units: 7 delivered with factor 1.1 gives 7.7, stored as
                    // 8, and both the calculated and the final quantity start at that value.
                    var cantidad = (int)Math.Ceiling(e.cantidadCalculada * factor);
                    conexion.Execute(
                        "INSERT INTO ArticulosXPlanificacionDeCarga (planificacion_id, articulo_id, reparto_id, cantidadCalculada, cantidadFinal) " +
                        "VALUES (@planificacion_id, @articulo_id, @reparto_id, @cantidad, @cantidad)",
                        new { planificacion_id, e.articulo_id, e.reparto_id, cantidad }, transaccion);
                }
                // This read uses the same connection and transaction before Commit, so the
                // uncommitted rows are visible to it. If anything above throws, disposing the
                // uncommitted transaction rolls the whole replacement back.
                var planificacion = Leer(conexion, fecha, transaccion);
                transaccion.Commit();
                return planificacion;
            }
        }

        public void GuardarModificacionesDeCantidades(List<ArticulosXPlanificacionDeCarga_DTO> articulos, long planificacionId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The plan id is checked first so that an unknown plan gets its own message rather
                // than a per-article one.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM PlanificacionesDeCarga WHERE id = @planificacionId", new { planificacionId }, transaccion) == 0)
                    throw new Exception("No existe la planificación de carga " + planificacionId);
                foreach (var articulo in articulos ?? new List<ArticulosXPlanificacionDeCarga_DTO>())
                {
                    // A row is found by its own id, or, when the DTO's id is 0, by article and
                    // route within the plan. No match throws before Commit, so one bad entry
                    // discards every change in the batch.
                    if (conexion.Execute(
                        "UPDATE ArticulosXPlanificacionDeCarga SET cantidadFinal = @cantidadFinal WHERE planificacion_id = @planificacionId " +
                        "AND (id = @id OR (@id = 0 AND articulo_id = @articulo_id AND reparto_id = @reparto_id))",
                        new { articulo.cantidadFinal, planificacionId, articulo.id, articulo.articulo_id, articulo.reparto_id }, transaccion) == 0)
                        throw new Exception("El artículo " + articulo.articulo_id + " del reparto " + articulo.reparto_id + " no está en la planificación " + planificacionId);
                }
                transaccion.Commit();
            }
        }

        /// <summary>
        /// The handheld's share of the plan of its sheet's date: its route's articles and the sheet's vehicle.
        /// </summary>
        public VIEW_PlanificacionDeCarga_DTO ObtenerPlanificacionDeCargaPorHojaDeRuta(long hojaDeRutaId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // QuerySingleOrDefault also throws if more than one row in VIEW_HojasDeRutas has
                // that id.
                var hoja = conexion.QuerySingleOrDefault<VIEW_HojasDeRutas_DTO>("SELECT * FROM VIEW_HojasDeRutas WHERE id = @hojaDeRutaId", new { hojaDeRutaId });
                if (hoja == null)
                    throw new Exception("No existe la hoja de ruta " + hojaDeRutaId);
                // Leer returns null when the sheet's date has no plan, and that case is turned
                // into an error here.
                var planificacion = Leer(conexion, hoja.fechaRuta);
                if (planificacion == null)
                    throw new Exception("No hay planificación de carga para el " + hoja.fechaRuta.ToString("dd/MM/yyyy"));
                planificacion.Articulos = planificacion.Articulos.Where(x => x.reparto_id == hoja.reparto_id).ToList();
                // The sheet's own vehicle is looked up for its route and date, falling back to the
                // route's default vehicle, and is left null when no vehicle row matches.
                planificacion.VehiculoDeHojaDeRuta = Vehiculos(conexion, hoja.fechaRuta, new[] { hoja.reparto_id }, null).Select(x => x.Vehiculo).FirstOrDefault();
                // Leer filled Vehiculos for every planned route; only the sheet's route is kept.
                planificacion.Vehiculos = planificacion.Vehiculos.Where(x => x.reparto_id == hoja.reparto_id).ToList();
                return planificacion;
            }
        }

        private static VIEW_PlanificacionDeCarga_DTO Leer(IDbConnection conexion, DateTime fecha, IDbTransaction transaccion = null)
        {
            // If several plans share a date, the one with the highest id is used; null means the
            // date has none.
            var planificacion = conexion.QueryFirstOrDefault<VIEW_PlanificacionDeCarga_DTO>(
                "SELECT * FROM VIEW_PlanificacionDeCarga WHERE date(fechaDeCarga) = date(@fecha) ORDER BY id DESC", new { fecha = fecha.Date }, transaccion);
            if (planificacion == null)
                return null;
            planificacion.Fechas = conexion.Query<DateTime>(
                "SELECT fecha FROM FechasXPlanificacionDeCarga WHERE planificacion_id = @id ORDER BY fecha", planificacion, transaccion).ToList();
            planificacion.Articulos = conexion.Query<VIEW_ArticulosXPlanificacionDeCarga_DTO>(
                "SELECT * FROM VIEW_ArticulosXPlanificacionDeCarga WHERE planificacion_id = @id ORDER BY nombreReparto, nombreArticulo", planificacion, transaccion).ToList();
            // Only routes that appear among the plan's articles get a vehicle entry.
            planificacion.Vehiculos = Vehiculos(conexion, fecha, planificacion.Articulos.Select(x => x.reparto_id).Distinct(), transaccion);
            return planificacion;
        }

        /// <summary>
        /// The vehicle of each route on a date: that of its sheet of the date, else the route's own.
        /// </summary>
        private static List<VehiculoDeReparto> Vehiculos(IDbConnection conexion, DateTime fecha, IEnumerable<int> repartos, IDbTransaction transaccion)
        {
            // The first column is the route id, and splitOn "id" starts Vehiculo_DTO at the id
            // column of v.*. The inner join drops a route whose sheet vehicle and default vehicle
            // are both null or have no match in VIEW_Vehiculos; only non-deleted sheets of that
            // date are consulted.
            return conexion.Query<VehiculoDeReparto, Vehiculo_DTO, VehiculoDeReparto>(
                "SELECT r.id AS reparto_id, v.* FROM Repartos r JOIN VIEW_Vehiculos v ON v.id = IFNULL((SELECT h.vehiculo_id FROM HojasDeRuta h " +
                "WHERE h.reparto_id = r.id AND date(h.fechaRuta) = date(@fecha) AND h.eliminada = 0), r.vehiculoPredeterminado_id) WHERE r.id IN @repartos",
                (reparto, vehiculo) => { reparto.Vehiculo = vehiculo; return reparto; }, new { fecha = fecha.Date, repartos }, transaccion, splitOn: "id").ToList();
        }
    }
}
