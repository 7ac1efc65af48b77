/*
 * Builds the report data. Most methods run one SQL query through Consultar (each call opens and
 * closes its own connection) and then group and sum the rows in memory with LINQ into the report
 * DTOs. The *Excel methods call the matching data method and hand the rows to Excel, which returns
 * the file's bytes. The PDF methods build a string table whose first row is the header and write
 * it with DocumentosPdf.Escribir, returning either the path or the bytes. The shared SQL fragments
 * VENTAS and CLIENTES, and the filter builders FiltroHojas, FiltrosDeClientes and En, only work
 * when the parameters passed carry the names they reference.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.MongoEntities;
using DalveDor.Common.Entities.Reportes;
using DalveDor.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    /// <summary>
    /// The reports, read from what the other parts store: sales (VentasEntregas), collections (CobrosConsumos, CobrosFacturas),
    /// route sheets, yard checks, invoices and their fiscal vouchers, the e-mail queue. Excel files through ExportToExcel, PDFs
    /// through DocumentosPdf, zips through FileFunctions, under the site's Archivos folders.
    /// </summary>
    public class Repository_Reportes : IRepository_Reportes
    {
        // A sold item (not a subscription's imputation) with its sale, client and its type, route (the sheet's, else the client's), driver and article
        private const string VENTAS = "FROM VIEW_ArticulosXVentasEntregas i JOIN VentasEntregas v ON v.id = i.ventaEntrega_id JOIN Clientes c ON c.id = v.cliente_id " +
            "LEFT JOIN HojasDeRuta h ON h.id = v.hojaRuta_id LEFT JOIN Repartos r ON r.id = IFNULL(h.reparto_id, c.reparto_id) LEFT JOIN Usuarios u ON u.id = v.repartidor_id " +
            "LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 20 AND t.valor_ids = c.tipoCliente_ids JOIN VIEW_Articulos a ON a.id = i.articulo_id WHERE i.tipoItem_id <> 4 AND (@fechaDesde IS NULL OR date(v.fechaVenta) >= date(@fechaDesde)) " +
            "AND (@fechaHasta IS NULL OR date(v.fechaVenta) <= date(@fechaHasta)) AND (@repartidorId IS NULL OR v.repartidor_id = @repartidorId) AND (@repartoId IS NULL OR r.id = @repartoId)";

        // A client with its route, type, state, IVA condition and zone, and the balances of its accounts
        private const string CLIENTES = "SELECT c.id AS cliente_id, c.nombreCliente, c.tipoCliente_ids, t.valorTexto AS tipoCliente, c.estadoCliente_ids, e.valorTexto AS estadoCliente, " +
            "IFNULL(c.reparto_id, 0) AS reparto_id, r.nombreReparto, IFNULL(c.promotor_id, 0) AS promotor_id, p.nombreApellido AS nombrePromotor, vc.ciudad_id, vc.nombreCiudad, vc.domicilioCompleto, " +
            "df.condicionIva_ids, iv.valorTexto AS condicionIva, z.valorTexto AS zona, c.zona_ids, c.fechaIngreso, c.clientePadre, df.limiteFacturas, df.creditoPermitido AS limiteSaldoPermitido, " +
            "CAST(IFNULL((SELECT SUM(f.saldoPendiente) FROM VIEW_Facturas f WHERE f.cliente_id = c.id AND f.eliminada = 0), 0) AS REAL) AS saldoFacturas, " +
            "(SELECT COUNT(*) FROM VIEW_Facturas f WHERE f.cliente_id = c.id AND f.eliminada = 0 AND f.saldoPendiente > 0) AS cantidadFacturas, " +
            "CAST(IFNULL((SELECT m.saldoActual FROM MovimientosCuentasConsumos m WHERE m.cliente_id = c.id ORDER BY m.fechaMovimiento DESC, m.ordenTransaccion DESC, m.id DESC LIMIT 1), 0) AS REAL) AS saldosConsumosPendientes, " +
            "CAST(IFNULL((SELECT SUM(n.montoCredito - n.utilizado) FROM NotasDeCredito n WHERE n.cliente_id = c.id), 0) AS REAL) AS creditoAFavor, " +
            "(SELECT MAX(x) FROM (SELECT MAX(fechaCobro) AS x FROM CobrosConsumos WHERE cliente_id = c.id UNION ALL SELECT MAX(k.fechaCobro) FROM CobrosFacturas k JOIN Facturas f ON f.id = k.factura_id " +
            "WHERE f.cliente_id = c.id AND k.notaDeCredito_id IS NULL)) AS fechaUltimoCobro, (SELECT MAX(fechaVenta) FROM VentasEntregas WHERE cliente_id = c.id AND eliminada = 0) AS fecghaUltimaEntrega, " +
            "(SELECT COUNT(*) FROM AbonosClientes WHERE cliente_id = c.id) AS cantidadAbonos, (SELECT COUNT(*) FROM Dispensers WHERE clienteActual_id = c.id) AS cantidadDispensers, " +
            "(SELECT CAST(orden AS INTEGER) FROM DiasDeVisitasXCliente WHERE cliente_id = c.id AND dia_ids = 1) AS diaLunes, (SELECT CAST(orden AS INTEGER) FROM DiasDeVisitasXCliente WHERE cliente_id = c.id AND dia_ids = 2) AS diaMartes, " +
            "(SELECT CAST(orden AS INTEGER) FROM DiasDeVisitasXCliente WHERE cliente_id = c.id AND dia_ids = 3) AS diaMiercoles, (SELECT CAST(orden AS INTEGER) FROM DiasDeVisitasXCliente WHERE cliente_id = c.id AND dia_ids = 4) AS diaJueves, " +
            "(SELECT CAST(orden AS INTEGER) FROM DiasDeVisitasXCliente WHERE cliente_id = c.id AND dia_ids = 5) AS diaViernes, (SELECT CAST(orden AS INTEGER) FROM DiasDeVisitasXCliente WHERE cliente_id = c.id AND dia_ids = 6) AS diaSabado, " +
            "(SELECT CAST(orden AS INTEGER) FROM DiasDeVisitasXCliente WHERE cliente_id = c.id AND dia_ids = 7) AS diaDomingo " +
            "FROM Clientes c JOIN VIEW_Clientes vc ON vc.cliente_id = c.id LEFT JOIN Repartos r ON r.id = c.reparto_id LEFT JOIN Usuarios p ON p.id = c.promotor_id " +
            "LEFT JOIN DatosFacturacion df ON df.id = c.datosFacturacion_id LEFT JOIN ValoresTablasSatelites t ON t.tablaSatelites_id = 20 AND t.valor_ids = c.tipoCliente_ids " +
            "LEFT JOIN ValoresTablasSatelites e ON e.tablaSatelites_id = 30 AND e.valor_ids = c.estadoCliente_ids LEFT JOIN ValoresTablasSatelites iv ON iv.tablaSatelites_id = 60 AND iv.valor_ids = df.condicionIva_ids " +
            "LEFT JOIN ValoresTablasSatelites z ON z.tablaSatelites_id = 690 AND z.valor_ids = c.zona_ids WHERE c.eliminado = 0";

        /// <summary>
        /// Writes one account statement PDF per distinct client, built by
        /// ObtenerReporteDeCuentaCorriente, into the ResumenesDeCuenta folder, then zips them all.
        /// A file name holds the client and both dates, so running again for the same client and
        /// dates overwrites the earlier PDF.
        /// </summary>
        public string GenerarResumenesDeCuenta(List<int> clientesIds, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            // Checked before anything is written, so no folder content or zip is created for an
            // empty or null list.
            if (clientesIds == null || clientesIds.Count == 0)
                throw new Exception("No hay clientes para generar resúmenes de cuenta");
            var carpeta = DocumentosPdf.Carpeta("ResumenesDeCuenta");
            var archivos = new Dictionary<string, string>();
            // Distinct keeps the dictionary's keys (the file names) unique, so Add never meets a
            // duplicate.
            foreach (var cliente_id in clientesIds.Distinct())
            {
                var nombre = "Resumen_" + cliente_id + "_" + fechaDesde.ToString("yyyyMMdd") + "_" + fechaHasta.ToString("yyyyMMdd") + ".pdf";
                File.WriteAllBytes(Path.Combine(carpeta, nombre), ObtenerReporteDeCuentaCorriente(cliente_id, fechaDesde, fechaHasta, currentSession));
                archivos.Add(nombre, Path.Combine(carpeta, nombre));
            }
            // The zip name joins the current time to the second with six hex characters of a new
            // GUID, so two runs in the same second still get different names.
            var zip = Path.Combine(carpeta, "Resumenes_" + Misc.DateNow().ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".zip");
            FileFunctions.CreateZipFile(archivos, zip);
            // The file name alone: the controller links it under Archivos/ResumenesDeCuenta (it keeps what follows a Windows '\')
            return Path.GetFileName(zip);
        }

        /// <summary>
        /// The dates, driver and route are VENTAS's filters, each off when null; rubroId 0 means
        /// every category. A sale not on a route sheet gets hojaDeRuta_id 0 and uses its own sale
        /// date as fechaRuta. Rows follow the sale date, then the item id.
        /// </summary>
        public List<REP_ArticulosEntregados_DTO> ObtenerArticulosEntregados(DateTime? fechaDesde, DateTime? fechaHasta, int? repartidorId, int? repartoId, int rubroId, CurrentSession_DTO currentSession)
        {
            return Consultar<REP_ArticulosEntregados_DTO>("SELECT i.id, i.articulo_id, i.abono_id, a.nombreArticulo, i.cantidad, i.precioUnitario AS precio, v.cliente_id, c.nombreCliente, " +
                "a.codigoInterno, a.comisionEmpresa, a.comisionFamilia, a.rubro_ids, a.rubroArticulo, a.cantidadXPack, a.medidaUnidad, a.tipoEnvase_ids, a.tipoEnvase, IFNULL(v.hojaRuta_id, 0) AS hojaDeRuta_id, " +
                "IFNULL(h.fechaRuta, v.fechaVenta) AS fechaRuta, IFNULL(r.id, 0) AS reparto_id, r.nombreReparto, v.repartidor_id, u.nombreApellido AS nombreRepartidor " + VENTAS +
                " AND (@rubroId = 0 OR a.rubro_ids = @rubroId) ORDER BY v.fechaVenta, i.id", new { fechaDesde, fechaHasta, repartidorId, repartoId, rubroId });
        }

        /// <summary>
        /// SQL sums quantity and amount per route sheet and article over the live sales on live
        /// sheets in the range, leaving out items of type 4. Only sheets with at least one such
        /// item appear, because every join is an inner join. The rows are then regrouped in memory
        /// per sheet, per month and route, and over the whole range.
        /// </summary>
        public RepArticulosEntregadosPorHojaDeRuta ObtenerArticulosEntregadosPorHojaDeRuta(DateTime fechaDesde, DateTime fechaHasta, int? repartoId, int? repartidorId)
        {
            var filas = Consultar<ItemRepArticulosEntregadosPorHojaDeRutaDto>("SELECT h.id, i.articulo_id, a.nombreArticulo, a.codigoInterno, CAST(SUM(i.cantidad) AS INTEGER) AS cantidad, " +
                "CAST(SUM(i.precioUnitario * i.cantidad) AS REAL) AS precio, rp.nombreReparto, h.fechaRuta, strftime('%Y-%m', h.fechaRuta) AS periodo, h.reparto_id, h.repartidor_id, " +
                "us.nombreApellido AS repartidor FROM HojasDeRuta h JOIN Repartos rp ON rp.id = h.reparto_id LEFT JOIN Usuarios us ON us.id = h.repartidor_id " +
                "JOIN VentasEntregas v ON v.hojaRuta_id = h.id AND v.eliminada = 0 JOIN VIEW_ArticulosXVentasEntregas i ON i.ventaEntrega_id = v.id AND i.tipoItem_id <> 4 " +
                "JOIN Articulos a ON a.id = i.articulo_id WHERE h.eliminada = 0" + FiltroHojas() + " GROUP BY h.id, i.articulo_id ORDER BY h.fechaRuta, h.id",
                new { fechaDesde, fechaHasta, repartoId, repartidorId });
            // Regroups by article because a month group holds several sheets. Example: sheet 10
            // has 3 of article 5 and sheet 11 has 4 of article 5, both in the same month and
            // route, so that month's row shows article 5 with 7.
            Func<IEnumerable<ItemRepArticulosEntregadosPorHojaDeRutaDto>, List<CantidadEntregadaPorArticulo>> cantidades = g => g.GroupBy(x => x.articulo_id)
                .Select(a => new CantidadEntregadaPorArticulo { articulo_id = a.Key, cantidad = a.Sum(x => x.cantidad) }).ToList();
            // registros has one entry per sheet; the sheet's date, route and driver come from its
            // first row, which is the same for every row of one sheet.
            return new RepArticulosEntregadosPorHojaDeRuta
            {
                registros = filas.GroupBy(x => x.id).Select(g => new RegistroRepArticuloEntregado { periodo = g.First().periodo, fecha = g.First().fechaRuta,
                    nombreReparto = g.First().nombreReparto, reparto_id = g.First().reparto_id, repartidor_id = g.First().repartidor_id, repartidor = g.First().repartidor, cantidades = cantidades(g) }).ToList(),
                registrosPorPeriodo = filas.GroupBy(x => new { x.periodo, x.reparto_id }).Select(g => new RegistroRepArticuloEntregado { periodo = g.Key.periodo,
                    fecha = g.Min(x => x.fechaRuta), nombreReparto = g.First().nombreReparto, reparto_id = g.Key.reparto_id, cantidades = cantidades(g) }).ToList(),
                totales = cantidades(filas),
                articulos = filas.GroupBy(x => x.articulo_id).Select(g => new ItemArticulo { articulo_id = g.Key, nombreArticulo = g.First().nombreArticulo, codigoInterno = g.First().codigoInterno }).ToList()
            };
        }

        public byte[] ObtenerArticulosEntregadosPorHojaDeRutaExcel(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            var reporte = ObtenerArticulosEntregadosPorHojaDeRuta(fechaDesde, fechaHasta, repartoId, repartidorId);
            // One spreadsheet row per sheet and article. The name lookup cannot miss, because
            // articulos holds every article found in the rows.
            return Excel(reporte.registros.SelectMany(r => r.cantidades.Select(x => new { r.fecha, r.nombreReparto, r.repartidor,
                articulo = reporte.articulos.First(a => a.articulo_id == x.articulo_id).nombreArticulo, x.cantidad })));
        }

        public RepCajasDeReparto ObtenerCajaDiariaDeRepartosPorDia(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            // "WHERE 1 = 1" lets FiltroHojas, which starts with AND, be appended as is. The view
            // is aliased h because FiltroHojas refers to h.fechaRuta, h.reparto_id and
            // h.repartidor_id.
            var cajas = Consultar<RepCajaDiariaDeRepartoDto>("SELECT * FROM VIEW_CajasDiariasDeRepartos h WHERE 1 = 1" + FiltroHojas() + " ORDER BY h.fechaRuta, h.id",
                new { fechaDesde, fechaHasta, repartoId, repartidorId });
            // Adds the amounts of any set of daily cash records; the nullable amounts count as 0
            // when null. It is used once per month and route and once over all records.
            Func<IEnumerable<RepCajaDiariaDeRepartoDto>, RepCajaDiariaDeRepartoDto> sumar = g => new RepCajaDiariaDeRepartoDto
            {
                montoEnEfectivo = g.Sum(x => x.montoEnEfectivo ?? 0), montoEnCheques = g.Sum(x => x.montoEnCheques), montoEnDepositos = g.Sum(x => x.montoEnDepositos),
                montoEnRetenciones = g.Sum(x => x.montoEnRetenciones ?? 0), montoEfectivoDeclarado = g.Sum(x => x.montoEfectivoDeclarado), totalGastos = g.Sum(x => x.totalGastos),
                totalCobros = g.Sum(x => x.totalCobros ?? 0), diferenciaEnEfectivo = g.Sum(x => x.diferenciaEnEfectivo ?? 0), montoEnTarjeta = g.Sum(x => x.montoEnTarjeta ?? 0)
            };
            // Monthly records group by period and route; the date shown is the first sheet date of
            // the group.
            var mensuales = cajas.GroupBy(x => new { x.periodo, x.reparto_id }).Select(g =>
            {
                var caja = sumar(g);
                caja.periodo = g.Key.periodo; caja.reparto_id = g.Key.reparto_id; caja.nombreReparto = g.First().nombreReparto; caja.fechaRuta = g.Min(x => x.fechaRuta);
                return caja;
            }).ToList();
            // totales has only the amounts filled in: it carries no period, route or date.
            return new RepCajasDeReparto { cajasDiarias = cajas, cajasMensuales = mensuales, totales = sumar(cajas) };
        }

        public byte[] ObtenerCajaDiariaDeRepartosPorDiaExcel(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            // The Excel holds the daily records only, not the monthly ones or the totals.
            return Excel(ObtenerCajaDiariaDeRepartosPorDia(repartoId, repartidorId, fechaDesde, fechaHasta, currentSession).cajasDiarias);
        }

        public RepClientesDashboard ObtenerClientes(List<int> idsRepartos, List<int> idsPromotores, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados, List<int> idsZonas, List<int> idsCiudades, List<int> idsCondicionesIva, DateTime? fechaAltaDesde, DateTime? fechaAltaHasta, DateTime? fechaBajaDesde, DateTime? fechaBajaHasta, bool incluirGraficos, bool incluirLista)
        {
            // The clients keep no date of leaving (a client that leaves is set to the state Baja): fechaBaja* filter nothing
            var parametros = new DynamicParameters(new { fechaAltaDesde, fechaAltaHasta });
            // CLIENTES and its filters form the subquery q, so every appended " AND …" lands
            // inside it before the closing parenthesis. saldoFinal is invoice balance minus credit
            // in favour plus unbilled consumption: 1000 − 200 + 150 = 950. The day columns are
            // repeated under shorter names for the DTO.
            var sql = "SELECT q.*, q.fecghaUltimaEntrega AS fechaUtlimaEntrega, q.saldosConsumosPendientes AS consumosSinFacturar, q.saldoFacturas - q.creditoAFavor + q.saldosConsumosPendientes AS saldoFinal, " +
                "q.diaLunes AS lunes, q.diaMartes AS martes, q.diaMiercoles AS miercoles, q.diaJueves AS jueves, q.diaViernes AS viernes, q.diaSabado AS sabado, q.diaDomingo AS domingo FROM (" + CLIENTES +
                FiltrosDeClientes(parametros, idsRepartos, idsDiasDeVisitas, idsTipos, idsEstados) + En("c.promotor_id", idsPromotores, parametros) + En("c.zona_ids", idsZonas, parametros) +
                En("vc.ciudad_id", idsCiudades, parametros) + En("df.condicionIva_ids", idsCondicionesIva, parametros) +
                " AND (@fechaAltaDesde IS NULL OR date(c.fechaIngreso) >= date(@fechaAltaDesde)) AND (@fechaAltaHasta IS NULL OR date(c.fechaIngreso) <= date(@fechaAltaHasta))) q ORDER BY q.nombreCliente";
            // The query runs even when only the charts are wanted, since the charts count these
            // rows.
            var items = Consultar<RepClientesItem>(sql, parametros);
            // When incluirLista is false the list is returned as null, although the charts below
            // are still computed from it.
            var dashboard = new RepClientesDashboard { items = incluirLista ? items : null };
            if (incluirGraficos)
            {
                // Counts clients per value of the chosen field; a null value is counted under the
                // empty string, so clients without a route or zone form one "" bar.
                Func<Func<RepClientesItem, string>, List<RepDatoParaGrafico<int>>> contar = clave => items.GroupBy(x => clave(x) ?? "")
                    .Select(g => new RepDatoParaGrafico<int> { descripcion = g.Key, valor = g.Count() }).ToList();
                dashboard.cantidadPorTiposDeClientes = contar(x => x.tipoCliente);
                dashboard.cantidadPorCondicionesDeIva = contar(x => x.condicionIva);
                dashboard.cantidadPorEstados = contar(x => x.estadoCliente);
                dashboard.cantidadPorRepartos = contar(x => x.nombreReparto);
                dashboard.cantidadPorZonas = contar(x => x.zona);
                dashboard.cantidadPorCiudad = contar(x => x.nombreCiudad);
                dashboard.cantidadPorPromotores = contar(x => x.nombrePromotor);
                dashboard.clientesConDispensers = contar(x => x.cantidadDispensers > 0 ? "Con dispensers" : "Sin dispensers");
                dashboard.clientesConAbonos = contar(x => x.cantidadAbonos > 0 ? "Con abonos" : "Sin abonos");
                var dias = new[] { "Lunes", "Martes", "Miércoles", "Jueves", "Viernes", "Sábado", "Domingo" };
                var porDia = new Func<RepClientesItem, decimal?>[] { x => x.lunes, x => x.martes, x => x.miercoles, x => x.jueves, x => x.viernes, x => x.sabado, x => x.domingo };
                // A client counts for a weekday when it has a visit row for that day; a row with
                // order 0 still counts, because only a missing row leaves the value null.
                dashboard.cantidadPorDiaDeSemana = dias.Select((d, i) => new RepDatoParaGrafico<int> { descripcion = d, valor = items.Count(x => porDia[i](x).HasValue) }).ToList();
                // The key joins route and client type, e.g. "Norte - Familia"; a client without a
                // route gives " - Familia". The value is the sum of saldoFinal, with null as 0.
                dashboard.saldosPorRepartosPorTiposDeClientes = items.GroupBy(x => (x.nombreReparto ?? "") + " - " + x.tipoCliente)
                    .Select(g => new RepDatoParaGrafico<decimal> { descripcion = g.Key, valor = g.Sum(x => x.saldoFinal ?? 0) }).ToList();
                // Each route gets two values: first the clients whose state id is not 4, then
                // those whose state id is 4.
                dashboard.altasYBajasPorRepartos = items.GroupBy(x => x.nombreReparto ?? "").Select(g => new RepDatoParaGrafico<int> { descripcion = g.Key,
                    valores = new List<int> { g.Count(x => x.estadoCliente_ids != 4), g.Count(x => x.estadoCliente_ids == 4) } }).ToList();
            }
            return dashboard;
        }

        public byte[] ObtenerClientesExcel(List<int> idsRepartos, List<int> idsPromotores, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados, List<int> idsZonas, List<int> idsCiudades, List<int> idsCondicionesIva, DateTime? fechaAltaDesde, DateTime? fechaAltaHasta, DateTime? fechaBajaDesde, DateTime? fechaBajaHasta)
        {
            // Charts are turned off and the list on, so items is never null here.
            return Excel(ObtenerClientes(idsRepartos, idsPromotores, idsDiasDeVisitas, idsTipos, idsEstados, idsZonas, idsCiudades, idsCondicionesIva, fechaAltaDesde, fechaAltaHasta,
                fechaBajaDesde, fechaBajaHasta, false, true).items);
        }

        /// <summary>
        /// Commissions on the articles delivered: the article's commission for families (client type 1) or companies, on the sales
        /// less the deduction percentage.
        /// </summary>
        public DashboardComisiones ObtenerComisiones(DateTime desde, DateTime hasta, List<int> idsRepartos, List<int> idsRepartidores, decimal porcentajeDeduccion)
        {
            // VENTAS also references @repartidorId and @repartoId, so they are passed as null to
            // turn those single-value filters off; the lists below filter instead.
            var parametros = new DynamicParameters(new { fechaDesde = desde, fechaHasta = hasta, repartidorId = (int?)null, repartoId = (int?)null });
            // The commission percentage depends on the client: client type 1 takes the article's
            // comisionFamilia, any other type takes comisionEmpresa. subtotal is rounded to cents
            // in SQL.
            var detalles = Consultar<DetalleComision>("SELECT u.nombreApellido AS repartidor, v.repartidor_id AS repartidorId, r.nombreReparto AS reparto, IFNULL(r.id, 0) AS repartoId, " +
                "v.cliente_id AS clienteId, c.nombreCliente AS cliente, i.articulo_id AS articuloId, a.nombreArticulo AS articulo, v.fechaVenta AS fecha, i.cantidad, i.precioUnitario, " +
                "CAST(ROUND(i.precioUnitario * i.cantidad, 2) AS REAL) AS subtotal, CASE c.tipoCliente_ids WHEN 1 THEN a.comisionFamilia ELSE a.comisionEmpresa END AS porcentajeComision, " +
                "t.valorTexto AS tipoCliente " + VENTAS +
                En("r.id", idsRepartos, parametros) + En("v.repartidor_id", idsRepartidores, parametros) + " ORDER BY v.fechaVenta, i.id", parametros);
            // Example: porcentajeDeduccion 10 gives a factor of 0.9; a line of 1000 at a 5%
            // commission gives 1000 × 0.9 × 5 / 100 = 45.00.
            var factor = 1 - porcentajeDeduccion / 100;
            foreach (var d in detalles)
                d.importeComision = Math.Round(d.subtotal * factor * d.porcentajeComision / 100, 2);
            // The net amount rounds the group's summed subtotal times the factor once, while the
            // commission adds the per-line rounded amounts. The two can therefore differ by a cent
            // from net × percentage.
            Func<IEnumerable<DetalleComision>, ItemsComisiones> item = g => new ItemsComisiones
            {
                articuloId = g.First().articuloId, articulo = g.First().articulo, tipoCliente = g.First().tipoCliente, porcentajeComision = g.First().porcentajeComision,
                entregasBrutas = g.Sum(x => x.subtotal), entregasNetas = Math.Round(g.Sum(x => x.subtotal) * factor, 2), comisionPorEntregas = g.Sum(x => x.importeComision), detalles = g.ToList()
            };
            Func<List<ItemsComisiones>, TotalComisiones> total = l => new TotalComisiones
            {
                totalBruto = l.Sum(x => x.entregasBrutas), totalNeto = l.Sum(x => x.entregasNetas), totalComisiones = l.Sum(x => x.comisionPorEntregas)
            };
            // The key holds client type and percentage as well, so one article gives a separate
            // row per driver, client type and percentage.
            var porRepartidor = detalles.GroupBy(x => new { x.repartidorId, x.articuloId, x.tipoCliente, x.porcentajeComision }).Select(g =>
            {
                var i = item(g); i.repartidorId = g.Key.repartidorId; i.repartidor = g.First().repartidor; return i;
            }).ToList();
            var porReparto = detalles.GroupBy(x => new { x.repartoId, x.articuloId, x.tipoCliente, x.porcentajeComision }).Select(g =>
            {
                var i = item(g); i.repartoId = g.Key.repartoId; i.reparto = g.First().reparto; return i;
            }).ToList();
            // Both views count every sale line exactly once, so their gross and commission totals
            // are equal; the net totals can differ by cents, because each group rounds its own net
            // amount.
            return new DashboardComisiones { itemsPorRepartidores = porRepartidor, itemsPorRepartos = porReparto, totalPorRepartidor = total(porRepartidor), totalPorReparto = total(porReparto) };
        }

        public byte[] ObtenerComisionesExcel(DateTime desde, DateTime hasta, List<int> idsRepartos, List<int> idsRepartidores, decimal porcentajeDeduccion)
        {
            // The spreadsheet has only the per-driver rows, with no per-route rows and no totals.
            return Excel(ObtenerComisiones(desde, hasta, idsRepartos, idsRepartidores, porcentajeDeduccion).itemsPorRepartidores.Select(x => new { x.repartidor, x.articulo, x.tipoCliente,
                x.entregasBrutas, x.entregasNetas, x.porcentajeComision, x.comisionPorEntregas }));
        }

        public DetalleDeCajaDeReparto ObtenerDetalleDeCajaDeReparto(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            // One connection serves all six queries, and it is also passed to
            // Repository_Liquidaciones.ObtenerRetenciones.
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The sheet's total collected is read first; no row, or a null total, throws
                // before the detail is read, and the value is handed to ObtenerRetenciones.
                var cobros = conexion.ExecuteScalar<decimal?>("SELECT totalCobros FROM VIEW_CajasDiariasDeRepartos WHERE id = @hojaDeRutaId", new { hojaDeRutaId });
                if (cobros == null)
                    throw new Exception("No existe la hoja de ruta " + hojaDeRutaId);
                return new DetalleDeCajaDeReparto
                {
                    cheques = conexion.Query<VIEW_Cheques_DTO>("SELECT * FROM VIEW_Cheques WHERE hojaDeRuta_id = @hojaDeRutaId ORDER BY id", new { hojaDeRutaId }).ToList(),
                    depositos = conexion.Query<VIEW_Depositos_DTO>("SELECT * FROM VIEW_Depositos WHERE hojaDeRuta_id = @hojaDeRutaId ORDER BY id", new { hojaDeRutaId }).ToList(),
                    retenciones = Repository_Liquidaciones.ObtenerRetenciones(conexion, hojaDeRutaId, cobros.Value),
                    gastos = conexion.Query<VIEW_GastosRepartoDto>("SELECT * FROM VIEW_GastosReparto WHERE hojaDeRuta_id = @hojaDeRutaId ORDER BY id", new { hojaDeRutaId }).ToList(),
                    billetes = conexion.Query<VIEW_DeclaracionesEfectivo_DTO>("SELECT * FROM VIEW_DeclaracionesEfectivo WHERE hojaDeRuta_id = @hojaDeRutaId ORDER BY valorNominal DESC", new { hojaDeRutaId }).ToList()
                };
            }
        }

        /// <summary>
        /// Container movements per route sheet, per month and route, and in total, for live sheets
        /// in the range. The union of loans or returns and stock requests is joined to its sheet
        /// through the column hoja. Only sheets with at least one movement appear.
        /// </summary>
        public RepEnvasesPorHojaDeRuta ObtenerEnvasesPorHojaDeRuta(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            // Loans (tipoEvento_ids 1) and returns (0) of containers, those counted at the client (relevamiento, 2), and stock requests (3 up, 4 down)
            var filas = Consultar<FilaEnvase>("SELECT e.*, h.fechaRuta, h.id AS hojaDeRuta_id, strftime('%Y-%m', h.fechaRuta) AS periodo, us.nombreApellido, " +
                "h.repartidor_id, h.reparto_id, rp.nombreReparto, a.codigoInterno, a.nombreArticulo, a.controlableEnPlaya FROM HojasDeRuta h JOIN Repartos rp ON rp.id = h.reparto_id " +
                "LEFT JOIN Usuarios us ON us.id = h.repartidor_id JOIN (SELECT id, hojaDeRuta_id AS hoja, articulo_id, cantidad, CASE WHEN esPorRelevamiento = 1 THEN 2 ELSE tipoAccion_ids END AS tipoEvento_ids, " +
                "NULL AS motivoSolicitudDeStock_ids FROM PrestamosDevoluciones WHERE eliminado = 0 UNION ALL SELECT id, hojaDeRuta_id, articulo_id, cantidad, CASE WHEN tipoSolicitud_ids = 1 THEN 3 ELSE 4 END, " +
                "motivoDeSolicitud_ids FROM SolicitudesDeStock) e ON e.hoja = h.id JOIN Articulos a ON a.id = e.articulo_id WHERE h.eliminada = 0" + FiltroHojas() + " ORDER BY h.fechaRuta, h.id",
                new { fechaDesde, fechaHasta, repartoId, repartidorId });
            // Sums the quantities of each article by event type; a type with no rows gives 0.
            // Example: an article lent 5 and 3 times and returned 2 gives prestados 8 and
            // devueltos 2.
            Func<IEnumerable<FilaEnvase>, List<AgrupadorDeCantidadesDeEnvases>> cantidades = g => g.GroupBy(x => x.articulo_id).Select(a => new AgrupadorDeCantidadesDeEnvases
            {
                articulo_id = a.Key, prestados = a.Where(x => x.tipoEvento_ids == 1).Sum(x => x.cantidad), devueltos = a.Where(x => x.tipoEvento_ids == 0).Sum(x => x.cantidad),
                relevados = a.Where(x => x.tipoEvento_ids == 2).Sum(x => x.cantidad), solicitudesStockAlta = a.Where(x => x.tipoEvento_ids == 3).Sum(x => x.cantidad),
                solicitudesStockBaja = a.Where(x => x.tipoEvento_ids == 4).Sum(x => x.cantidad)
            }).ToList();
            return new RepEnvasesPorHojaDeRuta
            {
                articulos = filas.GroupBy(x => x.articulo_id).Select(g => new ItemArticulo { articulo_id = g.Key, nombreArticulo = g.First().nombreArticulo, codigoInterno = g.First().codigoInterno }).ToList(),
                registros = filas.GroupBy(x => x.hojaDeRuta_id).Select(g => new RegistroRepEnvase { periodo = g.First().periodo, fecha = g.First().fechaRuta, nombreReparto = g.First().nombreReparto,
                    reparto_id = g.First().reparto_id, repartidor_id = g.First().repartidor_id, repartidor = g.First().nombreApellido, cantidades = cantidades(g) }).ToList(),
                registrosPorPeriodo = filas.GroupBy(x => new { x.periodo, x.reparto_id }).Select(g => new RegistroRepEnvase { periodo = g.Key.periodo, fecha = g.Min(x => x.fechaRuta),
                    nombreReparto = g.First().nombreReparto, reparto_id = g.Key.reparto_id, cantidades = cantidades(g) }).ToList(),
                totales = cantidades(filas)
            };
        }

        public byte[] ObtenerEnvasesPorHojaDeRutaExcel(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            var reporte = ObtenerEnvasesPorHojaDeRuta(repartoId, repartidorId, fechaDesde, fechaHasta, currentSession);
            // One spreadsheet row per sheet and article, with the five movement counts as columns.
            return Excel(reporte.registros.SelectMany(r => r.cantidades.Select(x => new { r.fecha, r.nombreReparto, r.repartidor,
                articulo = reporte.articulos.First(a => a.articulo_id == x.articulo_id).nombreArticulo, x.prestados, x.devueltos, x.relevados, x.solicitudesStockAlta, x.solicitudesStockBaja })));
        }

        /// <summary>
        /// The vouchers whose e-mail failed (EnviadoConError) in the dates, one row per voucher with its failed e-mails.
        /// </summary>
        public List<RepComprobanteEnviadoPorMail> ObtenerErroresDeEnviosDeEmails(DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            // An end date at midnight is widened to one tick before the next midnight, so that
            // whole day is included; an end date with a time is used as given.
            var hasta = fechaHasta.TimeOfDay == TimeSpan.Zero ? fechaHasta.AddDays(1).AddTicks(-1) : fechaHasta;
            // Every e-mail in the error state is loaded from the MongoDB repository, and the date
            // range is applied in memory to FechaCreado.
            var emails = new MongoDb.Repositories.RepositoryEmails().ObtenerPorEstado(EstadoDeEmail.EnviadoConError).Where(x => x.FechaCreado >= fechaDesde && x.FechaCreado <= hasta).ToList();
            var resultado = new List<RepComprobanteEnviadoPorMail>();
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // E-mails about the same voucher share a key, made of the first entity's type as a
                // number, a colon and its id, and so form one row. An e-mail without entities
                // forms a row of its own, keyed by its _id.
                foreach (var grupo in emails.GroupBy(x => x.Entidades != null && x.Entidades.Any() ? (int)x.Entidades[0].Entidad + ":" + x.Entidades[0].IdEntidad : x._id))
                {
                    // The first e-mail of the group supplies the client, the subject and the date
                    // shown for the row.
                    var email = grupo.First();
                    var entidad = email.Entidades != null && email.Entidades.Any() ? email.Entidades[0] : null;
                    var fila = new RepComprobanteEnviadoPorMail
                    {
                        comprobante = entidad == null ? email.Asunto : entidad.Entidad + " " + entidad.IdEntidad, idCliente = email.ClienteId ?? 0, fechaComprobante = email.FechaCreado,
                        tipoComprobante = entidad == null ? 0 : (int)entidad.Entidad, idComprobante = entidad?.IdEntidad ?? 0,
                        emails = grupo.Select(x => new EmailDeComprobanteEnviado { idEmail = x._id, creado = x.FechaCreado, enviado = x.FechaEnviado == DateTime.MinValue ? (DateTime?)null : x.FechaEnviado,
                            estado = x.Estado }).ToList()
                    };
                    // For an invoice the entity label is replaced by its type and number, falling
                    // back to the invoice id when there is no number, and the date by the invoice
                    // date. An invoice id not found in VIEW_Facturas keeps the label.
                    if (entidad != null && entidad.Entidad == EntidadesDeEmail.Factura)
                    {
                        // Dapper binds @IdEntidad from the entity object's property of that name.
                        var factura = conexion.QueryFirstOrDefault("SELECT tipoFactura, nroFactura, fechaFactura, fechaEntregadaEmail FROM VIEW_Facturas WHERE id = @IdEntidad", entidad);
                        if (factura != null)
                        {
                            fila.comprobante = factura.tipoFactura + " " + (factura.nroFactura ?? entidad.IdEntidad.ToString());
                            // Convert with the invariant culture reads the dynamic column whether
                            // it arrives as a DateTime or as text.
                            fila.fechaComprobante = Convert.ToDateTime(factura.fechaFactura, CultureInfo.InvariantCulture);
                        }
                    }
                    // Dapper binds @idCliente from the row itself; a client id of 0 matches no
                    // client and leaves the name null.
                    fila.cliente = conexion.ExecuteScalar<string>("SELECT nombreCliente FROM Clientes WHERE id = @idCliente", fila);
                    // Max over nullable dates skips nulls, so the row shows the latest send, or
                    // null when no e-mail of the group was sent.
                    fila.fechaEnviado = fila.emails.Max(x => x.enviado);
                    resultado.Add(fila);
                }
            }
            return resultado;
        }

        public EstadoDeCuentaDeCliente ObtenerEstadosDeCuentas(List<int> idsRepartos, List<int> idsTiposClientes, List<int> idsDiasDeSemana, List<int> idsEstados, int? diasUltimaEntrega, int? diasUltimoCobro, bool? soloConSaldo)
        {
            // diasUltimaEntrega / diasUltimoCobro: clients with no delivery (or collection) in that many days
            var parametros = new DynamicParameters(new { diasUltimaEntrega, diasUltimoCobro, hoy = Misc.DateNow() });
            // saldoTotal is invoice balance plus unbilled consumption minus credit in favour.
            // julianday subtraction gives days with a fraction: with diasUltimaEntrega 30, a last
            // delivery 30.5 days ago passes and one 29.9 days ago does not. A client with no
            // delivery or collection at all always passes its filter.
            var items = Consultar<ItemEstadoDeCuentaDeCliente>("SELECT q.*, q.cliente_id AS clienteId, q.nombreReparto AS reparto, q.estadoCliente AS estado, q.tipoCliente AS tipo, " +
                "q.saldoFacturas + q.saldosConsumosPendientes - q.creditoAFavor AS saldoTotal FROM (" + CLIENTES + FiltrosDeClientes(parametros, idsRepartos, idsDiasDeSemana, idsTiposClientes, idsEstados) +
                ") q WHERE (@diasUltimaEntrega IS NULL OR q.fecghaUltimaEntrega IS NULL OR julianday(@hoy) - julianday(q.fecghaUltimaEntrega) >= @diasUltimaEntrega) " +
                "AND (@diasUltimoCobro IS NULL OR q.fechaUltimoCobro IS NULL OR julianday(@hoy) - julianday(q.fechaUltimoCobro) >= @diasUltimoCobro) ORDER BY q.nombreCliente", parametros);
            // Applied in memory after the query; any nonzero balance stays, including a negative
            // one.
            if (soloConSaldo == true)
                items = items.Where(x => x.saldoTotal != 0).ToList();
            return new EstadoDeCuentaDeCliente { items = items };
        }

        public byte[] ObtenerEstadosDeCuentasExcel(List<int> idsRepartos, List<int> idsTiposClientes, List<int> idsDiasDeSemana, List<int> idsEstados, int? diasUltimaEntrega, int? diasUltimoCobro, bool? soloConSaldo)
        {
            // The Excel renames fecghaUltimaEntrega to fechaUltimaEntrega in its column.
            return Excel(ObtenerEstadosDeCuentas(idsRepartos, idsTiposClientes, idsDiasDeSemana, idsEstados, diasUltimaEntrega, diasUltimoCobro, soloConSaldo).items.Select(x => new { x.clienteId,
                x.nombreCliente, x.tipo, x.reparto, x.estado, x.condicionIva, x.limiteFacturas, x.limiteSaldoPermitido, x.cantidadFacturas, x.saldoFacturas, x.saldosConsumosPendientes, x.creditoAFavor,
                x.saldoTotal, x.fechaUltimoCobro, fechaUltimaEntrega = x.fecghaUltimaEntrega }));
        }

        public List<REP_Facturas_DTO> ObtenerFacturas(DateTime? fechaCreacionDesde, DateTime? fechaCreacionHasta, DateTime? fechaVencimientoDesde, DateTime? fechaVencimientoHasta, int? clienteId, int? estadoFactura, bool esFacturaElectronica, CurrentSession_DTO currentSession)
        {
            // esFacturaElectronica selects invoices by facturarAfip. Each other filter is off when
            // null, and dates compare by day only.
            return Consultar<REP_Facturas_DTO>("SELECT * FROM VIEW_Facturas WHERE eliminada = 0 AND facturarAfip = @esFacturaElectronica " +
                "AND (@fechaCreacionDesde IS NULL OR date(fechaFactura) >= date(@fechaCreacionDesde)) AND (@fechaCreacionHasta IS NULL OR date(fechaFactura) <= date(@fechaCreacionHasta)) " +
                "AND (@fechaVencimientoDesde IS NULL OR date(fechaVencimiento1) >= date(@fechaVencimientoDesde)) AND (@fechaVencimientoHasta IS NULL OR date(fechaVencimiento1) <= date(@fechaVencimientoHasta)) " +
                "AND (@clienteId IS NULL OR cliente_id = @clienteId) AND (@estadoFactura IS NULL OR estadoFactura_ids = @estadoFactura) ORDER BY fechaFactura, id",
                new { fechaCreacionDesde, fechaCreacionHasta, fechaVencimientoDesde, fechaVencimientoHasta, clienteId, estadoFactura, esFacturaElectronica });
        }

        public RepGestionesPorHojaDeRuta ObtenerGestionesPorHojaDeRuta(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            // FiltroHojas takes the dates, route and driver; the hojaDeRutaId in the object is not
            // referenced by that filter.
            return Gestiones(FiltroHojas(), new { fechaDesde, fechaHasta, repartoId, repartidorId, hojaDeRutaId = (long?)null });
        }

        public RepGestionesPorHojaDeRuta ObtenerGestionesPorHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            // A single sheet by id, with no date filter; an unknown or deleted id gives empty
            // lists and zero counts.
            return Gestiones(" AND h.id = @hojaDeRutaId", new { hojaDeRutaId });
        }

        public byte[] ObtenerGestionesPorHojaDeRutaExcel(int? repartoId, int? repartidorId, DateTime fechaDesde, DateTime fechaHasta, CurrentSession_DTO currentSession)
        {
            return Excel(ObtenerGestionesPorHojaDeRuta(repartoId, repartidorId, fechaDesde, fechaHasta, currentSession).registros);
        }

        public List<VIEW_LibroAfip_DTO> ObtenerLibroIVA(DateTime fechaDesde, DateTime fechaHasta, int? clienteId, CurrentSession_DTO currentSession)
        {
            // BETWEEN on date() includes both the first and the last day whole.
            return Consultar<VIEW_LibroAfip_DTO>("SELECT * FROM VIEW_LibroAfip WHERE date(fecha) BETWEEN date(@fechaDesde) AND date(@fechaHasta) AND (@clienteId IS NULL OR cliente_id = @clienteId) " +
                "ORDER BY fecha, id", new { fechaDesde, fechaHasta, clienteId });
        }

        /// <summary>
        /// The VAT sales book of a billing centre for a month (periodo "MM/yyyy", "yyyy-MM" or "yyyyMM"): its vouchers, a credit note
        /// subtracting, and the totals per IVA condition of the client.
        /// </summary>
        public RepComprobantesFiscales ObtenerLibroIva(string periodo, int centroDeFacturacionId)
        {
            // Periodo returns the first day of the month, and LibroDelCentro takes that month up
            // to the next month's first day.
            var desde = Periodo(periodo);
            var centro = Consultar<VIEW_CentrosDeFacturacion_DTO>("SELECT * FROM VIEW_CentrosDeFacturacion WHERE id = @centroDeFacturacionId", new { centroDeFacturacionId }).FirstOrDefault();
            if (centro == null)
                throw new Exception("No existe el centro de facturación " + centroDeFacturacionId);
            var items = LibroDelCentro(desde, centroDeFacturacionId).Select(x =>
            {
                // Vouchers for which EsNotaDeCredito is true enter with every amount negated, so
                // the totals net them out: an invoice of 1210 and a credit note of 121 total 1089.
                var signo = EsNotaDeCredito(x.tipoComprobanteAfip_id) ? -1 : 1;
                return new RepComprobantesFiscalesItem
                {
                    fechaComprobante = x.fecha, razonSocial = x.razonSocial ?? x.nombreCliente, tipoDeDocumentoAfip = string.IsNullOrEmpty(x.cuit) ? 96 : 80, documento = x.documentoUnificado,
                    condicionIva = x.condicionIVA, tipoCobrobanteAfip = x.tipoComprobanteAfip_id ?? 0, nroComprobante = (x.puntoDeVenta ?? 0).ToString("0000") + "-" + (x.numeroComprobante ?? 0).ToString("00000000"),
                    tipoComprobante = x.descripcionComprobante, totalComprobante = signo * x.montoTotal, otrosImpuestos = 0, gravado = signo * (x.montoGravado ?? 0), iva = signo * (x.iva ?? 0),
                    excento = signo * (x.montoExento ?? 0)
                };
            }).ToList();
            // neto is exento plus gravado; the same function builds each IVA condition's line and
            // the grand "Total".
            Func<IEnumerable<RepComprobantesFiscalesItem>, string, RepComprobantesFiscalesTotal> total = (g, condicion) => new RepComprobantesFiscalesTotal { condicionIva = condicion, excento = g.Sum(x => x.excento), gravado = g.Sum(x => x.gravado), iva = g.Sum(x => x.iva),
                neto = g.Sum(x => x.excento + x.gravado), total = g.Sum(x => x.totalComprobante) };
            return new RepComprobantesFiscales
            {
                razonSocialEmpresa = centro.razonSocial, condicionIvaEmpresa = centro.condicionIva, cuitEmpresa = centro.cuit, periodo = desde.ToString("MM/yyyy"), items = items,
                totales = items.GroupBy(x => x.condicionIva ?? "").Select(g => total(g, g.Key)).ToList(), total = total(items, "Total")
            };
        }

        public byte[] ObtenerLibroIvaExcel(string periodo, int centroDeFacturacionId)
        {
            return Excel(ObtenerLibroIva(periodo, centroDeFacturacionId).items);
        }

        public string ObtenerLibroIvaPdf(string periodo, int folio, string libro, int centroDeFacturacionId)
        {
            var reporte = ObtenerLibroIva(periodo, centroDeFacturacionId);
            // The header row is first; every voucher row follows, then one total row per IVA
            // condition and the grand total last.
            var tabla = new List<string[]> { new[] { "Fecha", "Comprobante", "Número", "Cliente", "Documento", "Condición IVA", "Gravado", "Exento", "IVA", "Total" } };
            tabla.AddRange(reporte.items.Select(x => new[] { x.fechaComprobante.ToString("dd/MM/yyyy"), x.tipoComprobante, x.nroComprobante, x.razonSocial, x.documento, x.condicionIva,
                DocumentosPdf.Importe(x.gravado), DocumentosPdf.Importe(x.excento), DocumentosPdf.Importe(x.iva), DocumentosPdf.Importe(x.totalComprobante) }));
            tabla.AddRange(reporte.totales.Concat(new[] { reporte.total }).Select(x => new[] { "", "", "", "Total " + x.condicionIva, "", "", DocumentosPdf.Importe(x.gravado),
                DocumentosPdf.Importe(x.excento), DocumentosPdf.Importe(x.iva), DocumentosPdf.Importe(x.total) }));
            // The name holds only the centre and month, so a later PDF of the same centre and
            // month overwrites the earlier one. folio and libro appear only in the title.
            var ruta = Path.Combine(DocumentosPdf.Carpeta("Temp"), "LibroIva_" + centroDeFacturacionId + "_" + Periodo(periodo).ToString("yyyyMM") + ".pdf");
            DocumentosPdf.Escribir(ruta, "Libro IVA Ventas " + libro + " - Folio " + folio, new[] { reporte.razonSocialEmpresa + " - CUIT " + reporte.cuitEmpresa + " - " + reporte.condicionIvaEmpresa,
                "Período: " + reporte.periodo }, tabla);
            // The path is returned and the file stays under Temp, unlike
            // ObtenerReporteDeCuentaCorriente, which reads its PDF back and deletes it.
            return ruta;
        }

        /// <summary>
        /// Per driver and route sheet, what was loaded at the departure yard check against what was sold, lent and returned and what came
        /// back at the return check: a shortage (faltante) or surplus (sobrante) per article; returnable containers full, empty and failed.
        /// </summary>
        public RepLiquidacionDashboard ObtenerLiquidacionDeArticulosEnvases(DateTime desde, DateTime hasta, List<int> idsRepartidores)
        {
            // One row per live sheet in the range and per article on any yard check of that sheet.
            // Event 1 fills the Salida columns and event 2 the Entrada ones. esEnvase is SQLite's
            // 0/1 for tipoEnvase_ids = 1. prestados nets loans (tipoAccion 1) against the rest and
            // leaves out counts at the client. Each sum is 0 when there is nothing.
            var parametros = new DynamicParameters(new { desde, hasta });
            // The driver filter goes through En, so it only applies when idsRepartidores has
            // values.
            var filas = Consultar<FilaLiquidacion>("SELECT h.id AS hojaDeRuta_id, h.fechaRuta AS fecha, h.reparto_id, rp.nombreReparto AS reparto, IFNULL(h.repartidor_id, 0) AS repartidor_id, " +
                "us.nombreApellido AS repartidor, a.id AS articulo_id, a.nombreArticulo AS articulo, a.tipoEnvase_ids = 1 AS esEnvase, " +
                "IFNULL((SELECT SUM(x.cantidadLlenos) FROM VIEW_ArticulosXControlDePlaya x WHERE x.hojaDeRuta_id = h.id AND x.articulo_id = a.id AND x.tipoEvento_ids = 1), 0) AS llenosSalida, " +
                "IFNULL((SELECT SUM(x.cantidadVacios) FROM VIEW_ArticulosXControlDePlaya x WHERE x.hojaDeRuta_id = h.id AND x.articulo_id = a.id AND x.tipoEvento_ids = 1), 0) AS vaciosSalida, " +
                "IFNULL((SELECT SUM(x.cantidadFallados) FROM VIEW_ArticulosXControlDePlaya x WHERE x.hojaDeRuta_id = h.id AND x.articulo_id = a.id AND x.tipoEvento_ids = 1), 0) AS falladosSalida, " +
                "IFNULL((SELECT SUM(x.cantidadLlenos) FROM VIEW_ArticulosXControlDePlaya x WHERE x.hojaDeRuta_id = h.id AND x.articulo_id = a.id AND x.tipoEvento_ids = 2), 0) AS llenosEntrada, " +
                "IFNULL((SELECT SUM(x.cantidadVacios) FROM VIEW_ArticulosXControlDePlaya x WHERE x.hojaDeRuta_id = h.id AND x.articulo_id = a.id AND x.tipoEvento_ids = 2), 0) AS vaciosEntrada, " +
                "IFNULL((SELECT SUM(x.cantidadFallados) FROM VIEW_ArticulosXControlDePlaya x WHERE x.hojaDeRuta_id = h.id AND x.articulo_id = a.id AND x.tipoEvento_ids = 2), 0) AS falladosEntrada, " +
                "IFNULL((SELECT SUM(i.cantidad) FROM VIEW_ArticulosXVentasEntregas i WHERE i.hojaRuta_id = h.id AND i.articulo_id = a.id AND i.tipoItem_id <> 4), 0) AS vendidos, " +
                "IFNULL((SELECT SUM(CASE p.tipoAccion_ids WHEN 1 THEN p.cantidad ELSE -p.cantidad END) FROM PrestamosDevoluciones p WHERE p.hojaDeRuta_id = h.id AND p.articulo_id = a.id " +
                "AND p.eliminado = 0 AND p.esPorRelevamiento = 0), 0) AS prestados, " +
                "IFNULL((SELECT SUM(d.cantidadDevuelta) FROM Devoluciones d WHERE d.hojaDeRuta_id = h.id AND d.articulo_id = a.id), 0) AS devueltos " +
                "FROM HojasDeRuta h JOIN Repartos rp ON rp.id = h.reparto_id LEFT JOIN Usuarios us ON us.id = h.repartidor_id JOIN Articulos a ON a.id IN (SELECT x.articulo_id FROM " +
                "ArticulosXControlDePlaya x JOIN ControlesDePlaya k ON k.id = x.controlDePlaya_id WHERE k.hojaDeRuta_id = h.id) WHERE h.eliminada = 0 AND date(h.fechaRuta) BETWEEN date(@desde) AND date(@hasta)" +
                En("h.repartidor_id", idsRepartidores, parametros) + " ORDER BY h.fechaRuta, h.id, a.id", parametros);
            // A positive difference is a shortage and a negative one a surplus, and the other side
            // is 0. Example: 20 full out, 12 sold and 5 full back gives 3 missing; with 9 back the
            // difference is −1 and gives 1 surplus.
            Func<int, ResultadoItemArticuloEnvase> resultado = diferencia => new ResultadoItemArticuloEnvase { cantidadFaltante = Math.Max(diferencia, 0), cantidadSobrante = Math.Max(-diferencia, 0) };
            // Non-container articles are balanced on full units only.
            var articulos = filas.Where(x => !x.esEnvase).Select(x => Copiar(x, new RepLiquidacioArticulo { resultado = resultado(x.llenosSalida - x.vendidos - x.llenosEntrada) })).ToList();
            // A full container delivered comes back empty unless it was lent; a returned (failed) article comes back as failed
            var envases = filas.Where(x => x.esEnvase).Select(x => Copiar(x, new RepLiquidacioEnvase
            {
                llenos = resultado(x.llenosSalida - x.vendidos - x.llenosEntrada), vacios = resultado(x.vaciosSalida + x.vendidos - x.prestados - x.vaciosEntrada),
                fallados = resultado(x.falladosSalida + x.devueltos - x.falladosEntrada)
            })).ToList();
            // Summaries add shortages and surpluses separately per driver and article, without
            // netting: 2 missing on one sheet and 2 over on another shows 2 and 2. Copiar takes
            // the date, sheet and route of the group's first row.
            return new RepLiquidacionDashboard
            {
                itemsArticulos = articulos, itemsEnvases = envases,
                resumenArticulos = articulos.GroupBy(x => new { x.repartidor_id, x.articulo_id }).Select(g => Copiar(g.First(), new RepLiquidacioArticulo { resultado = new ResultadoItemArticuloEnvase
                    { cantidadFaltante = g.Sum(x => x.resultado.cantidadFaltante), cantidadSobrante = g.Sum(x => x.resultado.cantidadSobrante) } })).ToList(),
                resumenEnvases = envases.GroupBy(x => new { x.repartidor_id, x.articulo_id }).Select(g => Copiar(g.First(), new RepLiquidacioEnvase
                {
                    llenos = Sumar(g.Select(x => x.llenos)), vacios = Sumar(g.Select(x => x.vacios)), fallados = Sumar(g.Select(x => x.fallados))
                })).ToList()
            };
        }

        /// <summary>
        /// The Excel of the settlements: a row per route sheet and article.
        /// </summary>
        public byte[] ObtenerLiquidacionDeArticulosEnvasesExcel(DateTime desde, DateTime hasta, List<int> idsRepartidores)
        {
            var reporte = ObtenerLiquidacionDeArticulosEnvases(desde, hasta, idsRepartidores);
            // Article rows carry zero container columns so that both anonymous types have the same
            // property names, types and order, which makes them one type that Concat accepts.
            return Excel(reporte.itemsArticulos.Select(x => new { x.fecha, x.hojaDeRuta_id, x.reparto, x.repartidor, x.articulo, faltante = x.resultado.cantidadFaltante, sobrante = x.resultado.cantidadSobrante,
                vaciosFaltante = 0, vaciosSobrante = 0, falladosFaltante = 0, falladosSobrante = 0 }).Concat(reporte.itemsEnvases.Select(x => new { x.fecha, x.hojaDeRuta_id, x.reparto, x.repartidor,
                x.articulo, faltante = x.llenos.cantidadFaltante, sobrante = x.llenos.cantidadSobrante, vaciosFaltante = x.vacios.cantidadFaltante, vaciosSobrante = x.vacios.cantidadSobrante,
                falladosFaltante = x.fallados.cantidadFaltante, falladosSobrante = x.fallados.cantidadSobrante })));
        }

        /// <summary>
        /// The alerts of the clients of a route sheet: containers they owe and invoices past due, as a PDF under Archivos/Temp.
        /// </summary>
        public string ObtenerPdfAlertasClientesHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Read as dynamic: no row throws, otherwise only the route name and the date are
                // used.
                var hoja = conexion.QueryFirstOrDefault("SELECT nombreReparto, fechaRuta FROM VIEW_HojasDeRutas WHERE id = @hojaDeRutaId", new { hojaDeRutaId });
                if (hoja == null)
                    throw new Exception("No existe la hoja de ruta " + hojaDeRutaId);
                var tabla = new List<string[]> { new[] { "Orden", "Cliente", "Domicilio", "Alerta" } };
                // One line per debt: each container owed, and each unpaid invoice whose first due
                // date is before today, so a client can have several lines. ORDER BY 1, 2 sorts by
                // the client's order on the sheet, then by client id.
                tabla.AddRange(conexion.Query("SELECT x.orden, x.cliente_id, c.nombreCliente, c.domicilioCompleto, 'Adeuda ' || p.cantidadAdeudada || ' ' || p.nombreArticulo AS alerta " +
                    "FROM ClientesXHojasDeRuta x JOIN VIEW_Clientes c ON c.cliente_id = x.cliente_id JOIN VIEW_PrestamosDeEnvasesAcumulado p ON p.cliente_id = x.cliente_id AND p.cantidadAdeudada > 0 " +
                    "WHERE x.hojaDeRuta_id = @hojaDeRutaId UNION ALL SELECT x.orden, x.cliente_id, c.nombreCliente, c.domicilioCompleto, 'Factura ' || IFNULL(f.nroFactura, f.id) || ' vencida el ' || " +
                    "strftime('%d/%m/%Y', f.fechaVencimiento1) || ', saldo ' || printf('%.2f', f.saldoPendiente) FROM ClientesXHojasDeRuta x JOIN VIEW_Clientes c ON c.cliente_id = x.cliente_id " +
                    "JOIN VIEW_Facturas f ON f.cliente_id = x.cliente_id AND f.eliminada = 0 AND f.saldoPendiente > 0 AND date(f.fechaVencimiento1) < date(@hoy) WHERE x.hojaDeRuta_id = @hojaDeRutaId " +
                    "ORDER BY 1, 2", new { hojaDeRutaId, hoy = Misc.DateNow() }).Select(x => new string[] { x.orden.ToString(), x.cliente_id + " " + x.nombreCliente, (string)x.domicilioCompleto, (string)x.alerta }));
                // The name holds only the sheet id, so generating again overwrites the earlier
                // PDF.
                var ruta = Path.Combine(DocumentosPdf.Carpeta("Temp"), "Alertas_" + hojaDeRutaId + ".pdf");
                // With only the header row in the table, the third header line says no client has
                // alerts; otherwise it is empty.
                DocumentosPdf.Escribir(ruta, "Alertas de clientes - Hoja de ruta " + hojaDeRutaId, new string[] { "Reparto: " + hoja.nombreReparto,
                    "Fecha: " + Convert.ToDateTime(hoja.fechaRuta, CultureInfo.InvariantCulture).ToString("dd/MM/yyyy"), tabla.Count == 1 ? "Ningún cliente de la hoja tiene alertas" : "" }, tabla);
                return ruta;
            }
        }

        /// <summary>
        /// The clients' unpaid invoices by age: not yet due, up to 30, 60, 90 and 120 days past their first due date, and older.
        /// </summary>
        public RepAntiguedadDeDeudaDashboard ObtenerRepAntiguedadDeDeudaDashboard(List<int> idsRepartos, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados)
        {
            // Only clients with an unpaid live invoice appear, one query row per invoice; dias is
            // whole days from the first due date, or from the invoice date when there is none, to
            // today.
            var parametros = new DynamicParameters(new { hoy = Misc.DateNow() });
            var filas = Consultar<FilaDeuda>("SELECT q.*, f.saldoPendiente AS saldo, CAST(julianday(date(@hoy)) - julianday(date(IFNULL(f.fechaVencimiento1, f.fechaFactura))) AS INTEGER) AS dias " +
                "FROM (" + CLIENTES + FiltrosDeClientes(parametros, idsRepartos, idsDiasDeVisitas, idsTipos, idsEstados) + ") q JOIN VIEW_Facturas f ON f.cliente_id = q.cliente_id " +
                "AND f.eliminada = 0 AND f.saldoPendiente > 0 ORDER BY q.nombreCliente", parametros);
            var items = filas.GroupBy(x => x.cliente_id).Select(g =>
            {
                var c = g.First();
                // Both ends are inclusive and the bands cover every integer, so each invoice falls
                // in exactly one band: 0 or fewer days is not yet due, 45 days goes to 31–60, 200
                // days is old. The band sums therefore add up to saldoFacturas.
                Func<int, int, IEnumerable<FilaDeuda>> tramo = (min, max) => g.Where(x => x.dias >= min && x.dias <= max);
                return new RepAntiguedadDeDeudaItem
                {
                    cliente_id = c.cliente_id, cliente = c.nombreCliente, reparto_id = c.reparto_id, reparto = c.nombreReparto, estado_id = c.estadoCliente_ids, estado = c.estadoCliente,
                    tipo_id = c.tipoCliente_ids, tipo = c.tipoCliente, diaLunes = c.diaLunes, diaMartes = c.diaMartes, diaMiercoles = c.diaMiercoles, diaJueves = c.diaJueves, diaViernes = c.diaViernes,
                    diaSabado = c.diaSabado, diaDomingo = c.diaDomingo, limiteCredito = c.limiteSaldoPermitido, limiteCantidadFacturas = c.limiteFacturas,
                    saldoFacturas = g.Sum(x => x.saldo), cantSaldoFacturas = g.Count(),
                    saldoNoVencido = tramo(int.MinValue, 0).Sum(x => x.saldo), cantSaldoNoVencido = tramo(int.MinValue, 0).Count(),
                    saldo30Dias = tramo(1, 30).Sum(x => x.saldo), cantSaldo30Dias = tramo(1, 30).Count(),
                    saldo60Dias = tramo(31, 60).Sum(x => x.saldo), cantSaldo60Dias = tramo(31, 60).Count(),
                    saldo90Dias = tramo(61, 90).Sum(x => x.saldo), cantSaldo90Dias = tramo(61, 90).Count(),
                    saldo120Dias = tramo(91, 120).Sum(x => x.saldo), cantSaldo120Dias = tramo(91, 120).Count(),
                    saldoAntiguo = tramo(121, int.MaxValue).Sum(x => x.saldo), cantSaldoAntiguo = tramo(121, int.MaxValue).Count()
                };
            }).ToList();
            // The totals add each band over all clients.
            return new RepAntiguedadDeDeudaDashboard
            {
                items = items, saldoFacturas = items.Sum(x => x.saldoFacturas), saldoNoVencido = items.Sum(x => x.saldoNoVencido), saldo30Dias = items.Sum(x => x.saldo30Dias),
                saldo60Dias = items.Sum(x => x.saldo60Dias), saldo90Dias = items.Sum(x => x.saldo90Dias), saldo120Dias = items.Sum(x => x.saldo120Dias), saldoAntiguo = items.Sum(x => x.saldoAntiguo)
            };
        }

        public byte[] ObtenerRepAntiguedadDeDeudaExcel(List<int> idsRepartos, List<int> idsDiasDeVisitas, List<int> idsTipos, List<int> idsEstados)
        {
            return Excel(ObtenerRepAntiguedadDeDeudaDashboard(idsRepartos, idsDiasDeVisitas, idsTipos, idsEstados).items.Select(x => new { x.cliente_id, x.cliente, x.reparto, x.tipo, x.estado,
                x.saldoFacturas, x.saldoNoVencido, x.saldo30Dias, x.saldo60Dias, x.saldo90Dias, x.saldo120Dias, x.saldoAntiguo }));
        }

        /// <summary>
        /// The client's current account: both ledgers (invoices and consumption) with their balances at the start and end of the dates.
        /// </summary>
        public byte[] ObtenerReporteDeCuentaCorriente(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // An unknown client throws before anything is computed.
                var cliente = conexion.QueryFirstOrDefault<VIEW_Clientes_DTO>("SELECT * FROM VIEW_Clientes WHERE cliente_id = @clienteId", new { clienteId });
                if (cliente == null)
                    throw new Exception("No existe el cliente " + clienteId);
                var p = new { clienteId, desde, hasta };
                // A balance is the saldoActual of the latest movement before desde (at the start)
                // or at or before hasta (at the end). Ties on date are broken by ordenTransaccion,
                // then id; no movement gives 0.
                Func<string, decimal> saldo = sql => conexion.ExecuteScalar<decimal?>(sql, p) ?? 0;
                var cuenta = new CuentaCorrienteDto
                {
                    fechaEmision = Misc.DateNow(), fechaDesde = desde, fechaHasta = hasta, clienteId = clienteId, nombreCliente = cliente.nombreCliente, domicilio = cliente.domicilioCompleto,
                    saldoFacturacionAlInicio = saldo("SELECT saldoActual FROM MovimientosCuentasFacturacion WHERE cliente_id = @clienteId AND fechaMovimiento < @desde ORDER BY fechaMovimiento DESC, ordenTransaccion DESC, id DESC LIMIT 1"),
                    saldoFacturacionAlFinal = saldo("SELECT saldoActual FROM MovimientosCuentasFacturacion WHERE cliente_id = @clienteId AND fechaMovimiento <= @hasta ORDER BY fechaMovimiento DESC, ordenTransaccion DESC, id DESC LIMIT 1"),
                    saldoConsumosAlInicio = saldo("SELECT saldoActual FROM MovimientosCuentasConsumos WHERE cliente_id = @clienteId AND fechaMovimiento < @desde ORDER BY fechaMovimiento DESC, ordenTransaccion DESC, id DESC LIMIT 1"),
                    saldoConsumosAlFinal = saldo("SELECT saldoActual FROM MovimientosCuentasConsumos WHERE cliente_id = @clienteId AND fechaMovimiento <= @hasta ORDER BY fechaMovimiento DESC, ordenTransaccion DESC, id DESC LIMIT 1")
                };
                // The current balances are the end-of-range balances, and the total adds both
                // ledgers.
                cuenta.saldoFacturas = cuenta.saldoFacturacionAlFinal;
                cuenta.saldoConsumosActual = cuenta.saldoConsumosAlFinal;
                cuenta.saldoTotal = cuenta.saldoFacturas + cuenta.saldoConsumosActual;
                var tabla = new List<string[]> { new[] { "Fecha", "Cuenta", "Detalle", "Débito", "Crédito", "Saldo" } };
                // Both ledgers in one list, sorted by date and then ordenTransaccion (column 7). A
                // null debit or credit prints empty through Importe.
                tabla.AddRange(conexion.Query("SELECT fechaMovimiento, 'Facturas' AS cuenta, eventoDescripcion, debitoCuenta, creditoCuenta, saldoActual, ordenTransaccion FROM MovimientosCuentasFacturacion " +
                    "WHERE cliente_id = @clienteId AND fechaMovimiento BETWEEN @desde AND @hasta UNION ALL SELECT fechaMovimiento, 'Consumos', eventoDescripcion, debitoCuenta, creditoCuenta, saldoActual, " +
                    "ordenTransaccion FROM MovimientosCuentasConsumos WHERE cliente_id = @clienteId AND fechaMovimiento BETWEEN @desde AND @hasta ORDER BY 1, 7", p)
                    .Select(m => new string[] { Convert.ToDateTime(m.fechaMovimiento, CultureInfo.InvariantCulture).ToString("dd/MM/yyyy"), (string)m.cuenta, (string)m.eventoDescripcion,
                        Importe(m.debitoCuenta), Importe(m.creditoCuenta), Importe(m.saldoActual) }));
                // A GUID in the name keeps two runs for the same client from writing the same
                // file. The PDF is read back and deleted, so the caller gets bytes and nothing
                // stays on disk.
                var ruta = Path.Combine(DocumentosPdf.Carpeta("Temp"), "CuentaCorriente_" + clienteId + "_" + Guid.NewGuid().ToString("N") + ".pdf");
                DocumentosPdf.Escribir(ruta, "Resumen de cuenta corriente", new[] { "Cliente: " + clienteId + " " + cuenta.nombreCliente, "Domicilio: " + cuenta.domicilio,
                    "Período: " + desde.ToString("dd/MM/yyyy") + " al " + hasta.ToString("dd/MM/yyyy") + " - Emitido el " + cuenta.fechaEmision.ToString("dd/MM/yyyy"),
                    "Saldo de facturas al inicio: " + DocumentosPdf.Importe(cuenta.saldoFacturacionAlInicio) + " - al final: " + DocumentosPdf.Importe(cuenta.saldoFacturacionAlFinal),
                    "Saldo de consumos al inicio: " + DocumentosPdf.Importe(cuenta.saldoConsumosAlInicio) + " - al final: " + DocumentosPdf.Importe(cuenta.saldoConsumosAlFinal),
                    "Saldo total: " + DocumentosPdf.Importe(cuenta.saldoTotal) }, tabla);
                var bytes = File.ReadAllBytes(ruta);
                File.Delete(ruta);
                return bytes;
            }
        }

        /// <summary>
        /// The client's invoices of the dates with their collections, as a PDF under Archivos/Temp.
        /// </summary>
        public string ObtenerReporteDeFacturasYCobros(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            // An unknown client throws before the invoices are read.
            var cliente = Consultar<VIEW_Clientes_DTO>("SELECT * FROM VIEW_Clientes WHERE cliente_id = @clienteId", new { clienteId }).FirstOrDefault();
            if (cliente == null)
                throw new Exception("No existe el cliente " + clienteId);
            // The LEFT JOIN gives one row per collection, and one row with a collected amount of 0
            // for an invoice without collections.
            var filas = Consultar<RepCobroFactura>("SELECT f.facturarAfip AS esAfip, IFNULL(f.nroFactura, f.id) AS nroComprobante, f.tipoFactura AS tipoComprobante, f.montoFacturaTotal AS monto, " +
                "f.saldoPendiente AS saldo, IFNULL(f.fechaVencimiento1, f.fechaFactura) AS vencimiento, f.fechaFactura, f.cliente_id, k.fechaCobro, IFNULL(k.montoCobro, 0) AS montoDelCobro, " +
                "k.formaDeCobro AS formaDePago, f.fechaEntregadaPapel AS fechaEntregada FROM VIEW_Facturas f LEFT JOIN VIEW_CobrosFacturas k ON k.factura_id = f.id WHERE f.cliente_id = @clienteId " +
                "AND f.eliminada = 0 AND date(f.fechaFactura) BETWEEN date(@desde) AND date(@hasta) ORDER BY f.fechaFactura, f.id, k.fechaCobro", new { clienteId, desde, hasta });
            var tabla = new List<string[]> { new[] { "Fecha", "Comprobante", "Vencimiento", "Monto", "Saldo", "Cobro", "Importe cobrado", "Forma de pago" } };
            // The collection date is left blank when the collected amount is 0.
            tabla.AddRange(filas.Select(x => new[] { x.fechaFactura.ToString("dd/MM/yyyy"), x.tipoComprobante + " " + x.nroComprobante, x.vencimiento.ToString("dd/MM/yyyy"), DocumentosPdf.Importe(x.monto),
                DocumentosPdf.Importe(x.saldo), x.montoDelCobro == 0 ? "" : x.fechaCobro.ToString("dd/MM/yyyy"), DocumentosPdf.Importe(x.montoDelCobro), x.formaDePago }));
            // Rows are cut to one per invoice number so each invoice's amount and balance are
            // counted once; the collected amount sums every row. Example: an invoice of 1000 with
            // collections of 300 and 200 gives two rows, "Facturado" 1000 and "Cobrado" 500.
            var facturas = filas.GroupBy(x => x.nroComprobante).Select(g => g.First()).ToList();
            var ruta = Path.Combine(DocumentosPdf.Carpeta("Temp"), "FacturasYCobros_" + clienteId + "_" + Guid.NewGuid().ToString("N") + ".pdf");
            DocumentosPdf.Escribir(ruta, "Facturas y cobros", new[] { "Cliente: " + clienteId + " " + cliente.nombreCliente, "Período: " + desde.ToString("dd/MM/yyyy") + " al " + hasta.ToString("dd/MM/yyyy"),
                "Facturado: " + DocumentosPdf.Importe(facturas.Sum(x => x.monto)) + " - Cobrado: " + DocumentosPdf.Importe(filas.Sum(x => x.montoDelCobro)) + " - Saldo: " + DocumentosPdf.Importe(facturas.Sum(x => x.saldo)) }, tabla);
            return ruta;
        }

        /// <summary>
        /// The reports of the company's areas that a role of the user may see: a report is seen with its menu option (permisoId).
        /// </summary>
        public List<Reporte_DTO> ObtenerReportesDelUsuario(CurrentSession_DTO currentSession, IDbTransaction transaction)
        {
            // Without a session, user or roles the list is empty, and Dapper's expansion of an
            // empty list for IN @roles matches no option, so no report is returned.
            var roles = (currentSession?.User?.rolesDeUsuario ?? new List<RolDeUsuario_DTO>()).Select(x => x.rol_id).ToList();
            return Consultar<Reporte_DTO>("SELECT r.* FROM Reportes r WHERE r.activo = 1 AND r.permisoId IN (SELECT opcion_id FROM OpcionesMenuXRol WHERE rol_id IN @roles) " +
                "ORDER BY r.areaEmpresa_ids, r.id", new { roles });
        }

        /// <summary>
        /// The consumption account of the client between the dates: the balance at the start, each sale and collection, the balance at the end.
        /// </summary>
        public string ObtenerResumenDeCuentaConsumosCobros(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            var cliente = Consultar<VIEW_Clientes_DTO>("SELECT * FROM VIEW_Clientes WHERE cliente_id = @clienteId", new { clienteId }).FirstOrDefault();
            if (cliente == null)
                throw new Exception("No existe el cliente " + clienteId);
            // An end date at midnight is widened to the end of that day.
            var hastaFinal = hasta.TimeOfDay == TimeSpan.Zero ? hasta.AddDays(1).AddTicks(-1) : hasta;
            var p = new { clienteId, desde, hasta = hastaFinal };
            // The balance before desde, or 0 when the client has no earlier movement.
            var inicial = Consultar<decimal?>("SELECT saldoActual FROM MovimientosCuentasConsumos WHERE cliente_id = @clienteId AND fechaMovimiento < @desde " +
                "ORDER BY fechaMovimiento DESC, ordenTransaccion DESC, id DESC LIMIT 1", p).FirstOrDefault() ?? 0;
            var detalle = new List<DetalleResumenDeCuentaConsumosCobros> { new DetalleResumenDeCuentaConsumosCobros { fecha = desde, descripcion = "Saldo inicial", saldo = inicial, tipo = TipoDeMovimientoDeReporte.SaldoInicial } };
            // A movement with a collection id is typed 2 (collection), any other 1 (sale); null
            // debits and credits read as 0.
            detalle.AddRange(Consultar<DetalleResumenDeCuentaConsumosCobros>("SELECT fechaMovimiento AS fecha, eventoDescripcion AS descripcion, CAST(IFNULL(debitoCuenta, 0) AS REAL) AS venta, " +
                "CAST(IFNULL(creditoCuenta, 0) AS REAL) AS cobro, saldoActual AS saldo, ordenTransaccion AS orden, CASE WHEN cobroCuenta_id IS NOT NULL THEN 2 ELSE 1 END AS tipo FROM MovimientosCuentasConsumos " +
                "WHERE cliente_id = @clienteId AND fechaMovimiento BETWEEN @desde AND @hasta ORDER BY fechaMovimiento, ordenTransaccion, id", p));
            // The closing row totals sales and collections over the list and takes the balance of
            // the last row, which is the opening balance when there are no movements. Its date is
            // hasta as given, not the widened end.
            detalle.Add(new DetalleResumenDeCuentaConsumosCobros { fecha = hasta, descripcion = "Saldo final", venta = detalle.Sum(x => x.venta), cobro = detalle.Sum(x => x.cobro),
                saldo = detalle.Last().saldo, tipo = TipoDeMovimientoDeReporte.SaldoFinal });
            var tabla = new List<string[]> { new[] { "Fecha", "Descripción", "Venta", "Cobro", "Saldo" } };
            tabla.AddRange(detalle.Select(x => new[] { x.fecha.ToString("dd/MM/yyyy"), x.descripcion, DocumentosPdf.Importe(x.venta), DocumentosPdf.Importe(x.cobro), DocumentosPdf.Importe(x.saldo) }));
            var ruta = Path.Combine(DocumentosPdf.Carpeta("Temp"), "ResumenConsumos_" + clienteId + "_" + Guid.NewGuid().ToString("N") + ".pdf");
            DocumentosPdf.Escribir(ruta, "Resumen de cuenta de consumos y cobros", new[] { "Cliente: " + clienteId + " " + cliente.nombreCliente, "Domicilio: " + cliente.domicilioCompleto,
                "Período: " + desde.ToString("dd/MM/yyyy") + " al " + hasta.ToString("dd/MM/yyyy") }, tabla);
            return ruta;
        }

        public List<REP_VentasPorArticulo_DTO> ObtenerVentasPorArituclo(DateTime? fechaDesde, DateTime? fechaHasta, int? repartidorId, int? repartoId, int rubroId, CurrentSession_DTO currentSession)
        {
            // Amounts are rounded to cents per line before being summed per article, so the total
            // matches the per-line amounts; the article with the most sales comes first. rubroId 0
            // means every category.
            return Consultar<REP_VentasPorArticulo_DTO>("SELECT a.rubro_ids, a.rubroArticulo, CAST(SUM(i.cantidad) AS INTEGER) AS cantidad, i.articulo_id, a.nombreArticulo, " +
                "CAST(SUM(ROUND(i.precioUnitario * i.cantidad, 2)) AS REAL) AS ventas " + VENTAS + " AND (@rubroId = 0 OR a.rubro_ids = @rubroId) GROUP BY i.articulo_id ORDER BY ventas DESC",
                new { fechaDesde, fechaHasta, repartidorId, repartoId, rubroId });
        }

        public List<REP_VentasPorRubro_DTO> ObtenerVentasPorRubro(DateTime? fechaDesde, DateTime? fechaHasta, int? repartidorId, int? repartoId, CurrentSession_DTO currentSession)
        {
            // Same filters and rounding as the per-article report, grouped per category, largest
            // sales first.
            return Consultar<REP_VentasPorRubro_DTO>("SELECT a.rubro_ids, a.rubroArticulo, CAST(SUM(i.cantidad) AS INTEGER) AS cantidad, CAST(SUM(ROUND(i.precioUnitario * i.cantidad, 2)) AS REAL) AS ventas " +
                VENTAS + " GROUP BY a.rubro_ids ORDER BY ventas DESC", new { fechaDesde, fechaHasta, repartidorId, repartoId });
        }

        /// <summary>
        /// What each route sold (its sales) and collected (consumption and invoice collections, not credit notes), for families
        /// (client type 1) and companies; a sale or collection on a route sheet counts for the sheet's route, else the client's.
        /// </summary>
        public RepVentasPorRepartoDasboard ObtenerVentasYCobrosPorRepartos(DateTime desde, DateTime hasta, List<int> idsRepartos)
        {
            var parametros = new DynamicParameters(new { desde, hasta });
            // Each sale, consumption collection and invoice collection (not paid with a credit
            // note) counts for its sheet's route, or the client's when it is not on a sheet. The
            // inner JOIN on Repartos drops movements with neither. Dates are compared as full
            // date-times.
            var filas = Consultar<FilaVentaCobro>("SELECT r.id AS reparto_id, r.nombreReparto AS reparto, m.tipoCliente_ids, CAST(SUM(m.venta) AS REAL) AS venta, CAST(SUM(m.cobro) AS REAL) AS cobro FROM (" +
                "SELECT IFNULL(h.reparto_id, c.reparto_id) AS reparto_id, c.tipoCliente_ids, v.montoVentaEntrega AS venta, 0 AS cobro FROM VentasEntregas v JOIN Clientes c ON c.id = v.cliente_id " +
                "LEFT JOIN HojasDeRuta h ON h.id = v.hojaRuta_id WHERE v.eliminada = 0 AND v.fechaVenta BETWEEN @desde AND @hasta UNION ALL " +
                "SELECT IFNULL(h.reparto_id, c.reparto_id), c.tipoCliente_ids, 0, k.montoCobrado FROM CobrosConsumos k JOIN Clientes c ON c.id = k.cliente_id LEFT JOIN HojasDeRuta h ON h.id = k.hojaDeRuta_id " +
                "WHERE k.fechaCobro BETWEEN @desde AND @hasta UNION ALL SELECT IFNULL(h.reparto_id, c.reparto_id), c.tipoCliente_ids, 0, k.montoCobro FROM CobrosFacturas k JOIN Facturas f ON f.id = k.factura_id " +
                "JOIN Clientes c ON c.id = f.cliente_id LEFT JOIN HojasDeRuta h ON h.id = k.hojaDeRuta_id WHERE k.notaDeCredito_id IS NULL AND k.fechaCobro BETWEEN @desde AND @hasta) m " +
                "JOIN Repartos r ON r.id = m.reparto_id WHERE 1 = 1" + En("r.id", idsRepartos, parametros) + " GROUP BY r.id, m.tipoCliente_ids ORDER BY r.nombreReparto", parametros);
            // Client type 1 counts as family and every other type as company, so family plus
            // company always equals the route's total.
            var items = filas.GroupBy(x => x.reparto_id).Select(g => new RepVentasPorRepartoItems
            {
                reparto_id = g.Key, reparto = g.First().reparto, totalVendidoFamilia = g.Where(x => x.tipoCliente_ids == 1).Sum(x => x.venta), totalVendidoEmpresa = g.Where(x => x.tipoCliente_ids != 1).Sum(x => x.venta),
                totalVendido = g.Sum(x => x.venta), totalCobradoFamilia = g.Where(x => x.tipoCliente_ids == 1).Sum(x => x.cobro), totalCobradoEmpresa = g.Where(x => x.tipoCliente_ids != 1).Sum(x => x.cobro),
                totalCobrado = g.Sum(x => x.cobro)
            }).ToList();
            return new RepVentasPorRepartoDasboard
            {
                items = items,
                totales = new RepVentasPorRepartoItems { reparto = "Total", totalVendidoFamilia = items.Sum(x => x.totalVendidoFamilia), totalVendidoEmpresa = items.Sum(x => x.totalVendidoEmpresa),
                    totalVendido = items.Sum(x => x.totalVendido), totalCobradoFamilia = items.Sum(x => x.totalCobradoFamilia), totalCobradoEmpresa = items.Sum(x => x.totalCobradoEmpresa),
                    totalCobrado = items.Sum(x => x.totalCobrado) }
            };
        }

        public byte[] ObtenerVentasYCobrosPorRepartosExcel(DateTime desde, DateTime hasta, List<int> idsRepartos)
        {
            var reporte = ObtenerVentasYCobrosPorRepartos(desde, hasta, idsRepartos);
            // The totals row is appended as the spreadsheet's last row.
            return Excel(reporte.items.Concat(new[] { reporte.totales }));
        }

        /// <summary>
        /// The vouchers of the VAT book of a centre in the month that starts at desde.
        /// </summary>
        internal static List<VIEW_LibroAfip_DTO> LibroDelCentro(DateTime desde, int centroDeFacturacionId)
        {
            // The month is from desde up to the same day of the next month, excluded. Vouchers are
            // ordered by date, AFIP type and number.
            return Consultar<VIEW_LibroAfip_DTO>("SELECT l.* FROM VIEW_LibroAfip l JOIN ComprobantesFiscales cf ON cf.id = l.id WHERE cf.centroDeFacturacion_id = @centroDeFacturacionId " +
                "AND date(l.fecha) >= date(@desde) AND date(l.fecha) < date(@hasta) ORDER BY l.fecha, l.tipoComprobanteAfip_id, l.numeroComprobante",
                new { centroDeFacturacionId, desde, hasta = desde.AddMonths(1) });
        }

        /// <summary>
        /// The first day of a month written "MM/yyyy", "MM-yyyy", "yyyy-MM" or "yyyyMM".
        /// </summary>
        internal static DateTime Periodo(string periodo)
        {
            DateTime fecha;
            // Accepts a one- or two-digit month; a null, blank or unparseable value throws. The
            // result is day 1 of that month at midnight.
            if (!DateTime.TryParseExact((periodo ?? "").Trim(), new[] { "MM/yyyy", "M/yyyy", "MM-yyyy", "yyyy-MM", "yyyyMM" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha))
                throw new Exception("El período debe escribirse mes/año (MM/yyyy)");
            return fecha;
        }

        private static bool EsNotaDeCredito(int? tipoAfip)
        {
            // A null type is never a credit note.
            return tipoAfip == 3 || tipoAfip == 8 || tipoAfip == 13;
        }

        // Per client on each sheet: visited, absent, and what was done there (deliveries, containers, collections, returns)
        private static RepGestionesPorHojaDeRuta Gestiones(string filtro, object parametros)
        {
            // One row per client listed on each live sheet, with one EXISTS flag per kind of
            // action; SQLite's 0/1 values map to the bool fields. The filter appended must only
            // reference names present in parametros.
            var filas = Consultar<FilaGestion>("SELECT h.id AS hojaDeRuta_id, h.fechaRuta, strftime('%Y-%m', h.fechaRuta) AS periodo, h.reparto_id, rp.nombreReparto, h.repartidor_id, " +
                "us.nombreApellido AS repartidor, EXISTS (SELECT 1 FROM VisitasAClientes v WHERE v.hojaDeRuta_id = h.id AND v.cliente_id = x.cliente_id) AS visitado, " +
                "EXISTS (SELECT 1 FROM VisitasAClientes v WHERE v.hojaDeRuta_id = h.id AND v.cliente_id = x.cliente_id AND v.esAusente = 1) AS ausente, " +
                "EXISTS (SELECT 1 FROM VentasEntregas v WHERE v.hojaRuta_id = h.id AND v.cliente_id = x.cliente_id AND v.eliminada = 0) AS conEntregas, " +
                "EXISTS (SELECT 1 FROM PrestamosDevoluciones p WHERE p.hojaDeRuta_id = h.id AND p.cliente_id = x.cliente_id AND p.eliminado = 0) AS conEnvases, " +
                "(EXISTS (SELECT 1 FROM CobrosConsumos k WHERE k.hojaDeRuta_id = h.id AND k.cliente_id = x.cliente_id) OR EXISTS (SELECT 1 FROM CobrosFacturas k JOIN Facturas f ON f.id = k.factura_id " +
                "WHERE k.hojaDeRuta_id = h.id AND f.cliente_id = x.cliente_id)) AS conCobros, EXISTS (SELECT 1 FROM Devoluciones d WHERE d.hojaDeRuta_id = h.id AND d.cliente_id = x.cliente_id) AS conDevoluciones " +
                "FROM HojasDeRuta h JOIN Repartos rp ON rp.id = h.reparto_id LEFT JOIN Usuarios us ON us.id = h.repartidor_id JOIN ClientesXHojasDeRuta x ON x.hojaDeRuta_id = h.id " +
                "WHERE h.eliminada = 0" + filtro + " ORDER BY h.fechaRuta, h.id", parametros);
            // One record per sheet, counted by Contar; the sheet's date, route and driver come
            // from its first row.
            var registros = filas.GroupBy(x => x.hojaDeRuta_id).Select(g => Contar(new RegistroRepGestiones { periodo = g.First().periodo, fecha = g.First().fechaRuta, nombreReparto = g.First().nombreReparto,
                reparto_id = g.First().reparto_id, repartidor_id = g.First().repartidor_id, repartidor = g.First().repartidor }, g)).ToList();
            // The overall figures are counted over every client row of every sheet, not added up
            // from the sheet records.
            var total = Contar(new RegistroRepGestiones(), filas);
            return new RepGestionesPorHojaDeRuta
            {
                registros = registros,
                registrosPorPeriodo = filas.GroupBy(x => new { x.periodo, x.reparto_id }).Select(g => Contar(new RegistroRepGestiones { periodo = g.Key.periodo, fecha = g.Min(x => x.fechaRuta),
                    nombreReparto = g.First().nombreReparto, reparto_id = g.Key.reparto_id }, g)).ToList(),
                cantidadClientes = total.cantidadClientes, cantidadVisitados = total.cantidadVisitados, cantidadNoVisitados = total.cantidadNoVisitados, cantidadConGestiones = total.cantidadConGestiones,
                cantidadSinGestiones = total.cantidadSinGestiones, cantidadAusentes = total.cantidadAusentes, cantidadConEntregas = total.cantidadConEntregas, cantidadConEnvases = total.cantidadConEnvases,
                cantidadConCobros = total.cantidadConCobros, cantidadConDevoluciones = total.cantidadConDevoluciones, porcVisitados = total.porcVisitados, porcAusentes = total.porcAusentes,
                porcConGestiones = total.porcConGestiones, porcConGestionesSobreTotal = total.porcConGestionesSobreTotal
            };
        }

        /// <summary>
        /// Counts the flags of any set of client rows and fills in the given record, which it
        /// returns so it can be used inside Select.
        /// </summary>
        private static RegistroRepGestiones Contar(RegistroRepGestiones r, IEnumerable<FilaGestion> filas)
        {
            var l = filas.ToList();
            r.cantidadClientes = l.Count;
            r.cantidadVisitados = l.Count(x => x.visitado);
            r.cantidadNoVisitados = r.cantidadClientes - r.cantidadVisitados;
            r.cantidadAusentes = l.Count(x => x.ausente);
            r.cantidadConEntregas = l.Count(x => x.conEntregas);
            r.cantidadConEnvases = l.Count(x => x.conEnvases);
            r.cantidadConCobros = l.Count(x => x.conCobros);
            r.cantidadConDevoluciones = l.Count(x => x.conDevoluciones);
            // A client has actions when it has any delivery, container movement, collection or
            // return.
            r.cantidadConGestiones = l.Count(x => x.conEntregas || x.conEnvases || x.conCobros || x.conDevoluciones);
            r.cantidadSinGestiones = r.cantidadClientes - r.cantidadConGestiones;
            // A percentage is rounded to two decimals, and 0 when the divisor is 0. Example: 10
            // clients, 8 visited, 2 absent and 6 with actions give 80, 25, 75 and 60.
            Func<int, int, decimal> porc = (a, b) => b == 0 ? 0 : Math.Round(100m * a / b, 2);
            r.porcVisitados = porc(r.cantidadVisitados, r.cantidadClientes);
            // Absent and with-action percentages are over visited clients, not over all clients.
            r.porcAusentes = porc(r.cantidadAusentes, r.cantidadVisitados);
            r.porcConGestiones = porc(r.cantidadConGestiones, r.cantidadVisitados);
            r.porcConGestionesSobreTotal = porc(r.cantidadConGestiones, r.cantidadClientes);
            return r;
        }

        // The filters of a route sheet h: its dates, route and driver
        private static string FiltroHojas()
        {
            // The dates compare by day. Callers must bind @fechaDesde, @fechaHasta, @repartoId and
            // @repartidorId, and the query must alias the sheets h; a null route or driver turns
            // that filter off.
            return " AND date(h.fechaRuta) BETWEEN date(@fechaDesde) AND date(@fechaHasta) AND (@repartoId IS NULL OR h.reparto_id = @repartoId) " +
                "AND (@repartidorId IS NULL OR h.repartidor_id = @repartidorId)";
        }

        private static string FiltrosDeClientes(DynamicParameters parametros, List<int> idsRepartos, List<int> idsDias, List<int> idsTipos, List<int> idsEstados)
        {
            // The day filter uses En's output as the start of a subquery and closes it: " AND c.id
            // IN (SELECT cliente_id FROM DiasDeVisitasXCliente WHERE dia_ids IN @p0)". Without
            // days it adds nothing, so no unbalanced parenthesis appears.
            return En("c.reparto_id", idsRepartos, parametros) + En("c.tipoCliente_ids", idsTipos, parametros) + En("c.estadoCliente_ids", idsEstados, parametros) +
                (idsDias == null || idsDias.Count == 0 ? "" : En("c.id IN (SELECT cliente_id FROM DiasDeVisitasXCliente WHERE dia_ids", idsDias, parametros) + ")");
        }

        // " AND columna IN @pN" when the list has values; an empty list filters nothing
        private static string En(string columna, List<int> ids, DynamicParameters parametros)
        {
            // No parameter is added, so a later list gets the next name.
            if (ids == null || ids.Count == 0)
                return "";
            // The name is numbered by the count of parameters already added, so each list on the
            // same DynamicParameters gets its own name. Dapper expands "IN @name" into the list's
            // values.
            var nombre = "p" + parametros.ParameterNames.Count();
            parametros.Add(nombre, ids);
            return " AND " + columna + " IN @" + nombre;
        }

        /// <summary>
        /// Copies the shared header fields and returns the destination so it can be built inline
        /// inside Select.
        /// </summary>
        private static T Copiar<T>(RepLiquidacioItemBaseArticuloEnvase origen, T destino) where T : RepLiquidacioItemBaseArticuloEnvase
        {
            destino.articulo_id = origen.articulo_id; destino.articulo = origen.articulo; destino.repartidor_id = origen.repartidor_id; destino.repartidor = origen.repartidor;
            destino.reparto_id = origen.reparto_id; destino.reparto = origen.reparto; destino.fecha = origen.fecha; destino.hojaDeRuta_id = origen.hojaDeRuta_id;
            return destino;
        }

        /// <summary>
        /// Shortages and surpluses are added separately and are not netted against each other.
        /// </summary>
        private static ResultadoItemArticuloEnvase Sumar(IEnumerable<ResultadoItemArticuloEnvase> resultados)
        {
            var l = resultados.ToList();
            return new ResultadoItemArticuloEnvase { cantidadFaltante = l.Sum(x => x.cantidadFaltante), cantidadSobrante = l.Sum(x => x.cantidadSobrante) };
        }

        /// <summary>
        /// Dynamic rows bring amounts as object; null prints as an empty cell, anything else is
        /// converted to decimal with the invariant culture.
        /// </summary>
        private static string Importe(object monto)
        {
            return monto == null ? "" : DocumentosPdf.Importe(Convert.ToDecimal(monto, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The rows as an Excel file (003's ExportToExcel, written under Archivos/Temp and read back).
        /// </summary>
        internal static byte[] Excel<T>(IEnumerable<T> filas)
        {
            // The file is read into memory and deleted, so nothing stays under Temp.
            var ruta = ExportToExcel.GenerarExcel(filas.ToList(), DocumentosPdf.Carpeta("Temp"));
            var bytes = File.ReadAllBytes(ruta);
            File.Delete(ruta);
            return bytes;
        }

        private static List<T> Consultar<T>(string sql, object parametros)
        {
            // The connection is opened and disposed per query; ToList reads every row before
            // disposal.
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<T>(sql, parametros).ToList();
            }
        }

        /// <summary>
        /// One row of the settlement query; the properties are filled by the SQL aliases of the
        /// same names.
        /// </summary>
        private class FilaLiquidacion : RepLiquidacioItemBaseArticuloEnvase
        {
            public bool esEnvase { get; set; }
            public int llenosSalida { get; set; }
            public int vaciosSalida { get; set; }
            public int falladosSalida { get; set; }
            public int llenosEntrada { get; set; }
            public int vaciosEntrada { get; set; }
            public int falladosEntrada { get; set; }
            public int vendidos { get; set; }
            public int prestados { get; set; }
            public int devueltos { get; set; }
        }

        /// <summary>
        /// One unpaid invoice of a client from the aging query: saldo is its pending balance and
        /// dias its age in days.
        /// </summary>
        private class FilaDeuda : ItemEstadoDeCuentaDeCliente
        {
            public int cliente_id { get; set; }
            public int reparto_id { get; set; }
            public string nombreReparto { get; set; }
            public int tipoCliente_ids { get; set; }
            public string tipoCliente { get; set; }
            public int estadoCliente_ids { get; set; }
            public string estadoCliente { get; set; }
            public decimal saldo { get; set; }
            public int dias { get; set; }
        }

        // REPObtenerEnvasesPorHojaDeRutaDto names no article: the row keeps its id
        private class FilaEnvase : REPObtenerEnvasesPorHojaDeRutaDto
        {
            public int articulo_id { get; set; }
        }

        /// <summary>
        /// One row per route and client type, holding the summed sales and collections.
        /// </summary>
        private class FilaVentaCobro
        {
            public int reparto_id { get; set; }
            public string reparto { get; set; }
            public int tipoCliente_ids { get; set; }
            public decimal venta { get; set; }
            public decimal cobro { get; set; }
        }

        /// <summary>
        /// One client on one route sheet, with a flag for each kind of action found there.
        /// </summary>
        private class FilaGestion
        {
            public long hojaDeRuta_id { get; set; }
            public DateTime fechaRuta { get; set; }
            public string periodo { get; set; }
            public int reparto_id { get; set; }
            public string nombreReparto { get; set; }
            public int? repartidor_id { get; set; }
            public string repartidor { get; set; }
            public bool visitado { get; set; }
            public bool ausente { get; set; }
            public bool conEntregas { get; set; }
            public bool conEnvases { get; set; }
            public bool conCobros { get; set; }
            public bool conDevoluciones { get; set; }
        }
    }

}
