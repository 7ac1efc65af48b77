/*
 * Temporary payment applied to one factura_id within a venta_id. It holds the amount, receipt
 * number and payment form, optional cheque and deposit ids, and six separate withholding amounts.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public  class TEMP_CobrosFacturas_DTO
    {
        public long venta_id { get; set; }
        public long factura_id { get; set; }
        public decimal monto { get; set; }
        public string nroRecibo { get; set; }
        public int formaDePago_ids { get; set; }
        public long? cheque_id { get; set; }
        public long? deposito_id { get; set; }
        public decimal retencionIVA { get; set; }
        public decimal retencionIngresosBrutos { get; set; }
        public decimal retencionSUSS { get; set; }
        public decimal retencionGanancias { get; set; }
        public decimal retencionComInd { get; set; }
        public decimal retencionOtras { get; set; }
        /// <summary>
        /// These two ids are plain int, unlike the nullable cheque_id and deposito_id above, so an
        /// unset value reads as 0 rather than null.
        /// </summary>
        public int chequeMobile_id { get; set; }
        public int depositoMobile_id { get; set; }
        public FormasDePago formaDePago { get; set; }
    }
}
