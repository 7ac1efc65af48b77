/*
 * Stores a deposit with comprobante number, bank id, amount and date, a verificado flag, and an
 * optional client, hoja de ruta and registration date.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class Deposito_DTO
    {
        public Int64 id { get; set; }
        public string nroDeComprobante { get; set; }
        public int banco_ids { get; set; }
        public decimal importe { get; set; }
        public DateTime fechaDeDeposito { get; set; }
        public int? clienteEntrega_id { get; set; }
        public bool verificado { get; set; }
        /// <summary>
        /// Nullable int, the same type as DepositoMobile_DTO.deposito_id.
        /// </summary>
        public int? depositoMobile_id { get; set; }
        public long? hojaDeRuta_id { get; set; }
        public DateTime? fechaRegistro { get; set; }
    }
}
