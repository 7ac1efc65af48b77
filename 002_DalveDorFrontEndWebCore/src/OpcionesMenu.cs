/*
 * Describes one menu entry: its level, display text, option code, link, icon class, parent menu
 * code, sort order and visibility. The constructor fills the role-link collection with an empty
 * HashSet, so a new instance never starts with a null collection.
 */
namespace DalveDor.FrontEnd.WebCore
{
    using System.Collections.Generic;

    public class OpcionesMenu
    {
        public OpcionesMenu()
        {
            this.OpcionesMenuXRols = new HashSet<OpcionesMenuXRol>();
        }

        public int id { get; set; }
        public int nivel { get; set; }
        public string displayText { get; set; }
        public string codigoOpcion { get; set; }
        public string href { get; set; }
        public string iconoCss { get; set; }
        public string parent_menu_codigo { get; set; }
        public int orden { get; set; }
        public bool visible { get; set; }
    
        public virtual ICollection<OpcionesMenuXRol> OpcionesMenuXRols { get; set; }
    }
}
