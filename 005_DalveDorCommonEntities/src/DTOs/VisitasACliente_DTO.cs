/*
 * A stored visit to a client: time, result and type ids, coordinates as text, and optional
 * delivery and route-sheet ids, without the view's text columns.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VisitasACliente_DTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public DateTime fechaHora { get; set; }
        public int resultadoVisita_ids { get; set; }
        public int tipoVisita_ids { get; set; }
        public string altitud { get; set; }
        public string longitud { get; set; }

        public Nullable<int> reparto_id { get; set; }
        public Nullable<long> hojaDeRuta_id { get; set; }
    }
}
