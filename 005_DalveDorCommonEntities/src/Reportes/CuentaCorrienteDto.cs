/*
 * Carries the data for an account statement. The header holds the customer, dates, address and
 * four free-text legend lines, along with opening, closing and total balances split into
 * consumption and invoice figures. RegistroCuentaCorrienteDto rows hold the individual movements.
 * Nothing here calculates, so saldoTotal is stored on its own and is not derived from the other
 * balance fields.
 */
using System;

namespace DalveDor.Common.Entities.Reportes {
    public class CuentaCorrienteDto {
        public DateTime fechaEmision { get; set; }
        public DateTime fechaDesde { get; set; }
        public DateTime fechaHasta { get; set; }
        public int clienteId { get; set; }
        public string nombreCliente { get; set; }
        public string domicilio { get; set; }
        public decimal saldoConsumosActual { get; set; }
        public decimal saldoFacturas { get; set; }
        public decimal saldoTotal { get; set; }
        public string leyenda1 { get; set; }
        public string leyenda2 { get; set; }
        public string leyenda3 { get; set; }
        public string leyenda4 { get; set; }
        public decimal saldoFacturacionAlInicio { get; set; }
        public decimal saldoFacturacionAlFinal { get; set; }
        public decimal saldoConsumosAlInicio { get; set; }
        public decimal saldoConsumosAlFinal { get; set; }
    }

    public class RegistroCuentaCorrienteDto {
        public DateTime fecha { get; set; }
        public string detalle { get; set; }
        public int cantidad { get; set; }
        public decimal subtotal { get; set; }
        public decimal MontoCobrado { get; set; }
    }
}
