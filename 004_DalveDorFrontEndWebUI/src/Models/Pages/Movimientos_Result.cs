/*
 * Shares ClienteModelo, fechaDesde and fechaHasta with Movimientos_Buscar, but carries two row
 * lists, one of consumption movements and one of invoicing movements, instead of balances.
 */
using System;
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Movimientos_Result
    {
        public ClienteDTO ClienteModelo { get; set; }

        public DateTime fechaDesde { get; set; }

        public DateTime fechaHasta { get; set; }

        public List<VIEW_MovimientosConsumos_DTO> MovimientosConsumos { get; set; }

        public List<VIEW_MovimientosFacturas_DTO> MovimientosFacturacion { get; set; }

    }
}
