/*
 * A credit note for a client, with date, description, decimal amount and an imputada flag.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class NotaDeCredito_DTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public DateTime fechaNotaDeCredito { get; set; }
        public string descripcion { get; set; }
        public decimal montoCredito { get; set; }
        public bool imputada { get; set; }
    }
}
