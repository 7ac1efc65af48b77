/*
 * Carries one consumption payment made during a sale on a route: the amount and receipt, the
 * payment method with an optional cheque or deposit, and route and client details.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class ViewTempCobrosConsumosDto
    {
        public string nombreCliente { get; set; }
        public System.DateTime fechaRuta { get; set; }
        public int estadoHojaDeRuta_ids { get; set; }
        public string nombreReparto { get; set; }
        public int reparto_id { get; set; }
        public long id { get; set; }
        public long venta_id { get; set; }
        public string nroRecibo { get; set; }
        public decimal monto { get; set; }
        public int formaDePago_ids { get; set; }
        /// <summary>
        /// The cheque and deposit ids are nullable, so a payment linked to neither holds null in
        /// both.
        /// </summary>
        public long? cheque_id { get; set; }
        public long? deposito_id { get; set; }
        public int cliente_id { get; set; }
        public string formaDePago { get; set; }
    }
}
