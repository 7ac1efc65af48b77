/*
 * Lists per-customer account status rows. Each row holds optional limits, balances, last
 * collection and delivery dates, and seven nullable per-weekday values. Three read-only flags are
 * computed from the limits: superaFacturas and superaSaldoPermitido each compare one optional
 * limit with a current figure, and superaPermitido combines the two. The flags have no setters, so
 * they are recomputed on every read from the current field values.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.Reportes
{
    public class EstadoDeCuentaDeCliente
    {
        public List<ItemEstadoDeCuentaDeCliente> items { get; set; }
    }

    public class ItemEstadoDeCuentaDeCliente
    {
        public int clienteId { get; set; }
        public string nombreCliente { get; set; }
        public string tipo { get; set; }
        public string reparto { get; set; }
        public string estado { get; set; }
        public string condicionIva { get; set; }
        public int? limiteFacturas { get; set; }
        public decimal? limiteSaldoPermitido { get; set; }
        public decimal saldoFacturas { get; set; }
        public decimal saldosConsumosPendientes { get; set; }
        public decimal creditoAFavor { get; set; }
        public decimal saldoTotal { get; set; }
        public int cantidadFacturas { get; set; }
        public DateTime? fechaUltimoCobro { get; set; }
        public DateTime? fecghaUltimaEntrega { get; set; }
        public int? diaLunes { get; set; }
        public int? diaMartes { get; set; }
        public int? diaMiercoles { get; set; }
        public int? diaJueves { get; set; }
        public int? diaViernes { get; set; }
        public int? diaSabado { get; set; }
        public int? diaDomingo { get; set; }
        /// <summary>
        /// True when no invoice limit is set, or when the limit is strictly greater than
        /// cantidadFacturas. A limit of 5 with 3 invoices gives true; a limit of 3 with 3 gives
        /// false.
        /// </summary>
        public bool superaFacturas
        {
            get
            {
                if (limiteFacturas.HasValue)
                {
                    return limiteFacturas.Value > this.cantidadFacturas;
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// Same rule against saldoFacturas. A limit of 1000 with a balance of 999.99 gives true,
        /// 1000 with 1000 gives false, and no limit gives true.
        /// </summary>
        public bool superaSaldoPermitido
        {
            get
            {
                if (limiteSaldoPermitido.HasValue)
                {
                    return limiteSaldoPermitido.Value > this.saldoFacturas;
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// True if either check is true, so a customer with neither limit set always reads true.
        /// </summary>
        public bool superaPermitido
        {
            get
            {
                return this.superaFacturas || this.superaSaldoPermitido;
            }
        }
    }
}
