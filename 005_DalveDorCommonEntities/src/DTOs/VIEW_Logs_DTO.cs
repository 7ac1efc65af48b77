using System;

namespace DalveDor.Common.Entities.DTOs
{
    /// <summary>
    /// Log entry joined with the user and the log type. The user fields are nullable because an
    /// entry need not belong to a known user.
    /// </summary>
    public class VIEW_Logs_DTO
    {
        public long id { get; set; }
        public System.DateTime fechaHora { get; set; }
        public string username { get; set; }
        public string mensaje { get; set; }
        public int tipoLog_ids { get; set; }
        public string funcionalidad { get; set; }
        public string entidad { get; set; }
        /// <summary>
        /// Null when the message concerns no specific record, in which case entidad has nothing to
        /// point at.
        /// </summary>
        public Nullable<long> entidadId { get; set; }
        public string nombreApellido { get; set; }
        public Nullable<int> usuario_id { get; set; }
        public string tipoLog { get; set; }
    }
}
