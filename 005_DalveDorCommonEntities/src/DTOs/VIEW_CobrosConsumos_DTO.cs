/*
 * Holds one consumption payment as a plain data object: client, collection and entry dates,
 * collector, amount, settlement and deletion flags, and the visit and route it belongs to. It has
 * no behavior.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_CobrosConsumos_DTO
    {
        public long id { get; set; }        
        public int cliente_id { get; set; }        
        public System.DateTime fechaCobro { get; set; }        
        public System.DateTime fechaAlta { get; set; }        
        public int cobradorUsuario_id { get; set; }        
        /// <summary>
        /// Decimal amount with no sign or range check.
        /// </summary>
        public decimal montoCobro { get; set; }        
        public bool liquidado { get; set; }        
        public Nullable<long> recibo_id { get; set; }
        /// <summary>
        /// The eliminado flag defaults to false, so a record counts as not deleted unless a caller
        /// sets it.
        /// </summary>
        public bool eliminado { get; set; }
        public long visita_id { get; set; }
        /// <summary>
        /// Nullable, while visita_id is not, so a payment always carries a visit id (0 if unset)
        /// but may have no route.
        /// </summary>
        public Nullable<long> hojaDeRuta_id { get; set; }
        public string cobrador { get; set; }
        public string nombreReparto { get; set; }
        public int clienteFacturable_id { get; set; }
    }
}
