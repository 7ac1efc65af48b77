/*
 * Holds a client's VIEW_Clientes_DTO, invoices, two decimal balances, a
 * ObtenerSaldosDelCliente_DTO, a sale date, an article list and the selected article, plus nested
 * article lines.
 */
using System;
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;


namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class VentasEntregas_SeccionCliente
    {
        public VIEW_Clientes_DTO ClienteActual { get; set; }

        public List<VIEW_Facturas_DTO> FacturasActuales { get; set; }

        public decimal SaldoFacturas { get; set; }

        public decimal SaldoConsumos { get; set; }

        public DateTime FechaVenta { get; set; }
       
        public ObtenerSaldosDelCliente_DTO SaldosDelCliente { get; set; }

        public List<VIEW_Articulos_DTO> ArticulosLista { get; set; }

        public int ArticuloSeleccionado { get; set; }

        /// <summary>
        /// The element type is VentasEntregas_RegistroArticulo, so each line brings its own article
        /// list, quantities and prices.
        /// </summary>
        public List<VentasEntregas_RegistroArticulo> ArticulosDelCliente { get; set; }
    }
}
