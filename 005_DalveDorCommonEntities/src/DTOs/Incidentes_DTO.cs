/*
 * Records an incident: registration time and user, an optional client, title and description,
 * type, subtype, severity and state ids, a responsible user and an optional group, and optional
 * links to a pedido, a parent client, a servicio técnico and another incident.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class Incidentes_DTO
    {
        public Int64 id { get; set; }
        public DateTime fechaHoraRegistro { get; set; }
        public int usuarioRegistra { get; set; }
        public int? cliente_id { get; set; }
        public String titulo { get; set; }
        public String descripcion { get; set; }
        public Int32 tipoIncidente_ids { get; set; }
        public Int32 severidad_ids { get; set; }
        public Int32? pedido_id { get; set; }
        public Int32 usuarioResponsable_id { get; set; }
        /// <summary>
        /// Both close dates are nullable, so the estimated and the real closing can each be unset.
        /// </summary>
        public DateTime? fechaCierreEstimado { get; set; }
        public DateTime? fechaCierreReal { get; set; }
        public Int32 estadoIncidente_ids { get; set; }
        public Boolean eliminado { get; set; }
        public Int32 subTipoIncidente_ids { get; set; }
        public Int32? clientePadre_id { get; set; }
        public Int64? servicioTecnico_id { get; set; }
        public Int64? incidenteRelacionado { get; set; }
        public int? grupoResponsable_ids { get; set; }
    }
}
