/*
 * Holds, for each client and route sheet, the amounts collected on account and for consumption,
 * the payment method and route details. The two amounts are stored separately and are not summed
 * here.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_TEMP_CobrosConsumosACuenta_DTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public long hojaDeRuta_id { get; set; }
        public System.DateTime fechaRuta { get; set; }
        public int estadoHojaDeRuta_ids { get; set; }
        public string nombreReparto { get; set; }
        public string nombreCliente { get; set; }
        public decimal montoCobroACuenta { get; set; }
        public decimal montoCobroConsumos { get; set; }
        public string formaDePago { get; set; }
        public int reparto_id { get; set; }
    }
}
