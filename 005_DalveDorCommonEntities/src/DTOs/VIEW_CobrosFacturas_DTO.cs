/*
 * Holds one invoice payment as a plain data object: client display data, the invoice paid, amount
 * and dates, collector, payment method, and optional receipt, credit note and route links. There
 * is no behavior, only public properties.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_CobrosFacturas_DTO
    {
        public string nombreCliente { get; set; }
        public string domicilioCompleto { get; set; }        
        public long id { get; set; }
        /// <summary>
        /// factura_id is non-nullable, so every instance refers to one invoice; an unset value
        /// reads as 0.
        /// </summary>
        public long factura_id { get; set; }        
        public System.DateTime fechaCobro { get; set; }        
        public System.DateTime fechaAlta { get; set; }        
        public int cobradorUsuario_id { get; set; }        
        public decimal montoCobro { get; set; }        
        public bool liquidado { get; set; }        
        public Nullable<long> recibo_id { get; set; }
        public long visita_id { get; set; }
        /// <summary>
        /// Nullable, so most payments can leave it empty; nothing here links it to
        /// formaDeCobro_ids.
        /// </summary>
        public Nullable<long> notaDeCredito_id { get; set; }
        /// <summary>
        /// Each _ids field comes with a matching display string, and the two are filled separately,
        /// so they can disagree if a caller changes only one of them.
        /// </summary>
        public int formaDeCobro_ids { get; set; }
        public string formaDeCobro { get; set; }
        public Nullable<long> hojaDeRuta_id { get; set; }
        public int cliente_id { get; set; }
        public string nroFactura { get; set; }
        /// <summary>
        /// The three due dates are independent and nullable; the class neither orders them nor
        /// requires any of them.
        /// </summary>
        public Nullable<System.DateTime> fechaVencimiento1 { get; set; }
        public Nullable<System.DateTime> fechaVencimiento2 { get; set; }
        public Nullable<System.DateTime> fechaVencimiento3 { get; set; }
        public string tipoFactura { get; set; }
        public int tipoFactura_ids { get; set; }
    }
}
