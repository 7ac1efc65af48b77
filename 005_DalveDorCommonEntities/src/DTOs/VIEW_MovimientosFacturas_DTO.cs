/*
 * One billing-account movement row with debit, credit, running balance and optional links to
 * factura, recibo and cobro; no logic.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_MovimientosFacturas_DTO
    {
        public string eventoDescripcion { get; set; }
        public System.DateTime fechaMovimiento { get; set; }
        public string nroFactura { get; set; }
        public Nullable<decimal> debitoCuenta { get; set; }
        public Nullable<decimal> creditoCuenta { get; set; }
        public decimal saldoActual { get; set; }
        public string nroRecibo { get; set; }
        public int cliente_id { get; set; }
        public Nullable<long> recibo_id { get; set; }
        public int tipoMovimientosFacturacion_ids { get; set; }
        public Nullable<long> cobroFactura_id { get; set; }
        public Nullable<long> factura_id { get; set; }
        /// <summary>
        /// id is a required long, while the recibo, cobro and factura links above are nullable.
        /// </summary>
        public long id { get; set; }
    }
}
