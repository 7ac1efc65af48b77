using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.FrontEnd.WebCore.Entities.Models;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Menu : Service_Base, IService_Menu
    {
        //-------------------------------------------
        //    Properties
        //-------------------------------------------
        DalveDor_db_frontend_web _context = new DalveDor_db_frontend_web();

        //-------------------------------------------
        //    Metodos
        //-------------------------------------------
        public List<OpcionDeMenu> Obtener_OpcionesDeMenu(List<int> roles_ids)
        {
            // Each top-level option becomes one entry holding its child options; children whose
            // parent code matches no top-level option are left out of the result.
            List<OpcionDeMenu> opcionesDeMenu = new List<OpcionDeMenu>();

            //-- Buscar Opciones de Menu
            var vistaOpciones = _context.VIEW_OpcionesMenuXRol
                                    .Where(e => roles_ids.Contains(e.rol_id))
                                    .OrderBy(e => e.orden).ToList();

            //-- Quitar Opciones Repetidas
            List<VIEW_OpcionesMenuXRol> opcionesFinales = new List<VIEW_OpcionesMenuXRol>();
            // The view yields one row per option and role, so a user with several roles gets the
            // same option more than once; the first row in "orden" order is the one kept.
            foreach (VIEW_OpcionesMenuXRol opcion in vistaOpciones)
            {
                //poner en la lista la opcion solo si no esta previamente
                //de esta forma se borran las opciones repetidas
                if (!(opcionesFinales.Select(e => e.opcion_id).ToList().Contains(opcion.opcion_id)))
                {
                    opcionesFinales.Add(opcion);
                }
            }

            //-- Separar Principales de Menores
            //--------
            List<VIEW_OpcionesMenuXRol> principales = opcionesFinales.Where(e => String.IsNullOrEmpty(e.parent_menu_codigo)).ToList();
            // An option with an empty or null parent code counts as top-level; any other value
            // makes it a child.
            List<VIEW_OpcionesMenuXRol> menores = opcionesFinales.Where(e => (!String.IsNullOrEmpty(e.parent_menu_codigo))).ToList();

            //-- Recorrer Las principales
            foreach (VIEW_OpcionesMenuXRol principal in principales)
            {
                OpcionDeMenu nuevaOpcionDeMenu = new OpcionDeMenu();
                nuevaOpcionDeMenu.Opcion = principal;
                // Parent codes match without regard to case, and children keep the "orden" order
                // from the query.
                nuevaOpcionDeMenu.SubOpciones = menores.Where(e => e.parent_menu_codigo.ToUpper() == principal.codigoOpcion.ToUpper()).ToList();
                opcionesDeMenu.Add(nuevaOpcionDeMenu);
            }

            return opcionesDeMenu;
        }

        /// <summary>
        /// Returns the options in the order the codes are passed, for a breadcrumb trail. Codes
        /// with no matching option are skipped, and a null element in the array throws.
        /// </summary>
        public List<OpcionesMenu> ObtenerOpcionesParaBreadcrums(string[] codigos)
        {
            //me aseguro que los codigos indicados esten en MAYUSCULAS
            var cods = codigos.Select(e => e.ToUpper()).ToList();

            //obtengo la lista de opciones de la base de datos
            List<OpcionesMenu> opciones = _context.OpcionesMenus.Where(e => cods.Contains(e.codigoOpcion.ToUpper())).ToList();

            //realizo una separacion contemplando el ORDEN ingresado por parametros.
            List<OpcionesMenu> opcionesOrdenadas = new List<OpcionesMenu>();
            // The database returns rows in its own order, so the loop walks the caller's codes to
            // restore that order. A code repeated in the array shows up twice.
            foreach (var codigo in codigos)
            {
                foreach (OpcionesMenu o in opciones)
                {
                    if (o.codigoOpcion.ToUpper() == codigo.ToUpper())
                    {
                        opcionesOrdenadas.Add(o);
                    }
                }
            }

            return opcionesOrdenadas;
        }

        public List<OpcionesMenu_DTO> ObtenerOpcionesMenuTodos()
        {
            var listaOpciones = _context.OpcionesMenus.ToList();
            return Map<OpcionesMenu_DTO, OpcionesMenu>(listaOpciones);
        }

        public List<Role_DTO> ObtenerRolesTodos()
        {
            // Only active roles are returned.
            return Map<Role_DTO, Role>(_context.Roles.Where(x => x.activo).ToList());
        }

        public List<OpcionesMenuXRol_DTO> ObtenerOpcionesPorRoles()
        {
            var lista = _context.OpcionesMenuXRols.ToList();
            return Map<OpcionesMenuXRol_DTO, OpcionesMenuXRol>(lista);
        }

        /// <summary>
        /// Throws if the pair already exists, so repeated calls never create duplicate rows.
        /// </summary>
        public void AsignarOpcionARol(int rolId, int opcionId)
        {
            //consultamos si esta opcion y este rol no estan ya asignados entre si, para evitar duplicados
            var obj = _context.OpcionesMenuXRols.FirstOrDefault(x => x.opcion_id == opcionId && x.rol_id == rolId);
            if (obj != null)
            {
                // The check and the insert are separate steps, so two calls running at the same
                // time can both get past this check.
                throw new Exception("El rol ya tiene asignada la opción seleccionada");
            }

            //creamos un nuevo objeto y luego lo guardamos en la base de datos
            var nuevo = new OpcionesMenuXRol()
            {
                opcion_id = opcionId,
                rol_id = rolId
            };
            _context.OpcionesMenuXRols.Add(nuevo);
            _context.SaveChanges();
        }

        /// <summary>
        /// Removing a pair that isn't assigned does nothing and saves nothing.
        /// </summary>
        public void QuitarOpcionARol(int rolId, int opcionId)
        {
            //buscamos la asignacion entre esta opcion y este rol, y si existe la eliminamos
            var obj = _context.OpcionesMenuXRols.FirstOrDefault(x => x.opcion_id == opcionId && x.rol_id == rolId);
            if (obj != null)
            {
                _context.OpcionesMenuXRols.Remove(obj);
                _context.SaveChanges();
            }
        }
    }
}
