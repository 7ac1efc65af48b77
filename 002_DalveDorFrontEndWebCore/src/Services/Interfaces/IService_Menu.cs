/*
 * Builds menu options for a list of role ids and breadcrumb options from option codes. It lists
 * all options, roles and role assignments, and adds or removes one option on one role. No member
 * takes a token or session.
 */
namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System.Collections.Generic;
    using System.Web;
    using DalveDor.Common.Entities.DTOs;
    using DalveDor.FrontEnd.WebCore.Entities.Models;

    public interface IService_Menu
    {
        List<OpcionDeMenu> Obtener_OpcionesDeMenu(List<int> rol_id);

        List<OpcionesMenu> ObtenerOpcionesParaBreadcrums(string[] codigos);

        List<OpcionesMenu_DTO> ObtenerOpcionesMenuTodos();

        List<Role_DTO> ObtenerRolesTodos();

        List<OpcionesMenuXRol_DTO> ObtenerOpcionesPorRoles();

        void AsignarOpcionARol(int rolId, int opcionId);

        void QuitarOpcionARol(int rolId, int opcionId);
    }
}
