/*
 * Reads and updates what a client sees in its web portal. Each method opens its own connection
 * through BaseDeDatos and maps SQL rows onto DTOs with Dapper. CambiarPassword checks the current
 * password against the client's active user before it writes the new one. The main dashboard joins
 * totals read through Repository_Clientes and Repository_Facturas with its own queries. The
 * collections, technical-service and voucher views filter a date range by calendar day, so the
 * whole of hasta is included. None of the methods reads its currentSession argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.DTOs.AccesoWebCliente;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    /// <summary>
    /// The client portal: a client's web user is the user whose cliente_id is the client's.
    /// </summary>
    public class Repository_UsuarioCliente : IRepository_UsuarioCliente
    {
        /// <summary>
        /// The current password is checked first, so a wrong one is reported even when the new
        /// values are also invalid. Only then must the new password be non-blank and equal to its
        /// repetition. Nothing is written unless all three checks pass.
        /// </summary>
        public void CambiarPassword(string currentPassword, string newPassword, string newPasswordRep, int clienteId, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Finds the id of the client's active user whose stored password equals
                // currentPassword. A wrong password, a client without a user, or an inactive user
                // all leave null and give the same message.
                var usuario_id = conexion.ExecuteScalar<long?>("SELECT id FROM Usuarios WHERE cliente_id = @clienteId AND activo = 1 AND password = @currentPassword",
                    new { clienteId, currentPassword });
                if (!usuario_id.HasValue)
                    throw new Exception("La contraseña actual es incorrecta");
                if (string.IsNullOrWhiteSpace(newPassword))
                    throw new Exception("La nueva contraseña es obligatoria");
                if (newPassword != newPasswordRep)
                    throw new Exception("La nueva contraseña y su repetición no coinciden");
                // The update targets the user id found above, not cliente_id, so only that one row
                // changes.
                conexion.Execute("UPDATE Usuarios SET password = @newPassword WHERE id = @usuario_id", new { newPassword, usuario_id });
            }
        }

        /// <summary>
        /// Balances (saldoActual: consumption and invoices together), the unpaid invoices, the credit of the credit notes still
        /// to use, the allowances of today's periods, the active loans and the containers still owed.
        /// </summary>
        public Dashboard ObtenerDashboarDeCliente(int clienteId, CurrentSession_DTO currentSession)
        {
            var repClientes = new Repository_Clientes();
            // The balances come from Repository_Clientes; saldoActual below adds both accounts,
            // e.g. consumption 1500 and billing 2300 give 3800.
            var saldos = repClientes.ObtenerSaldosDeCliente(clienteId);
            // Used twice below: its count gives cantidadComprobantesAdeudados, and its pending
            // balances are summed with a null balance counted as 0.
            var impagas = new Repository_Facturas().ObtenerImpagasFacturasDelCliente(clienteId);
            // This connection serves only the queries made here; the client itself and the
            // balances are read through the other repositories.
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // creditoAFavor sums only notes with credit left and becomes 0 when none match,
                // because SUM over no rows is NULL. consumosDelPeriodo is always an empty list
                // here. In the allowances, disponibles and excedentes are never negative: quantity
                // 10 with 12 consumed gives disponibles MAX(-2,0)=0 and excedentes 2. Only periods
                // whose validity includes today, compared by date, are listed. Containers count
                // only rows with tipoAccion_ids 1 and something still owed, oldest loan first.
                return new Dashboard
                {
                    cliente = repClientes.BuscarCliente(clienteId),
                    saldoActual = saldos.saldoCuentaConsumo + saldos.saldoCuentaFacturacion,
                    saldoConsumoActual = saldos.saldoCuentaConsumo,
                    saldoComprobantes = impagas.Sum(f => f.saldoPendiente ?? 0),
                    cantidadComprobantesAdeudados = impagas.Count,
                    creditoAFavor = conexion.ExecuteScalar<decimal?>("SELECT SUM(disponible) FROM VIEW_NotasDeCredito WHERE cliente_id = @clienteId AND disponible > 0",
                        new { clienteId }) ?? 0,
                    consumosDelPeriodo = new List<ConsumoDelPeriodo>(),
                    articulosDisponibles = conexion.Query<ArticuloDisponible>(
                        "SELECT nombreArticulo AS articulo, cantidad, cantidadConsumida AS consumidos, MAX(cantidad - cantidadConsumida, 0) AS disponibles, " +
                        "MAX(cantidadConsumida - cantidad, 0) AS excedentes, IFNULL(precioExcendente, 0) AS precio, vigenciaHasta AS vencimiento " +
                        "FROM VIEW_ArticulosXAbonos_Disponibles WHERE cliente_id = @clienteId AND date(@hoy) BETWEEN date(vigenciaDesde) AND date(vigenciaHasta) ORDER BY id",
                        new { clienteId, hoy = DateTime.Today }).ToList(),
                    comodatos = conexion.Query<Comodato>(
                        "SELECT c.nombreCliente AS cliente, x.nombreArticulo AS articulo, x.cantidad FROM VIEW_ComodatosXCliente x JOIN Clientes c ON c.id = x.cliente_id " +
                        "WHERE x.cliente_id = @clienteId AND x.activo = 1 ORDER BY x.id", new { clienteId }).ToList(),
                    prestamosDeEnvases = conexion.Query<PrestamoDeEnvase>(
                        "SELECT cliente, nombreArticulo AS articulo, cantidad, cantidadDevueltos AS devuelta, cantidadAdeudada AS adeudada, fechaHora AS fechaDePrestamo " +
                        "FROM VIEW_PrestamosDevolucionesEnvases WHERE cliente_id = @clienteId AND tipoAccion_ids = 1 AND cantidadAdeudada > 0 ORDER BY fechaHora",
                        new { clienteId }).ToList()
                };
            }
        }

        /// <summary>
        /// Collections of the consumption account (each its receipt) and of the client's invoices, newest first.
        /// </summary>
        public DashboardCobros ObtenerDashboardCobros(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // UNION ALL merges two sources, and the first SELECT's aliases name the columns.
                // Consumption collections get formaDePagoId 0 and the info 'Recibo ' plus the
                // receipt number, or the row id when the number is missing. Invoice collections
                // carry their collection form and the invoice type plus number, or factura_id when
                // the number is missing, with nroDeRecibo NULL. ORDER BY fecha sorts the whole
                // union.
                return new DashboardCobros
                {
                    Cobros = conexion.Query<Cobro>(
                        "SELECT fechaCobro AS fecha, 'Cobro de consumos' AS formaDePago, 0 AS formaDePagoId, montoCobrado AS importe, 'Recibo ' || IFNULL(nroRecibo, id) AS info, " +
                        "id AS recibo_id, nroRecibo AS nroDeRecibo FROM CobrosConsumos WHERE cliente_id = @clienteId AND date(fechaCobro) BETWEEN date(@desde) AND date(@hasta) " +
                        "UNION ALL SELECT fechaCobro, IFNULL(formaDeCobro, ''), formaDeCobro_ids, montoCobro, tipoFactura || ' ' || IFNULL(nroFactura, factura_id), recibo_id, NULL " +
                        "FROM VIEW_CobrosFacturas WHERE cliente_id = @clienteId AND date(fechaCobro) BETWEEN date(@desde) AND date(@hasta) ORDER BY fecha DESC",
                        new { clienteId, desde, hasta }).ToList()
                };
            }
        }

        /// <summary>
        /// The technical services created in the range for the client and its branches.
        /// </summary>
        public DashboardServicioTecnicoCliente ObtenerDashboardServicioTecnicoCliente(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Includes services of the client and of any client whose clientePadre is this
                // one. nroComprobante joins prefix and number with a dash, e.g. 0001 and 123 give
                // 0001-123, and stays NULL when there is no number. Ties on creation time are
                // broken by id, newest first.
                return new DashboardServicioTecnicoCliente
                {
                    items = conexion.Query<ServicioTecnicoCliente>(
                        "SELECT id, nombreCliente AS clienteUbicacion, cliente_id AS clienteIdUbicacion, fechaVisitaPlanificada AS fechaPlanificada, " +
                        "fechaRealVisita AS fechaReal, fechaCreacion AS creado, estadoServicioTecnico_ids AS estadoIds, estadoServicioTecnico AS estado, " +
                        "CASE WHEN nroRemitoFisicoComprobante IS NULL THEN NULL ELSE nroRemitoFisicoPrefijo || '-' || nroRemitoFisicoComprobante END AS nroComprobante, " +
                        "reparto_id AS repartoId, nombreReparto AS reparto, archivoFirmaComprobanteDeServicio AS archivoComprobante, sintoma FROM VIEW_ServiciosTecnicos " +
                        "WHERE (cliente_id = @clienteId OR clientePadre = @clienteId) AND date(fechaCreacion) BETWEEN date(@desde) AND date(@hasta) ORDER BY fechaCreacion DESC, id DESC",
                        new { clienteId, desde, hasta }).ToList()
                };
            }
        }

        /// <summary>
        /// The client's vouchers of the range, newest first: invoices (with their collections), billing adjustments, delivery notes
        /// and receipts. tipo names the voucher as EntidadesDeEmail does, and with idComprobante its PDF is downloaded.
        /// </summary>
        public DashboardComprobante ObtenerDatosDeComprobantes(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // One parameter object serves both queries; the collections query uses only
                // clienteId and ignores the range.
                var parametros = new { clienteId, desde, hasta };
                // Four sources are joined with UNION ALL. Only invoices have esFactura 1, a state,
                // delivery-note numbers, a due date and a balance; the other kinds fill those
                // columns with NULL. Invoices marked eliminada are left out. remitosAsociados
                // joins with ', ' the nroRemito of the VIEW_Remitos rows whose ids are the sales
                // billed on that invoice.
                var comprobantes = conexion.Query<Comprobante>(
                    "SELECT id AS idComprobante, 1 AS esFactura, facturarAfip AS esAfip, fechaFactura AS fecha, 'Factura' AS tipo, tipoFactura || ' ' || IFNULL(nroFactura, id) AS descripcion, " +
                    "estadoFactura AS estado, (SELECT GROUP_CONCAT(nroRemito, ', ') FROM VIEW_Remitos WHERE id IN (SELECT id FROM VentasEntregas WHERE factura_id = f.id)) AS remitosAsociados, " +
                    "montoFacturaTotal AS importe, fechaVencimiento1 AS vencimiento, saldoPendiente AS saldo FROM VIEW_Facturas f " +
                    "WHERE cliente_id = @clienteId AND eliminada = 0 AND date(fechaFactura) BETWEEN date(@desde) AND date(@hasta) " +
                    "UNION ALL SELECT id, 0, comprobanteAfip, fechaCreacion, 'Ajuste', IFNULL(tipoAjuste, 'Ajuste') || ' ' || IFNULL(textoEnMovimiento, ''), NULL, NULL, totalAjuste, NULL, NULL " +
                    "FROM VIEW_AjustesFacturacion WHERE cliente_id = @clienteId AND date(fechaCreacion) BETWEEN date(@desde) AND date(@hasta) " +
                    "UNION ALL SELECT id, 0, 0, fechaEmision, 'Remito', 'Remito ' || nroRemito, NULL, NULL, monto, NULL, NULL " +
                    "FROM VIEW_Remitos WHERE cliente_id = @clienteId AND date(fechaEmision) BETWEEN date(@desde) AND date(@hasta) " +
                    "UNION ALL SELECT id, 0, 0, fechaCobro, 'Recibo', 'Recibo ' || IFNULL(nroRecibo, id), NULL, NULL, montoCobrado, NULL, NULL " +
                    "FROM CobrosConsumos WHERE cliente_id = @clienteId AND date(fechaCobro) BETWEEN date(@desde) AND date(@hasta) ORDER BY fecha DESC", parametros).ToList();
                // Reads all of the client's invoice collections on any date, so an invoice in
                // range also shows collections made after hasta. Sorting by date makes each
                // invoice's list come out oldest first.
                var cobros = conexion.Query<CobroDeFactura>(
                    "SELECT k.factura_id, k.fechaCobro AS fecha, k.montoCobro AS importe, IFNULL(k.formaDeCobro, '') AS formaDePago, " +
                    "'Cobro de ' || k.tipoFactura || ' ' || IFNULL(k.nroFactura, k.factura_id) AS descripcion, k.recibo_id AS idRecibo, NULL AS infoCobro " +
                    "FROM VIEW_CobrosFacturas k WHERE k.cliente_id = @clienteId ORDER BY k.fechaCobro", parametros).ToList();
                // Collections are matched only on invoices, by factura_id = idComprobante. The ids
                // of adjustments, delivery notes and receipts come from other tables, so they are
                // never matched against factura_id. Those vouchers get an empty list, never null.
                foreach (var comprobante in comprobantes)
                    comprobante.cobros = comprobante.esFactura ? cobros.Where(c => c.factura_id == comprobante.idComprobante).Select(c => new CobroDeComprobante
                        { fecha = c.fecha, importe = c.importe, formaDePago = c.formaDePago, descripcion = c.descripcion, idRecibo = c.idRecibo }).ToList()
                                                               : new List<CobroDeComprobante>();
                return new DashboardComprobante { comprobantes = comprobantes };
            }
        }

        /// <summary>
        /// Adds factura_id to the mapped row so collections can be grouped by invoice. The returned
        /// lists hold plain CobroDeComprobante objects without it.
        /// </summary>
        private class CobroDeFactura : CobroDeComprobante
        {
            public long factura_id { get; set; }
        }
    }
}
