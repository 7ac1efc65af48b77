/*
 * Temporary consumption payment for a venta_id: amount, receipt number, payment-form code, and
 * optional cheque and deposit ids in both long and int form.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public  class TEMP_CobroConsumo_DTO
    {
        public long id { get; set; }
        public long venta_id { get; set; }
        public decimal monto { get; set; }
        public string nroRecibo { get; set; }
        public int formaDePago_ids { get; set; }

        public long? cheque_id { get; set; }
        public long? deposito_id { get; set; }

        public int? chequeMobile_id { get; set; }
        public int? depositoMobile_id { get; set; }
    }
}
