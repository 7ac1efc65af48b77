/*
 * Describes one menu entry with level, display text, code, link, CSS icon, order, visibility,
 * module and description.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class OpcionesMenu_DTO
    {

        public int id { get; set; }

        public int nivel { get; set; }

        public string displayText { get; set; }

        public string codigoOpcion { get; set; }

        public string href { get; set; }

        public string iconoCss { get; set; }

        /// <summary>
        /// Held as a string, unlike the int id, so the parent link is not made by id.
        /// </summary>
        public string parent_menu_codigo { get; set; }

        public int orden { get; set; }

        public bool visible { get; set; }

        public string modulo { get; set; }

        public string funcionalidad { get; set; }

        public string descripcion { get; set; }


    }
}
