/*
 * Lists vouchers for a client dashboard, each with its own nested list of payments applied to it.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs.AccesoWebCliente
{
    public class DashboardComprobante
    {
        public List<Comprobante> comprobantes { get; set; }

    }

    public class Comprobante
    {
        public long idComprobante { get; set; }
        /// <summary>
        /// esFactura and esAfip are separate flags; nothing here ties one to the other.
        /// </summary>
        public bool esFactura { get; set; }
        public bool esAfip { get; set; }
        public DateTime fecha { get; set; }
        public string tipo { get; set; }
        public string descripcion { get; set; }
        public string estado { get; set; }
        public string remitosAsociados { get; set; }
        public decimal importe { get; set; }
        /// <summary>
        /// vencimiento and saldo are nullable, so a voucher may carry no due date or balance.
        /// </summary>
        public DateTime? vencimiento { get; set; }
        public decimal? saldo { get; set; }
        public List<CobroDeComprobante> cobros { get; set; }

    }

    public class CobroDeComprobante
    {
        public DateTime fecha { get; set; }
        public decimal importe { get; set; }
        public string formaDePago { get; set; }
        public string descripcion { get; set; }
        /// <summary>
        /// Nullable, so a payment need not point to a receipt.
        /// </summary>
        public long? idRecibo { get; set; }
        public string infoCobro { get; set; }
    }
}
