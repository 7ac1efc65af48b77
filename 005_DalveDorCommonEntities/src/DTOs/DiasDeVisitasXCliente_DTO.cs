/*
 * Links one client to one visit day with a decimal sort position; no logic.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class DiasDeVisitasXCliente_DTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public int dia_ids { get; set; }
        public decimal orden { get; set; }
    }
}
