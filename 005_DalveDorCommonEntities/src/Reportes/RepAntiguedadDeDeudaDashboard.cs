/*
 * Holds a debt-aging report: per-customer rows plus dashboard totals across the same seven balance
 * buckets. The buckets are the total invoice balance, the not-yet-due part, fields named for 30,
 * 60, 90 and 120 days, and an older one. Each row also stores a matching count per bucket, and the
 * customer's route, status, type, optional limits and per-weekday values. The classes do no
 * summing, so the dashboard totals match the rows only as the producer fills them.
 */
using System.Collections.Generic;

namespace DalveDor.Common.Entities.Reportes {
    public class RepAntiguedadDeDeudaDashboard {
        public List<RepAntiguedadDeDeudaItem> items { get; set; }

        public decimal saldoFacturas { get; set; }
        public decimal saldoNoVencido { get; set; }
        public decimal saldo30Dias { get; set; }
        public decimal saldo60Dias { get; set; }
        public decimal saldo90Dias { get; set; }
        public decimal saldo120Dias { get; set; }
        public decimal saldoAntiguo { get; set; }
    } 

    public class RepAntiguedadDeDeudaItem {
        public int cliente_id { get; set; }
        public string cliente { get; set; }
        public int reparto_id { get; set; }
        public string reparto { get; set; }
        public int estado_id { get; set; }
        public string estado { get; set; }
        public int tipo_id { get; set; }
        public string tipo { get; set; }
        public int? diaLunes { get; set; }
        public int? diaMartes { get; set; }
        public int? diaMiercoles { get; set; }
        public int? diaJueves { get; set; }
        public int? diaViernes { get; set; }
        public int? diaSabado { get; set; }
        public int? diaDomingo { get; set; }
        public decimal? limiteCredito { get; set; }
        public int? limiteCantidadFacturas { get; set; }
        public decimal saldoFacturas { get; set; }
        public decimal saldoNoVencido { get; set; }
        public decimal saldo30Dias { get; set; }
        public decimal saldo60Dias { get; set; }
        public decimal saldo90Dias { get; set; }
        public decimal saldo120Dias { get; set; }
        public decimal saldoAntiguo { get; set; }
        /// <summary>
        /// The counts pair one for one with the saldo fields above, so cantSaldo60Dias pairs with
        /// saldo60Dias. They are ints and hold counts, not amounts.
        /// </summary>
        public int cantSaldoFacturas { get; set; }
        public int cantSaldoNoVencido { get; set; }
        public int cantSaldo30Dias { get; set; }
        public int cantSaldo60Dias { get; set; }
        public int cantSaldo90Dias { get; set; }
        public int cantSaldo120Dias { get; set; }
        public int cantSaldoAntiguo { get; set; }
    }
}
