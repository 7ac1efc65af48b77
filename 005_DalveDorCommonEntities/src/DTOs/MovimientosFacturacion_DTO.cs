/*
 * One movement on a client billing account: event text, type id, date, nullable debit and credit,
 * and balance before and after.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class MovimientosFacturacion_DTO
    {
        public Int64 id { get; set; }
        public int cliente_id { get; set; }
        public string eventoDescripcion { get; set; }
        public int tipoMovimientosFacturacion_ids { get; set; }
        public DateTime fechaMovimiento { get; set; }
        public decimal? debitoCuenta { get; set; }
        public decimal? creditoCuenta { get; set; }
        public decimal saldoAnterior { get; set; }
        public decimal saldoActual { get; set; }
        /// <summary>
        /// factura_id, cobroFactura_id and recibo_id are nullable, so a movement may point to any,
        /// all or none of them.
        /// </summary>
        public long? factura_id { get; set; }
        public long? cobroFactura_id { get; set; }
        public long? recibo_id { get; set; }
        public int ordenTransaccion { get; set; }
    }
}
