/*
 * Holds a credit note's amount, its usage figures and the related collection records.
 */
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_NotasDeCredito_DTO
    {
        /// <summary>
        /// Starts CobrosFacturas as an empty list so callers can add to it at once, though the
        /// public setter can still replace it with null.
        /// </summary>
        public VIEW_NotasDeCredito_DTO()
        {
            CobrosFacturas = new List<VIEW_CobrosFacturas_DTO>();
        }

        public long id { get; set; }
        public int cliente_id { get; set; }
        public System.DateTime fechaNotaDeCredito { get; set; }
        public string descripcion { get; set; }
        public decimal montoCredito { get; set; }

        public bool imputada { get; set; }

        public decimal utilizado { get; set; }
        public decimal? disponible { get; set; }

        public List<VIEW_CobrosFacturas_DTO> CobrosFacturas { get; set; }
    }
}
