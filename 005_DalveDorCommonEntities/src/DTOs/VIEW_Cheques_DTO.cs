/*
 * Holds the data of one cheque as a plain data object: issuer, number, bank, amount, due date, the
 * client it came from and how much of it has been used. No member computes anything, and every
 * value is whatever the caller assigns.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_Cheques_DTO
    {
        public long id { get; set; }
        public string librador { get; set; }
        public string nroCheque { get; set; }
        /// <summary>
        /// banco_ids is a non-nullable int that defaults to 0 when unset, while the bank name and
        /// code strings default to null.
        /// </summary>
        public int banco_ids { get; set; }
        public decimal importe { get; set; }
        public System.DateTime fechaVencimiento { get; set; }
        public Nullable<int> clienteEntrega_id { get; set; }
        public bool cobrado { get; set; }
        public string nroSucursalBanco { get; set; }
        public string banco { get; set; }
        public string codigoBanco { get; set; }
        public string nombreCliente { get; set; }
        public Nullable<long> hojaDeRuta_id { get; set; }
        public Nullable<System.DateTime> fechaRecibido { get; set; }
        public Nullable<int> chequeMobile_id { get; set; }
        /// <summary>
        /// The class keeps no relation between importe, totalUtilizado and saldoDisponible; the
        /// caller has to keep them consistent with each other.
        /// </summary>
        public decimal totalUtilizado { get; set; }
        public decimal saldoDisponible { get; set; }
        public Nullable<long> recibo_id { get; set; }
        /// <summary>
        /// The two temporal amounts are separate from the confirmed totals above, and nothing here
        /// merges them.
        /// </summary>
        public decimal totalUtilizadoTemporal { get; set; }
        public decimal montoUtilizadoTemporal { get; set; }
    }
}
