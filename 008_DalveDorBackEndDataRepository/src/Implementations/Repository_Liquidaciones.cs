/*
 * Builds the settlement figures of a route sheet from its collections, expenses, clients, visits,
 * yard checks, returns and loans, and compares what should have come back with what did.
 * ObtenerLiquidacionDeHojaDeRuta reads the collections into lists. The Total and Totales helpers
 * split those lists by form of payment, and ObtenerRetenciones nets the withholdings out.
 * ObtenerArticulos works out each article's expected full, empty and faulty counts.
 * CapturarLiquidaciones runs the settlement for every sheet of a date range and stores a row of
 * its totals.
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
    /// <summary>
    /// The settlement of a route sheet: what it sold and collected against the cash declared and the yard checks.
    /// Consumption and invoice collections are both counted; the withholdings kept on an invoice collection are counted apart
    /// from its form of payment.
    /// </summary>
    public class Repository_Liquidaciones : IRepository_Liquidaciones
    {
        /// <summary>
        /// All the queries run on one connection with no transaction. A missing sheet throws before
        /// any of them.
        /// </summary>
        public CierreControlDePlaya_DTO ObtenerLiquidacionDeHojaDeRuta(long hojaDeRuta_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The view row also carries the totals computed below and is returned as
                // HojaDeRuta with them filled.
                var hojaDeRuta = conexion.QueryFirstOrDefault<VIEW_HojasDeRutas_DTO>("SELECT * FROM VIEW_HojasDeRutas WHERE id = @hojaDeRuta_id", new { hojaDeRuta_id });
                if (hojaDeRuta == null)
                    throw new Exception("No existe la hoja de ruta " + hojaDeRuta_id);
                // Consumption collections keep ventaEntrega_id, which Totales uses to separate
                // those made with a sale from those on account; retenciones is not selected, so it
                // stays 0 for them. The invoice query's aliases map its rows onto the same Cobro
                // class, with withholdings but no ventaEntrega_id.
                var cobros = conexion.Query<Cobro>("SELECT montoCobrado, formaDePago_ids, ventaEntrega_id FROM CobrosConsumos WHERE hojaDeRuta_id = @hojaDeRuta_id",
                    new { hojaDeRuta_id }).ToList();
                // The invoices collected on the sheet (a credit note's imputation is no money handed in)
                var cobrosFacturas = conexion.Query<Cobro>("SELECT montoCobro AS montoCobrado, totalRetenciones AS retenciones, formaDeCobro_ids AS formaDePago_ids FROM CobrosFacturas " +
                    "WHERE hojaDeRuta_id = @hojaDeRuta_id AND notaDeCredito_id IS NULL", new { hojaDeRuta_id }).ToList();
                // Ordered by id. The same list feeds both totalGastos and the returned Gastos.
                var gastos = conexion.Query<VIEW_GastosRepartoDto>("SELECT * FROM VIEW_GastosReparto WHERE hojaDeRuta_id = @hojaDeRuta_id ORDER BY id", new { hojaDeRuta_id }).ToList();
                // Ordered by stop order, then id. This one list gives the order clients, the
                // clients without a visit and the client count.
                var clientes = conexion.Query<VIEW_ClientesXHojaDeRuta_DTO>(
                    "SELECT * FROM VIEW_ClientesXHojaDeRuta WHERE hojaDeRuta_id = @hojaDeRuta_id ORDER BY orden, id", new { hojaDeRuta_id }).ToList();
                // Only visits not marked absent count, so a client whose only visit was marked
                // absent is listed as absent or not visited. The set also drops duplicate visits.
                var visitados = new HashSet<int>(conexion.Query<int>(
                    "SELECT cliente_id FROM VisitasAClientes WHERE hojaDeRuta_id = @hojaDeRuta_id AND esAusente = 0", new { hojaDeRuta_id }));

                // These totals are gross: the invoice total still includes withholdings, which
                // ObtenerRetenciones takes off separately.
                hojaDeRuta.totalCobrosConsumos = cobros.Sum(c => c.montoCobrado);
                hojaDeRuta.totalCobrosFacturas = cobrosFacturas.Sum(c => c.montoCobrado);
                hojaDeRuta.totalCobrado = hojaDeRuta.totalCobrosConsumos + hojaDeRuta.totalCobrosFacturas;
                // Must be summed before the difference below uses it. Worked: 1000 declared,
                // against cash collections of 800 and of 300 with 150 withheld on invoices, and
                // 150 of expenses, gives 1000 − (800 + 150 − 150) = 200 over.
                hojaDeRuta.totalGastos = gastos.Sum(g => g.monto);
                // The cash handed in against the cash collected less the expenses paid from it
                hojaDeRuta.diferencia = hojaDeRuta.montoEfectivoDeclarado -
                    (Total(cobros, FormasDePago.Efectivo, null) + Total(cobrosFacturas, FormasDePago.Efectivo, null) - hojaDeRuta.totalGastos);
                // The cash, cheque and deposit totals are each net of withholdings. A form of
                // payment outside these three counts in the gross totals but in none of the
                // per-medium ones. cobroReal starts from the gross total of both kinds of
                // collection.
                return new CierreControlDePlaya_DTO
                {
                    HojaDeRuta = hojaDeRuta,
                    Articulos = ObtenerArticulos(conexion, hojaDeRuta_id),
                    MontoCobrosConsumos = hojaDeRuta.totalCobrosConsumos,
                    MontoCobrosFacturas = hojaDeRuta.totalCobrosFacturas,
                    TotalesCobrosXMediosConsumos = Totales(hojaDeRuta_id, cobros, null),
                    TotalesCobrosXMediosFacturas = Totales(hojaDeRuta_id, cobrosFacturas, null),
                    // Collections on account: those not made with a sale
                    TotalesCobrosXMediosPagosACuenta = Totales(hojaDeRuta_id, cobros, false),
                    Retenciones = ObtenerRetenciones(conexion, hojaDeRuta_id, hojaDeRuta.totalCobrado ?? 0),
                    ChequesRegistrados = conexion.Query<VIEW_Cheques_DTO>("SELECT * FROM VIEW_Cheques WHERE hojaDeRuta_id = @hojaDeRuta_id ORDER BY id", new { hojaDeRuta_id }).ToList(),
                    DepositosRegistrados = conexion.Query<VIEW_Depositos_DTO>("SELECT * FROM VIEW_Depositos WHERE hojaDeRuta_id = @hojaDeRuta_id ORDER BY id", new { hojaDeRuta_id }).ToList(),
                    DeclaracionesEfectivo = conexion.Query<VIEW_DeclaracionesEfectivo_DTO>(
                        "SELECT * FROM VIEW_DeclaracionesEfectivo WHERE hojaDeRuta_id = @hojaDeRuta_id ORDER BY valorNominal DESC", new { hojaDeRuta_id }).ToList(),
                    Gastos = gastos,
                    ClientesPedidos = clientes.Where(c => c.esPedido).ToList(),
                    ClientesAusentesNoVisitados = clientes.Where(c => !visitados.Contains(c.cliente_id)).ToList(),
                    CantidadClientesHojaDeRuta = clientes.Count
                };
            }
        }

        public List<VIEW_ClientesXHojaDeRuta_DTO> ObtenerClientesPedidosDeHojaDeRuta(long hojaDeRuta_id, int? cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // A null cliente_id returns every order client of the sheet, in stop order.
                return conexion.Query<VIEW_ClientesXHojaDeRuta_DTO>(
                    "SELECT * FROM VIEW_ClientesXHojaDeRuta WHERE hojaDeRuta_id = @hojaDeRuta_id AND esPedido = 1 AND (@cliente_id IS NULL OR cliente_id = @cliente_id) ORDER BY orden",
                    new { hojaDeRuta_id, cliente_id }).ToList();
            }
        }

        public GestionDeEnvases ObtenerGestionDeEnvases(long hojaDeRuta_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // A deleted sheet counts as missing.
                if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM HojasDeRuta WHERE id = @hojaDeRuta_id AND eliminada = 0", new { hojaDeRuta_id }) == 0)
                    throw new Exception("No existe la hoja de ruta " + hojaDeRuta_id);
                // What each client of the sheet owes per article, and what it gave back on this sheet
                var pendientes = conexion.Query<PrestamoPendiente>(
                    "SELECT p.cliente_id, p.cliente, p.cantidadAdeudada + IFNULL(d.devueltos, 0) AS cantidadAdeudada, p.nombreArticulo, p.articulo_id, " +
                    "IFNULL(d.devueltos, 0) AS cantidadRecuperada FROM VIEW_PrestamosDeEnvasesAcumulado p JOIN ClientesXHojasDeRuta x ON x.cliente_id = p.cliente_id " +
                    "AND x.hojaDeRuta_id = @hojaDeRuta_id LEFT JOIN (SELECT cliente_id, articulo_id, SUM(cantidad) AS devueltos FROM PrestamosDevoluciones " +
                    "WHERE hojaDeRuta_id = @hojaDeRuta_id AND tipoAccion_ids = 0 AND eliminado = 0 GROUP BY cliente_id, articulo_id) d " +
                    "ON d.cliente_id = p.cliente_id AND d.articulo_id = p.articulo_id WHERE p.cantidadAdeudada + IFNULL(d.devueltos, 0) > 0 ORDER BY p.cliente, p.nombreArticulo",
                    new { hojaDeRuta_id }).ToList();
                // The query adds this sheet's returns back to the accumulated debt, so each row's
                // debt is what was owed before them; rows that then owe nothing are dropped.
                // Worked: 4 still owed after 2 returned gives cantidadAdeudada 6,
                // cantidadRecuperada 2 and 33.33 percent.
                pendientes.ForEach(p => p.porcentajeDeRecuperacion = Porcentaje(p.cantidadRecuperada, p.cantidadAdeudada));
                // Rows with tipoAccion_ids 1 are summed as loans, as envases_prestados is in
                // ObtenerArticulos. SUM over no rows is NULL, which becomes 0.
                var prestados = conexion.ExecuteScalar<int?>("SELECT SUM(cantidad) FROM PrestamosDevoluciones WHERE hojaDeRuta_id = @hojaDeRuta_id AND tipoAccion_ids = 1 AND eliminado = 0",
                    new { hojaDeRuta_id }) ?? 0;
                // Leaves out items of tipoItem_id 4, as ObtenerArticulos does, so both reports
                // count the same units sold.
                var vendidos = conexion.ExecuteScalar<int?>("SELECT SUM(cantidad) FROM VIEW_ArticulosXVentasEntregas WHERE hojaRuta_id = @hojaDeRuta_id AND tipoItem_id <> 4",
                    new { hojaDeRuta_id }) ?? 0;
                var gestion = new GestionDeEnvases
                {
                    PrestamosPendientes = pendientes,
                    cantidadAdeudada = pendientes.Sum(p => p.cantidadAdeudada),
                    cantidadRecuperada = pendientes.Sum(p => p.cantidadRecuperada),
                    PrestamosRealizadosEnHojaDeRuta = new List<VIEW_TEMP_Envases_DTO>(),
                    RelevamientosRealizados = new List<VIEW_TEMP_Envases_DTO>(),
                    SolicitudesCreadas = conexion.Query<VIEW_SolicitudDeStock_DTO>("SELECT * FROM VIEW_SolicitudDeStock WHERE hojaDeRuta_id = @hojaDeRuta_id ORDER BY id",
                        new { hojaDeRuta_id }).ToList(),
                    porcentajeDePrestamosPorVentas = Porcentaje(prestados, vendidos)
                };
                // Worked: 10 owed and 4 recovered leave 6 pending and 40 percent. With nothing
                // owed the percentage is 0, not a division by zero.
                gestion.cantidadPendienteDeRecuperacion = gestion.cantidadAdeudada - gestion.cantidadRecuperada;
                gestion.porcentajeDeRecuperacion = Porcentaje(gestion.cantidadRecuperada, gestion.cantidadAdeudada);
                return gestion;
            }
        }

        /// <summary>
        /// The dispensers of the technical service orders visited on the sheet; the spare parts used come with the
        /// maintenances recorded on the handheld, which its file does not carry: none.
        /// </summary>
        public LiquidacionDeServicioTecnicoDto ObtenerLiquidacionDeServicioTecnico(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The IN subquery returns each dispenser once, even when several service orders on
                // the sheet share it. Results run by internal number.
                var dispensers = conexion.Query<VIEW_Dispensers_DTO>(
                    "SELECT d.* FROM VIEW_Dispensers d WHERE d.id IN (SELECT a.dispenser_id FROM DispensersAsociadosAServiciosTecnicos a JOIN ClientesXHojasDeRuta x " +
                    "ON x.servicioTecnico_id = a.servicioTecnico_id WHERE x.hojaDeRuta_id = @hojaDeRutaId) ORDER BY d.numeroInterno", new { hojaDeRutaId }).ToList();
                return new LiquidacionDeServicioTecnicoDto
                {
                    dispensers = dispensers.Select(d => new DispenserDeHojaDerutaDto { dispenser = d }).ToList(),
                    repuestos = new List<RepuestosDeHojaDerutaDto>()
                };
            }
        }

        /// <summary>
        /// Keeps the settlement figures of every sheet of the period (again for a sheet captured before).
        /// </summary>
        public void CapturarLiquidaciones(DateTime desde, DateTime hasta)
        {
            // Compares days only, so a range within a single day is allowed.
            if (desde.Date > hasta.Date)
                throw new Exception("La fecha desde no puede ser mayor a la fecha hasta");
            List<long> hojas;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The ids are read and this connection closed before the loop; each sheet then
                // uses connections of its own.
                hojas = conexion.Query<long>("SELECT id FROM HojasDeRuta WHERE eliminada = 0 AND date(fechaRuta) BETWEEN date(@desde) AND date(@hasta)",
                    new { desde, hasta }).ToList();
            }
            foreach (var hojaDeRuta_id in hojas)
            {
                // Throws for a sheet missing from the view, which ends the run. Sheets stored
                // before it stay stored, since each insert runs outside any transaction.
                var liquidacion = ObtenerLiquidacionDeHojaDeRuta(hojaDeRuta_id);
                var hoja = liquidacion.HojaDeRuta;
                using (var conexion = BaseDeDatos.AbrirConexion())
                {
                    // totalVendido is summed in SQL from the sheet's non-deleted sales, and
                    // totalEfectivo adds consumption and invoice cash net of withholdings. Null
                    // totals and differences are stored as 0, and fechaCaptura takes the local
                    // time.
                    conexion.Execute(
                        "INSERT OR REPLACE INTO LiquidacionesHojasDeRuta (hojaDeRuta_id, fechaCaptura, totalVendido, totalCobrado, totalEfectivo, totalGastos, montoDeclarado, " +
                        "diferencia) VALUES (@hojaDeRuta_id, @ahora, (SELECT IFNULL(SUM(montoVentaEntrega), 0) FROM VentasEntregas WHERE hojaRuta_id = @hojaDeRuta_id " +
                        "AND eliminada = 0), @totalCobrado, @totalEfectivo, @totalGastos, @montoEfectivoDeclarado, @diferencia)",
                        new { hojaDeRuta_id, ahora = DateTime.Now, totalCobrado = hoja.totalCobrado ?? 0, totalEfectivo = liquidacion.TotalesCobrosXMediosConsumos.montoEfectivo +
                              liquidacion.TotalesCobrosXMediosFacturas.montoEfectivo, hoja.totalGastos, hoja.montoEfectivoDeclarado, diferencia = hoja.diferencia ?? 0 });
                }
            }
        }

        /// <summary>
        /// Per article: what left full at the departure yard check, what came back at the return check, what was sold,
        /// returned and lent on the sheet, and the difference between what came back and what should have.
        /// </summary>
        private static List<ObtenerLiquidacionesEnvases_Result_DTO> ObtenerArticulos(IDbConnection conexion, long hojaDeRuta_id)
        {
            // Returns one row for each article that appears on the sheet's yard checks, sales,
            // loans or returns. Each count is a correlated subquery for that article, and IFNULL
            // turns no rows into 0. Per the column aliases, checks with tipoEvento_ids 1 are
            // summed as departure and those with 2 as return.
            return conexion.Query<ObtenerLiquidacionesEnvases_Result_DTO>(
                "SELECT a.id, a.codigoInterno, a.nombreArticulo, IFNULL(a.comisionEmpresa, 0) AS comisionEmpresa, IFNULL(a.comisionFamilia, 0) AS comisionFamilia, " +
                "IFNULL((SELECT SUM(x.cantidadLlenos) FROM ArticulosXControlDePlaya x JOIN ControlesDePlaya c ON c.id = x.controlDePlaya_id WHERE c.hojaDeRuta_id = @h AND c.tipoEvento_ids = 1 AND x.articulo_id = a.id), 0) AS salida_llenos, " +
                "IFNULL((SELECT SUM(x.cantidadLlenos) FROM ArticulosXControlDePlaya x JOIN ControlesDePlaya c ON c.id = x.controlDePlaya_id WHERE c.hojaDeRuta_id = @h AND c.tipoEvento_ids = 2 AND x.articulo_id = a.id), 0) AS entrada_llenos, " +
                "IFNULL((SELECT SUM(x.cantidadVacios) FROM ArticulosXControlDePlaya x JOIN ControlesDePlaya c ON c.id = x.controlDePlaya_id WHERE c.hojaDeRuta_id = @h AND c.tipoEvento_ids = 2 AND x.articulo_id = a.id), 0) AS entrada_vacios, " +
                "IFNULL((SELECT SUM(x.cantidadFallados) FROM ArticulosXControlDePlaya x JOIN ControlesDePlaya c ON c.id = x.controlDePlaya_id WHERE c.hojaDeRuta_id = @h AND c.tipoEvento_ids = 2 AND x.articulo_id = a.id), 0) AS entrada_fallados, " +
                "IFNULL((SELECT SUM(i.cantidad) FROM VIEW_ArticulosXVentasEntregas i WHERE i.hojaRuta_id = @h AND i.tipoItem_id <> 4 AND i.articulo_id = a.id), 0) AS ventEntr_cantidadVendEntre, " +
                "IFNULL((SELECT SUM(d.cantidadDevuelta) FROM Devoluciones d WHERE d.hojaDeRuta_id = @h AND d.esCambioDirecto = 0 AND d.articulo_id = a.id), 0) AS ventEntr_devueltosReutilizables, " +
                "IFNULL((SELECT SUM(d.cantidadDevuelta) FROM Devoluciones d WHERE d.hojaDeRuta_id = @h AND d.esCambioDirecto = 1 AND d.articulo_id = a.id), 0) AS ventEntr_cambiosDirectos, " +
                "0 AS ventEntr_fallados, " +
                "IFNULL((SELECT SUM(p.cantidad) FROM PrestamosDevoluciones p WHERE p.hojaDeRuta_id = @h AND p.tipoAccion_ids = 1 AND p.eliminado = 0 AND p.articulo_id = a.id), 0) AS envases_prestados, " +
                "IFNULL((SELECT SUM(p.cantidad) FROM PrestamosDevoluciones p WHERE p.hojaDeRuta_id = @h AND p.tipoAccion_ids = 0 AND p.eliminado = 0 AND p.articulo_id = a.id), 0) AS envases_devueltos " +
                "FROM Articulos a WHERE a.id IN (SELECT x.articulo_id FROM ArticulosXControlDePlaya x JOIN ControlesDePlaya c ON c.id = x.controlDePlaya_id WHERE c.hojaDeRuta_id = @h " +
                "UNION SELECT articulo_id FROM VIEW_ArticulosXVentasEntregas WHERE hojaRuta_id = @h AND tipoItem_id <> 4 " +
                "UNION SELECT articulo_id FROM PrestamosDevoluciones WHERE hojaDeRuta_id = @h AND eliminado = 0 " +
                "UNION SELECT articulo_id FROM Devoluciones WHERE hojaDeRuta_id = @h) ORDER BY a.nombreArticulo",
                new { h = hojaDeRuta_id }).Select(a =>
                {
                    // Full: what left less what was sold (a direct exchange also takes a full one); empty: what was sold less
                    // what was lent, plus the loans given back and the reusable returns
                    a.teorico_llenos = a.salida_llenos - a.ventEntr_cantidadVendEntre - a.ventEntr_cambiosDirectos;
                    // Worked: 20 left full, 12 sold and 2 direct exchanges give 6 full expected,
                    // and 5 back full leaves diferencia_llenos at −1. With 3 lent, 1 loan given
                    // back and 2 reusable returns, 12 − 3 + 1 + 2 = 12 empties are expected.
                    a.teorico_vacios = a.ventEntr_cantidadVendEntre - a.envases_prestados + a.envases_devueltos + a.ventEntr_devueltosReutilizables;
                    // Each direct exchange is expected to bring back one faulty unit.
                    a.teorico_fallados = a.ventEntr_cambiosDirectos;
                    // Each difference is what came back less what was expected: negative means
                    // short and positive means over.
                    a.diferencia_llenos = a.entrada_llenos - a.teorico_llenos;
                    a.diferencia_vacios = a.entrada_vacios - a.teorico_vacios;
                    a.diferencia_fallados = a.entrada_fallados - a.teorico_fallados;
                    return a;
                }).ToList();
        }

        /// <summary>
        /// The withholdings kept on the invoices collected on the sheet, by kind; cobroReal is what was collected less them.
        /// </summary>
        internal static TotalRetencionesHojaDeRuta ObtenerRetenciones(IDbConnection conexion, long hojaDeRuta_id, decimal cobrado)
        {
            // An aggregate without GROUP BY returns one row even when the sheet has no invoice
            // collections, so QueryFirst does not throw and every sum is 0. Credit-note
            // imputations are excluded, as in the invoice collections query.
            var retenciones = conexion.QueryFirst<TotalRetencionesHojaDeRuta>(
                "SELECT @hojaDeRuta_id AS hojaDeRuta_id, IFNULL(SUM(retencionIVA), 0) AS retencionIVA, IFNULL(SUM(retencionIngresosBrutos), 0) AS retencionIngresosBrutos, " +
                "IFNULL(SUM(retencionSUSS), 0) AS retencionSUSS, IFNULL(SUM(retencionGanancias), 0) AS retencionGanancias, IFNULL(SUM(retencionComInd), 0) AS retencionComInd, " +
                "IFNULL(SUM(retencionOtras), 0) AS retencionOtras FROM CobrosFacturas WHERE hojaDeRuta_id = @hojaDeRuta_id AND notaDeCredito_id IS NULL", new { hojaDeRuta_id });
            // Worked: 1000 collected, with 50 of IVA and 30 of Ingresos Brutos withheld, gives a
            // cobroReal of 920.
            retenciones.cobroReal = cobrado - retenciones.retencionIVA - retenciones.retencionIngresosBrutos - retenciones.retencionSUSS - retenciones.retencionGanancias
                - retenciones.retencionComInd - retenciones.retencionOtras;
            return retenciones;
        }

        private static TotalCobro Totales(long hojaDeRuta_id, List<Cobro> cobros, bool? conVenta)
        {
            // Each medium filters the same list again, and conVenta is passed through unchanged.
            return new TotalCobro
            {
                hojaDeRuta_id = hojaDeRuta_id,
                montoEfectivo = Total(cobros, FormasDePago.Efectivo, conVenta),
                montoCheques = Total(cobros, FormasDePago.Cheque, conVenta),
                montoDepositos = Total(cobros, FormasDePago.Deposito, conVenta)
            };
        }

        private static decimal Total(List<Cobro> cobros, FormasDePago forma, bool? conVenta)
        {
            // conVenta null takes every collection, true only those tied to a sale
            // (ventaEntrega_id set), and false only those without one. Each amount counts net of
            // its withholdings, which are 0 for consumption collections.
            return cobros.Where(c => c.formaDePago_ids == (int)forma && (conVenta == null || conVenta == c.ventaEntrega_id.HasValue)).Sum(c => c.montoCobrado - c.retenciones);
        }

        private static decimal Porcentaje(int parte, int total)
        {
            // Rounds to two decimals: 3 of 8 gives 37.5, and a total of 0 gives 0.
            return total == 0 ? 0 : Math.Round(100m * parte / total, 2);
        }

        /// <summary>
        /// One row shape for both collection queries; a column a query does not select keeps its
        /// default.
        /// </summary>
        private class Cobro
        {
            public decimal montoCobrado { get; set; }
            public decimal retenciones { get; set; }
            public int formaDePago_ids { get; set; }
            public long? ventaEntrega_id { get; set; }
        }
    }
}
