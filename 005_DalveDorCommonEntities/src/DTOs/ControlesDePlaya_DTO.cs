/*
 * Describes one control record for a reparto and hoja de ruta: time, controlling and approving
 * users, kilometers, comments, a state id, and lists of controlled articles and dispensers.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class ControlesDePlaya_DTO
    {
        public long id { get; set; }
        public DateTime fechaHora { get; set; }
        public int? usuarioControla_id { get; set; }
        public int reparto_id { get; set; }
        public long hojaDeRuta_id { get; set; }
        public int? tipoEvento_ids { get; set; }
        public long? controlDePlayaSalida_id { get; set; }
        public string pathRemito { get; set; }
        public int kilometrosRodado { get; set; }
        public string comentarios { get; set; }
        public int estadoControlDePlaya_ids { get; set; }
        /// <summary>
        /// usuarioAprueba_id and fechaHoraAprobacion are both nullable, so a record can leave both
        /// empty.
        /// </summary>
        public int? usuarioAprueba_id { get; set; }
        public DateTime? fechaHoraAprobacion { get; set; }
        public List<ArticulosXControlDePlaya_DTO> articulosControlados { get; set; }
        /// <summary>
        /// Dispensers appear twice, as full VIEW_Dispensers_DTO objects and as bare int ids, and
        /// nothing here keeps the two lists in step.
        /// </summary>
        public List<VIEW_Dispensers_DTO> dispensersControlados { get; set; }
        public List<int> idsDispensersControlados { get; set; }
    }
}
