/*
 * A flat read row that joins a menu option's fields with a role id. It carries the columns of
 * OpcionesMenu together with the link id, opcion_id and rol_id of OpcionesMenuXRol.
 */
namespace DalveDor.FrontEnd.WebCore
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
