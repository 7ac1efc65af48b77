/*
 * Holds one yard check of a reparto as a plain data object: time, who checked, event and state, an
 * optional linked departure check with its own time, user and event, approval data, distance
 * driven, and lists of articles and dispensers. Nothing is computed, and the two lists stay null
 * until a caller assigns them.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ControlesDePlaya_DTO
    {
        public long id { get; set; }
        public System.DateTime fechaHora { get; set; }
        public Nullable<int> usuarioControla_id { get; set; }        
        public int reparto_id { get; set; }        
        public long hojaDeRuta_id { get; set; }        
        public Nullable<int> tipoEvento_ids { get; set; }
        /// <summary>
        /// When this is null, the Salida fields below have nothing to describe and are expected to
        /// stay empty, though nothing enforces that.
        /// </summary>
        public Nullable<long> controlDePlayaSalida_id { get; set; }        
        public string nombreReparto { get; set; }        
        /// <summary>
        /// The name stays as usuarioControlla; serializers and mappers that match by name must use
        /// exactly this spelling.
        /// </summary>
        public string usuarioControlla { get; set; }
        public string evento { get; set; }
        public Nullable<System.DateTime> fechaHoraSalida { get; set; }
        public string usuarioControlaSalida { get; set; }
        public string eventoSalida { get; set; }
        public string pathRemito { get; set; }
        public Nullable<System.DateTime> fechaRuta { get; set; }
        /// <summary>
        /// int with no range check, so the caller must reject negative or unreasonable distances.
        /// </summary>
        public int kilometrosRodado { get; set; }
        public string comentarios { get; set; }
        public int estadoControlDePlaya_ids { get; set; }
        /// <summary>
        /// The approval user and time are both nullable and are set independently of
        /// estadoControlDePlaya_ids.
        /// </summary>
        public Nullable<int> usuarioAprueba_id { get; set; }
        public Nullable<System.DateTime> fechaHoraAprobacion { get; set; }
        public string usuarioAprueba { get; set; }
        
        public string estadoControlDePlaya { get; set; }

        /// <summary>
        /// Lists of VIEW_ArticulosXControlDePlaya_DTO and VIEW_Dispensers_DTO; both are null until
        /// assigned, so check before use.
        /// </summary>
        public List<VIEW_ArticulosXControlDePlaya_DTO> articulos { get; set; }
        public List<VIEW_Dispensers_DTO> dispensers { get; set; }

    }
}
