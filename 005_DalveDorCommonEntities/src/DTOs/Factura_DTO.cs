/*
 * Carries one invoice as public auto-properties with no logic; amounts are decimal, and optional
 * dates and links use Nullable from the System import.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class Factura_DTO
    {
        public long id { get; set; }
        public string nroFactura { get; set; }
        public int cliente_id { get; set; }
        /// <summary>
        /// fechaFacturaa is a non-nullable DateTime, so an unset instance holds DateTime.MinValue
        /// rather than null.
        /// </summary>
        public System.DateTime fechaFactura { get; set; }
        public long procesoFacturacion_id { get; set; }
        public int tipoFactura_ids { get; set; }
        public decimal montoFacturaTotal { get; set; }
        public decimal montoFacturaIVA { get; set; }
        /// <summary>
        /// There are three due dates but only two interest values: the first due date has no
        /// matching interest field, and all five are nullable.
        /// </summary>
        public Nullable<System.DateTime> fechaVencimiento1 { get; set; }
        public Nullable<System.DateTime> fechaVencimiento2 { get; set; }
        public Nullable<System.DateTime> fechaVencimiento3 { get; set; }
        public Nullable<decimal> interesVencimiento2 { get; set; }
        public Nullable<decimal> interesVencimiento3 { get; set; }
        public int estadoFactura_ids { get; set; }
        public string leyenda1 { get; set; }
        public string leyenda2 { get; set; }
        public string leyenda3 { get; set; }
        public string leyenda4 { get; set; }
        public string codigoAfip { get; set; }
        public bool eliminada { get; set; }
        public string pathFactura { get; set; }
        public Nullable<long> facturaElectronica_id { get; set; }
        /// <summary>
        /// Bool flags default to false, so facturarAfip, the two delivery flags and impresa read
        /// false on a new instance until a caller sets them.
        /// </summary>
        public bool facturarAfip { get; set; }
        public string pathFacturaDuplicado { get; set; }
        public bool entregadaPapel { get; set; }
        public bool entregadaEmail { get; set; }
        public Nullable<System.DateTime> fechaEntregadaPapel { get; set; }
        public Nullable<System.DateTime> fechaEntregadaEmail { get; set; }
        public bool impresa { get; set; }
    }
}
