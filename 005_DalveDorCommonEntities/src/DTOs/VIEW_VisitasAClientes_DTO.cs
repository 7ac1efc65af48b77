/*
 * A client-visit view row: visit time, result and type both as text and as ids, coordinates,
 * delivery, amounts, and an optional route sheet with its delivery name.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_VisitasAClientes_DTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public DateTime fechaHora { get; set; }
        public string resultadoVisita { get; set; }
        public int resultadoVisita_ids { get; set; }
        public int tipoVisita_ids { get; set; }
        public string tipoVisita { get; set; }
        public string altitud { get; set; }
        public string longitud { get; set; }

        public Nullable<int> reparto_id { get; set; }

        /// <summary>
        /// Amounts are non-nullable here, unlike in VIEW_VentasEntregas_DTO, so they read 0 when
        /// unset.
        /// </summary>
        public decimal montoTotalVenta { get; set; }
        public decimal totalCobradoFactura { get; set; }
        public decimal totalCobrado { get; set; }
         public Nullable<long> hojaDeRuta_id { get; set; }

         public string nombreRepartoHojaDeRuta { get; set; }
    }
}
