/*
 * Has the same fields as ValorTablaSateliteDTO and adds nombreTabla, which holds the table name
 * alongside its tablaSatelites_id.
 */
namespace DalveDor.Common.Entities.DTOs
{
   public class SAT_Motivos_Devolucion_DTO
    {
       public int id { get; set; }
       public int valor_ids { get; set; }
       public string valorTexto { get; set; }
       public int? codigoExterno { get; set; }
       public string codigo { get; set; }
       public string descripcion { get; set; }
       public int tablaSatelites_id { get; set; }
       public string nombreTabla { get; set; }
    }
}
