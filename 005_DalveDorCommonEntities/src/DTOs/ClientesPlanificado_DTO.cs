/*
 * Plain record of a client scheduled on a delivery route for a date, with the planning reason, the
 * replanning user and comments.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class ClientesPlanificado_DTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public int reparto_id { get; set; }
        public System.DateTime fechaReparto { get; set; }
        public int motivoDePlanificacion_ids { get; set; }
        public string comentarios { get; set; }
        public int usuarioReplanifica_id { get; set; }
        /// <summary>
        /// Nullable, so a planned entry can exist without any route sheet id.
        /// </summary>
        public Nullable<long> hojaDeRuta_id { get; set; }
    }
}
