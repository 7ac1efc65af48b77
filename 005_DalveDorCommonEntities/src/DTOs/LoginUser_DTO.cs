/*
 * Models the logged-in session and its menu. CurrentSession_DTO, a MongoEntity, holds the token,
 * its validity times, the user, permissions and menu options. Each OpcionDeMenuDto wraps one menu
 * row and its child rows, and answers whether it has children, is selected, has a selected child,
 * or includes a given code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalveDor.Common.Entities.MongoEntities;

namespace DalveDor.Common.Entities.DTOs
{
    public class CurrentSession_DTO :   MongoEntity
    {
        public string tokenValido     { get; set; }
        public DateTime inicioToken { get; set; }
        public DateTime vencimientoToken{ get; set; }
        public User_DTO User { get; set; }
        public List<string> PermisosActuales { get; set; }
        public List<OpcionDeMenuDto> OpcionesMenu { get; set; }
        public CurrentSession_DTO()
            : base() {
        }
 

    }


    public class RolDeUsuario_DTO
    {
        public string nombreRol { get; set; }
        public string descripcionRol { get; set; }
        public int rol_id { get; set; }
    }


    public class OpcionDeMenuDto
    {
        public VIEW_OpcionesMenuXRolDto Opcion { get; set; }
        public List<VIEW_OpcionesMenuXRolDto> SubOpciones { get; set; }

        /// <summary>
        /// True only when at least one sub-option is visible; a list of only hidden rows gives
        /// false, as a null list does.
        /// </summary>
        public bool TieneHijos {
            get {
                if (SubOpciones!=null)
                    return SubOpciones.Any(x=>x.visible);
                
                    return false;
            }
        }

        /// <summary>
        /// Counts hidden rows too: any non-empty list gives true.
        /// </summary>
        public bool TieneHijosCualquiera {
            get {
                if (SubOpciones != null)
                    return SubOpciones.Any();

                return false;
            }
        }

        /// <summary>
        /// Upper-cases only the argument, so EsSeleccionado("clientes") matches only a stored code
        /// of "CLIENTES"; null or empty returns false before Opcion is read.
        /// </summary>
        public bool EsSeleccionado(string opcionSeleccionada) {
            if (string.IsNullOrEmpty(opcionSeleccionada))
                return false;

            else
                return opcionSeleccionada.ToUpper() == Opcion.codigoOpcion;
        }

        /// <summary>
        /// Returns false unless a visible child exists, then checks every child, hidden ones
        /// included, upper-casing the child code but not the argument.
        /// </summary>
        public bool HijoSeleccionado(string opcionSeleccionada) {
            if (!TieneHijos)
                return false;


            foreach (var item in SubOpciones)
            {
                if (item.codigoOpcion.ToUpper() == opcionSeleccionada)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Case-insensitive on both sides: checks this option's own code first, then all
        /// sub-options regardless of visibility.
        /// </summary>
        public bool IncluyeOpcion(string codigoOpcion) {
            if (this.Opcion.codigoOpcion.ToUpper() == codigoOpcion.ToUpper())
                return true;

            if (this.TieneHijosCualquiera)
                foreach (var item in SubOpciones)
                    if (item.codigoOpcion.ToUpper() == codigoOpcion.ToUpper())
                        return true;

            return false;

        
        }
    }

    public class VIEW_OpcionesMenuXRolDto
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
