/*
 * Pairs a client id and name with two decimal balances, one per account named below; no logic.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class ObtenerSaldosDelCliente_DTO
    {
        public int cliente_id { get; set; }
        public string nombreCliente { get; set; }
        public decimal saldoCuentaConsumo { get; set; }
        public decimal saldoCuentaFacturacion { get; set; }
    }
}
