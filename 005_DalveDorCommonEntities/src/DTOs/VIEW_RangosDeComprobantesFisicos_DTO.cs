/*
 * View row of a physical voucher number range: type, prefix, from and to bounds, creation date,
 * optional assignment to a route with its date and user, plus display names.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_RangosDeComprobantesFisicos_DTO
    {
        public long id { get; set; }
        public int tipoDeComprobanteFisico_ids { get; set; }
        public long prefijo { get; set; }
        public long desde { get; set; }
        public long hasta { get; set; }
        public System.DateTime fechaDeAlta { get; set; }
        public Nullable<int> reparto_id { get; set; }
        public Nullable<System.DateTime> fechaDeAsignacion { get; set; }
        public Nullable<int> usuarioAsigna_id { get; set; }
        public bool activo { get; set; }
        public string nombreReparto { get; set; }
        public string tipoComprobanteFisico { get; set; }
    }
}
