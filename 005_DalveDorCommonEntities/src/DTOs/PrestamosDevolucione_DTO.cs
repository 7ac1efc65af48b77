/*
 * Records one loan or return action: article, quantity, client and billing client, user, timestamp
 * and comments. It also holds optional route-sheet, visita and prestamo ids and an optional
 * fechaVencimiento.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class PrestamosDevolucione_DTO
    {
        public int id { get; set; }
        public int tipoAccion_ids { get; set; }
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        public int cliente_id { get; set; }
        public long? hojaDeRuta_id { get; set; }
        public DateTime fechaHora { get; set; }
        public int usuario_id { get;  set; }
        public string comentarios { get;  set; }
        public bool eliminado { get; set; }
        public int clienteFactura_id { get; set; }
        public long? visita_id { get; set; }
        /// <summary>
        /// liquidada is a nullable bool. Code that tests it must handle true, false and null as
        /// three distinct states.
        /// </summary>
        public bool? liquidada { get; set; }
        public bool esPorRelevamiento { get; set; }
        public int? prestamo_id { get; set; }

        public DateTime? fechaVencimiento { get; set; }
    }
}
