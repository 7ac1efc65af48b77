/*
 * Holds one planned client visit as a plain data object: client, reparto, date, the planning
 * reason and who planned it, plus display names and the address. There is no behavior, only public
 * properties.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ClientesPlanificados_DTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public int reparto_id { get; set; }
        public System.DateTime fechaReparto { get; set; }
        public int motivoDePlanificacion_ids { get; set; }
        public string comentarios { get; set; }
        public int usuarioReplanifica_id { get; set; }
        /// <summary>
        /// Nullable, so a planned visit may have no hoja de ruta attached yet.
        /// </summary>
        public Nullable<long> hojaDeRuta_id { get; set; }
        public string nombreCliente { get; set; }
        public string nombreReparto { get; set; }
        public string domicilioCompleto { get; set; }
        /// <summary>
        /// Coordinates are strings, so they must be parsed before any numeric or distance use.
        /// </summary>
        public string altitud { get; set; }
        public string longitud { get; set; }
        public string motivoPlanificacion { get; set; }
        public string usuarioPlanifica { get; set; }
    }
}
