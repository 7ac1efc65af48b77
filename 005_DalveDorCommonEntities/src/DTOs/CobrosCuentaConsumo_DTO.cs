/*
 * Describes a consumption-account payment: client, collector user, amount, collection and creation
 * dates, and liquidado and eliminado flags.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class CobrosCuentaConsumo_DTO
    {
        public Int64 id { get; set; }
        public Int32 cliente_id { get; set; }
        public DateTime fechaCobro { get; set; }
        public DateTime fechaAlta { get; set; }
        public Int32 cobradorUsuario_id { get; set; }
        public decimal montoCobro { get; set; }
        public bool liquidado { get; set; }
        /// <summary>
        /// Nullable, so a payment can exist with no recibo_id, while visita_id below is not
        /// nullable and defaults to 0.
        /// </summary>
        public Int64? recibo_id { get; set; }
        public Boolean eliminado { get; set; }
        public Int64 visita_id { get; set; }
    }
}
