/*
 * Describes one invoice payment made during a sale on a route: the amount and receipt, the payment
 * method with an optional cheque or deposit, the withholdings applied, and the paid invoice's
 * number, date and total.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_TEMP_CobrosFacturas_DTO
    {
        public long id { get; set; }
        public long venta_id { get; set; }
        public long factura_id { get; set; }
        public decimal monto { get; set; }
        public string nroRecibo { get; set; }
        public int formaDePago_ids { get; set; }
        public long? cheque_id { get; set; }
        public long? deposito_id { get; set; }
        /// <summary>
        /// The six withholding amounts are non-nullable decimals that default to 0. Nothing here
        /// adds them to monto or compares them with montoFacturaTotal.
        /// </summary>
        public decimal retencionIVA { get; set; }
        public decimal retencionIngresosBrutos { get; set; }
        public decimal retencionSUSS { get; set; }
        public decimal retencionGanancias { get; set; }
        public decimal retencionComInd { get; set; }
        public decimal retencionOtras { get; set; }
        public string nombreCliente { get; set; }
        public System.DateTime fechaRuta { get; set; }
        public int estadoHojaDeRuta_ids { get; set; }
        public string nombreReparto { get; set; }
        public string formaDePago { get; set; }
        public int reparto_id { get; set; }
        public decimal montoFacturaTotal { get; set; }
        public System.DateTime fechaFactura { get; set; }
        public int cliente_id { get; set; }
        public string nroFactura { get; set; }
        /// <summary>
        /// The electronic voucher number, its type and the point of sale are nullable, so an
        /// invoice without them carries null here.
        /// </summary>
        public long? numeroComprobante { get; set; }
        public int? tipoComprobanteAfip { get; set; }
        public int? puntoDeVenta { get; set; }
        public string tipoFactura { get; set; }
    }
}
