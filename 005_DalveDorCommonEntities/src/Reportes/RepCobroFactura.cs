/*
 * One row of an invoice collection report. It pairs an invoice (number, type, amount, remaining
 * saldo, due and issue dates, esAfip flag, delivery info) with one collection against it (date,
 * amount, receipt number, payment form). fechaEntregada is the only nullable date, so a row may
 * lack it while every other date is set.
 */
using System;

namespace DalveDor.Common.Entities.Reportes {
    public class RepCobroFactura {
        public bool esAfip { get; set; }
        public string nroComprobante { get; set; }
        public string tipoComprobante { get; set; }
        public decimal monto { get; set; }
        public decimal saldo { get; set; }
        public DateTime vencimiento { get; set; }
        public DateTime fechaFactura { get; set; }
        public int cliente_id { get; set; }
        public string cliente { get; set; }
        public decimal porcentajeAbonado { get; set; }
        public DateTime? fechaEntregada { get; set; }
        public string medioEntregada { get; set; }
        public DateTime fechaCobro { get; set; }
        public decimal montoDelCobro { get; set; }
        public string nroRecibo { get; set; }
        public string formaDePago { get; set; }
        public string infoCobro { get; set; }
    }
}
