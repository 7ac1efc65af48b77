/*
 * Holds one IVA type with its name and two decimal values, a percentage and a factor.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class TiposDeIvaDTO
    {
        public int id { get; set; }
        public string tipoDeIva { get; set; }
        public decimal porcentaje { get; set; }
        public decimal factor { get; set; }
    }
}
