/*
 * Links one menu option to one role by id, and navigates to that option.
 */
namespace DalveDor.FrontEnd.WebCore
{
    public class OpcionesMenuXRol
    {
        public int id { get; set; }
        public int opcion_id { get; set; }
        public int rol_id { get; set; }
    
        public virtual OpcionesMenu OpcionesMenu { get; set; }
    }
}
