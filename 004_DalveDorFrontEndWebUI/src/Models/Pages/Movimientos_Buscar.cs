/*
 * Holds a ClienteDTO, a fechaDesde and fechaHasta date pair and two decimal balances; unset dates
 * read as DateTime.MinValue and unset balances as 0.
 */
using System;
using System.Web;
using DalveDor.Common.Entities.DTOs;


namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Movimientos_Buscar
    {
        public ClienteDTO ClienteModelo { get; set; }

        public DateTime fechaDesde { get; set; }

        public DateTime fechaHasta { get; set; }

        public decimal SaldoConsumos { get; set; }

        public decimal SaldoFacturacion { get; set; }
    }
}
