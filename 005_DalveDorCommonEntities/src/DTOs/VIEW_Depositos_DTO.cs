/*
 * Holds one bank deposit as a plain data object: receipt number, bank, amount and how much has
 * been used, date, verification, and optional client, route, mobile and receipt links. It has no
 * behavior.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_Depositos_DTO
    {
        public long id { get; set; }
        public string nroDeComprobante { get; set; }
        public int banco_ids { get; set; }
        /// <summary>
        /// importe, montoUtilizado and saldoDisponible are set separately; nothing here keeps
        /// saldoDisponible equal to importe minus montoUtilizado.
        /// </summary>
        public decimal importe { get; set; }
        public decimal montoUtilizado { get; set; }
        public decimal saldoDisponible { get; set; }
        public System.DateTime fechaDeDeposito { get; set; }
        public Nullable<int> clienteEntrega_id { get; set; }
        public bool verificado { get; set; }        
        public string banco { get; set; }
        public string nombreCliente { get; set; }
        public Nullable<long> hojaDeRuta_id { get; set; }
        public Nullable<System.DateTime> fechaRegistro { get; set; }
        public Nullable<int> depositoMobile_id { get; set; }
        public Nullable<long> recibo_id { get; set; }
        /// <summary>
        /// Separate from montoUtilizado, and the class does not combine them.
        /// </summary>
        public decimal montoUtilizadoTemporal { get; set; }
    }
}
