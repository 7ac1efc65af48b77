/*
 * Links one menu option id to one role id, one pair per row.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class OpcionesMenuXRol_DTO
    {
        
        public int id { get; set; }
            
        public int opcion_id { get; set; }
        
        public int rol_id { get; set; }
    }
}
