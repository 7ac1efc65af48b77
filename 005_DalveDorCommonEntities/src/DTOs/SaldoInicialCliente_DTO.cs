/*
 * Holds a client's SaldoInicial amount with an Exitoso flag and Errores text. The invoice number,
 * date, total and saldo fields are optional, and null means they are not set.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class SaldoInicialCliente_DTO
    {
        public int Cliente_id { get; set; }

        public int IdExterno { get; set; }

        public decimal SaldoInicial { get; set; }

        public bool Exitoso { get; set; }

        public string Errores { get; set; }

        public string NroDeFactura { get; set; }

        public DateTime? FechaFactura { get; set; }

        public decimal? TotalFactura { get; set; }

        public decimal? SaldoFactura { get; set; }
    }
}
