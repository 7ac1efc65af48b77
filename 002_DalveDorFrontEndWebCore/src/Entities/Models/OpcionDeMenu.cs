/*
 * Wraps one top-level menu entry with its child entries, and answers what a menu view asks:
 * whether to draw children, and whether this entry or one of its children matches a selected
 * option code. Every check reads Opcion and SubOpciones, and a null SubOpciones counts as no
 * children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace DalveDor.FrontEnd.WebCore.Entities.Models
{
    public class OpcionDeMenu
    {
        //-----------------------------------------------
        //    Properties
        //-----------------------------------------------
        public VIEW_OpcionesMenuXRol Opcion { get; set; }
        public List<VIEW_OpcionesMenuXRol> SubOpciones { get; set; }

        //-----------------------------------------------
        //    Methods
        //-----------------------------------------------
        public bool TieneHijos
        {
            get
            {
                if (this.SubOpciones != null){
                    // Hidden children are skipped, so an entry whose children are all hidden
                    // reports that it has none.
                    return this.SubOpciones.Any(x => x.visible == true);
                }
                return false;
            }
        }

        public bool TieneHijosCualquiera
        {
            get
            {
                if (this.SubOpciones != null)
                {
                    return this.SubOpciones.Any();
                }
                return false;
            }
        }

        public bool EsSeleccionado(string opcionSeleccionada)
        {
            if (String.IsNullOrEmpty(opcionSeleccionada)){
                return false;
            }
            // Only the argument is upper-cased, so "ventas" matches a stored "VENTAS" but never a
            // stored "Ventas".
            return (opcionSeleccionada.ToUpper() == this.Opcion.codigoOpcion);
        }

        public bool HijoSeleccionado(string opcionSeleccionada)
        {
            // At least one child must be visible; after that, every child, hidden or not, is
            // compared by its upper-cased code.
            if (this.TieneHijos == false)
            {
                return false;
            }
            foreach(var sub in this.SubOpciones)
            {
                if (sub.codigoOpcion.ToUpper() == opcionSeleccionada)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IncluyeOpcion(string codigoOpcion)
        {
            //verificar en el nivel primario
            if (this.Opcion.codigoOpcion.ToUpper() == codigoOpcion.ToUpper())
            {
                return true;
            }
            // verificar en el nivel secundario 
            if (TieneHijosCualquiera)
            {
                foreach (var sub in this.SubOpciones)
                {
                    // Both sides are upper-cased here, and hidden children count too, because the
                    // loop is guarded by TieneHijosCualquiera.
                    if (sub.codigoOpcion.ToUpper() == codigoOpcion.ToUpper())
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
