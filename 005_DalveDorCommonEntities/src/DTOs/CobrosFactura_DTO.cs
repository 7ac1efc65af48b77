/*
 * Describes a payment on one factura_id: collector, amount, dates, a liquidado flag, visit and
 * optional recibo, plus two int code fields.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class CobrosFactura_DTO
    {
        public long id { get; set; }
        public long factura_id { get; set; }
        public DateTime fechaCobro { get; set; }
        public DateTime fechaAlta { get; set; }
        public int cobradorUsuario_id { get; set; }
        public decimal montoCobro { get; set; }
        public bool liquidado { get; set; }
        public long? recibo_id { get; set; }
        public long visita_id { get; set; }
        /// <summary>
        /// notaDeCredito_id, hojaDeRuta_id, cheque_id and deposito_id are nullable and may each be
        /// absent, while factura_id and visita_id always hold a value, 0 by default.
        /// </summary>
        public long? notaDeCredito_id { get; set; }
        public int formaDeCobro_ids { get; set; }
        public long? hojaDeRuta_id { get; set; }
        public int formaDePago_ids { get; set; }
        public long? cheque_id { get; set; }
        public long? deposito_id { get; set; }
    }
}
