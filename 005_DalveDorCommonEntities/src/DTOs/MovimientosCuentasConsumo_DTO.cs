/*
 * One movement on a client consumption account: event text, type id, date, nullable debit and
 * credit, balance before and after, optional source ids and an ordenTransaccion.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class MovimientosCuentasConsumo_DTO
    {
        public Int64 id { get; set; } 
        public int cliente_id { get; set; } 
        public string eventoDescripcion { get; set; } 
        public int tipoMovimientosCuentasConsumos_ids { get; set; } 
        public DateTime fechaMovimiento { get; set; } 
        public decimal? debitoCuenta { get; set; } 
        public decimal? creditoCuenta { get; set; } 
        /// <summary>
        /// Both balances are stored values, and nothing here derives saldoActual from the other
        /// amounts.
        /// </summary>
        public decimal saldoAnterior { get; set; } 
        public decimal saldoActual { get; set; } 
        public Int64? ventaEntrega_id { get; set; } 
        public Int64? cobroCuenta_id { get; set; } 
        public Int64? recibo_id { get; set; } 
        public Int64? remito_id { get; set; } 
        public int ordenTransaccion { get; set; } 
    }
}
