/*
 * Row of a view listing menu options per role, with nesting level, text, code, link, icon, parent
 * code, sort order and visibility.
 */
namespace DalveDor.BackEnd.Security
{
    public class VIEW_OpcionesMenuXRol
    {
        public int id { get; set; }
        public int opcion_id { get; set; }
        public int nivel { get; set; }
        public string displayText { get; set; }
        public string codigoOpcion { get; set; }
        public string href { get; set; }
        public string iconoCss { get; set; }
        public string parent_menu_codigo { get; set; }
        public int rol_id { get; set; }
        public int orden { get; set; }
        public bool visible { get; set; }
    }
}
