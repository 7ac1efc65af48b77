/*
 * Runs read-only queries over client account movements, available subscription articles,
 * route-sheet visits and what happened on them. Every query goes through Consultar, which opens a
 * connection, runs the SQL with Dapper and fills the list before the connection closes.
 * Operaciones builds five queries from one condition template, with {0} replaced by each table's
 * date column. That way the same filter serves either a single visit or a date range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Movimientos : IRepository_Movimientos
    {
        public List<VIEW_MovimientosConsumos_DTO> ObtenerMovimientos_Consumos(int cliente_id, DateTime fechaDesde, DateTime fechaHasta)
        {
            // Here BETWEEN compares the stored values as they are, not through date() as other
            // ranges in this class do. So the time parts of fechaDesde and fechaHasta matter.
            // Within a day, rows are ordered by id.
            return Consultar<VIEW_MovimientosConsumos_DTO>("SELECT * FROM VIEW_MovimientosConsumos WHERE cliente_id = @cliente_id AND fechaMovimiento BETWEEN @fechaDesde " +
                "AND @fechaHasta ORDER BY date(fechaMovimiento), id", new { cliente_id, fechaDesde, fechaHasta });
        }

        public List<VIEW_MovimientosFacturas_DTO> ObtenerMovimientos_Facturas(int cliente_id, DateTime fechaDesde, DateTime fechaHasta)
        {
            return Consultar<VIEW_MovimientosFacturas_DTO>("SELECT * FROM VIEW_MovimientosFacturas WHERE cliente_id = @cliente_id AND fechaMovimiento BETWEEN @fechaDesde " +
                "AND @fechaHasta ORDER BY date(fechaMovimiento), id", new { cliente_id, fechaDesde, fechaHasta });
        }

        public MovimientosCuentasConsumo_DTO ObtenerMovimientoConsumo(long movimiento_id)
        {
            // Takes the first match and throws when the id has no row.
            var movimiento = Consultar<MovimientosCuentasConsumo_DTO>("SELECT * FROM MovimientosCuentasConsumos WHERE id = @movimiento_id", new { movimiento_id }).FirstOrDefault();
            if (movimiento == null)
                throw new Exception("No existe el movimiento " + movimiento_id);
            return movimiento;
        }

        public MovimientosFacturacion_DTO ObtenerMovimientoFactura(long movimiento_id)
        {
            var movimiento = Consultar<MovimientosFacturacion_DTO>("SELECT * FROM MovimientosCuentasFacturacion WHERE id = @movimiento_id", new { movimiento_id }).FirstOrDefault();
            if (movimiento == null)
                throw new Exception("No existe el movimiento " + movimiento_id);
            return movimiento;
        }

        public List<VIEW_ArticulosXAbonos_Disponibles_DTO> ObtenerArticulosDisponiblesPorVigencia(int cliente_id, DateTime fechaDesde, DateTime fechaHasta)
        {
            // Keeps subscriptions whose validity overlaps the range: validity ending no earlier
            // than fechaDesde and starting no later than fechaHasta. For example, validity days
            // 1–10 overlaps a query for days 5–20.
            return Consultar<VIEW_ArticulosXAbonos_Disponibles_DTO>("SELECT * FROM VIEW_ArticulosXAbonos_Disponibles WHERE cliente_id = @cliente_id " +
                "AND date(vigenciaDesde) <= date(@fechaHasta) AND date(vigenciaHasta) >= date(@fechaDesde) ORDER BY vigenciaDesde, id", new { cliente_id, fechaDesde, fechaHasta });
        }

        public OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(long visita_id)
        {
            // This condition has no {0}, so string.Format leaves it unchanged and all five lists
            // are filtered by visit.
            return Operaciones("visita_id = @visita_id", new { visita_id });
        }

        public OperacionesConCliente_DTO ObtenerOperacionesConCliente_HojaDeRuta(DateTime desde, DateTime hasta)
        {
            // {0} becomes each table's date column, for example date(fechaCobro) BETWEEN
            // date(@desde) AND date(@hasta) for collections.
            return Operaciones("date({0}) BETWEEN date(@desde) AND date(@hasta)", new { desde, hasta });
        }

        public List<VIEW_VisitasDeHojasDeRutas_DTO> ObtenerVisitasDeHojasDeRutas(DateTime desde, DateTime hasta, int clienteId, CurrentSession_DTO currentSession)
        {
            // Filters by calendar day and returns the most recent visits first.
            return Consultar<VIEW_VisitasDeHojasDeRutas_DTO>("SELECT * FROM VIEW_VisitasDeHojasDeRutas WHERE cliente_id = @clienteId " +
                "AND date(fechaHora) BETWEEN date(@desde) AND date(@hasta) ORDER BY fechaHora DESC, id DESC", new { clienteId, desde, hasta });
        }

        // A visit's (or a period's) sold items, collections, returns and container loans; the condition names the date column as {0}
        private static OperacionesConCliente_DTO Operaciones(string condicion, object parametros)
        {
            // The five queries run one after another, each on its own connection, so they are not
            // read as one snapshot. Consumption collections are read from the table directly:
            // columns are aliased to fit the DTO, a null user or visit becomes 0, and the client
            // doubles as the billable client.
            return new OperacionesConCliente_DTO
            {
                Articulos = Consultar<VIEW_ArticulosXVentasEntregas_DTO>("SELECT * FROM VIEW_ArticulosXVentasEntregas WHERE " + string.Format(condicion, "fechaVenta"), parametros),
                CobrosConsumos = Consultar<VIEW_CobrosConsumos_DTO>("SELECT id, cliente_id, fechaCobro, fechaCobro AS fechaAlta, IFNULL(usuario_id, 0) AS cobradorUsuario_id, " +
                    "montoCobrado AS montoCobro, IFNULL(visita_id, 0) AS visita_id, hojaDeRuta_id, cliente_id AS clienteFacturable_id FROM CobrosConsumos WHERE " +
                    string.Format(condicion, "fechaCobro"), parametros),
                CobrosFacturas = Consultar<VIEW_CobrosFacturas_DTO>("SELECT * FROM VIEW_CobrosFacturas WHERE " + string.Format(condicion, "fechaCobro"), parametros),
                Devoluciones = Consultar<VIEW_Devoluciones_DTO>("SELECT * FROM VIEW_Devoluciones WHERE " + string.Format(condicion, "fechaDevolucion"), parametros),
                PrestamosDevolucionesEnvases = Consultar<VIEW_PrestamosDevolucionesEnvases_DTO>("SELECT * FROM VIEW_PrestamosDevolucionesEnvases WHERE " +
                    string.Format(condicion, "fechaHora"), parametros)
            };
        }

        private static List<T> Consultar<T>(string sql, object parametros)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // ToList reads every row while the connection is still open inside the using
                // block.
                return conexion.Query<T>(sql, parametros).ToList();
            }
        }
    }
}
