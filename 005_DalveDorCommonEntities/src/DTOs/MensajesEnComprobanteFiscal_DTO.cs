/*
 * Holds two shapes of a message tied to fiscal documents. The VIEW_ variant adds nombreCliente and
 * otherwise matches field for field. fechaDesde, fechaHasta and cliente_id are nullable, so a
 * message may have no start, end or client.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_MensajesEnComprobanteFiscal_DTO
    {
        public Int64 id { get; set; }
        public Nullable<DateTime> fechaDesde { get; set; }
        public Nullable<DateTime> fechaHasta { get; set; }
        public String mensaje { get; set; }
        public Nullable<Int32> cliente_id { get; set; }
        public String nombreCliente { get; set; }
        public Boolean activo { get; set; }
        /// <summary>
        /// Each of the four para* flags is independent and defaults to false, so a new instance has
        /// all of them off until set.
        /// </summary>
        public Boolean paraFacturas { get; set; }
        public Boolean paraRemitos { get; set; }
        public Boolean paraRecibos { get; set; }
        public Boolean paraEmails { get; set; }
        public Boolean esInformacion { get; set; }
    }

    public class MensajesEnComprobanteFiscal_DTO
    {
        public Int64 id { get; set; }
        public Nullable<DateTime> fechaDesde { get; set; }
        public Nullable<DateTime> fechaHasta { get; set; }
        public String mensaje { get; set; }
        public Nullable<Int32> cliente_id { get; set; }
        public Boolean activo { get; set; }
        public Boolean paraFacturas { get; set; }
        public Boolean paraRemitos { get; set; }
        public Boolean paraRecibos { get; set; }
        public Boolean paraEmails { get; set; }
        public Boolean esInformacion { get; set; }
    }
}
