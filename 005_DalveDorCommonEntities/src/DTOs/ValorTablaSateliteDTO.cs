/*
 * One satellite-table value: a numeric valor_ids, its text, an optional external code, a code, a
 * description and the owning tablaSatelites_id.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class ValorTablaSateliteDTO
    {
        public int id { get; set; }
        public int valor_ids { get; set; }
        public string valorTexto { get; set; }
        public int? codigoExterno { get; set; }
        public string codigo { get; set; }
        public string descripcion { get; set; }
        public int tablaSatelites_id { get; set; }
    }
}
