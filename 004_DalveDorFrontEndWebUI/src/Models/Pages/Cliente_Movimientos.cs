/*
 * Model for a client's movements between two dates. Consumption and invoice movements are kept in
 * separate lists, each with its own decimal saldo.
 */
using System;
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_Movimientos
    {
        public ClienteDTO ClienteModelo { get; set; }

        /// <summary>
        /// Non-nullable, so both dates are DateTime.MinValue until set.
        /// </summary>
        public DateTime fechaDesde { get; set; }

        public DateTime fechaHasta { get; set; }

        public List<VIEW_MovimientosConsumos_DTO> MovimientosConsumos { get; set; }

        public List<VIEW_MovimientosFacturas_DTO> MovimientosFacturacion { get; set; }

        public decimal SaldoConsumos { get; set; }
        public decimal SaldoFacturacion { get; set; }

    }
}
