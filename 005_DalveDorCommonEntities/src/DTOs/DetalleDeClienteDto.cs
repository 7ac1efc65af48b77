/*
 * Summarizes a client: name, reparto and address text, an abonos flag, string lists of disponibles
 * and comodatos, and two balances.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class DetalleDeClienteDto
    {
        public string nombreCliente { get; set; }
        public string reparto { get; set; }
        public string domiclioCompleto { get; set; }
        public Boolean tieneAbonos { get; set; }
        /// <summary>
        /// Neither list is created here, so both stay null until they are set.
        /// </summary>
        public List<string> disponibles{ get; set; }
        public List<string> comodatos { get; set; }
        public decimal saldoFacturacion { get; set; }
        public decimal saldoConsumos { get; set; }
        public int id { get; set; }
    }
}
