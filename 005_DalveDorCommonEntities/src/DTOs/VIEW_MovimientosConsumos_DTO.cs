/*
 * One consumption-account movement row with debit, credit, running balance and optional links to
 * remito, recibo and other source records; no logic.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_MovimientosConsumos_DTO
    {
        public long id { get; set; }
        public string eventoDescripcion { get; set; }
        public System.DateTime fechaMovimiento { get; set; }
        /// <summary>
        /// Debit and credit are nullable decimals, while saldoActual is required; the balance is
        /// not computed from them here.
        /// </summary>
        public Nullable<decimal> debitoCuenta { get; set; }
        public Nullable<decimal> creditoCuenta { get; set; }
        public decimal saldoActual { get; set; }
        public string nroRecibo { get; set; }
        public string nroRemito { get; set; }
        public Nullable<long> remito_id { get; set; }
        public Nullable<long> recibo_id { get; set; }
        public int cliente_id { get; set; }
        /// <summary>
        /// ordenTransaccion gives an int order beside the date.
        /// </summary>
        public int ordenTransaccion { get; set; }
        public Nullable<long> ventaEntrega_id { get; set; }
        public Nullable<long> cobroCuenta_id { get; set; }
        public Nullable<long> Expr1 { get; set; }
        public Nullable<long> Expr2 { get; set; }
        public int tipoMovimientosCuentasConsumos_ids { get; set; }
        public Nullable<long> ajustesCuenta_id { get; set; }
    }
}
