/*
 * One satellite-table value: id, value code, text, optional external code, code, description and
 * optional owning table id.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class ValoresTablasSateliteDTO
    {
        public int id { get; set; }
        public int valor_ids { get; set; }
        public string valorTexto { get; set; }
        public int? codigoExterno { get; set; }
        public string codigo { get; set; }
        public string descripcion { get; set; }
        public int? tablaSatelites_id { get; set; }
    }
}
