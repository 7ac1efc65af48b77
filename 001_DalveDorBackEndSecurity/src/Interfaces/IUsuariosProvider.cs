/*
 * Contract for user operations: listing users per role, registering, updating, and finding one
 * user by id and name.
 */
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.Security.Interfaces
{
    public interface IUsuariosProvider
    {
        List<View_UsuariosXRol_DTO> ObtenerUsuariosPorRol(int rol_id);

        Usuario_DTO RegistrarUsuarios(Usuario_DTO pUsuario);

        void ModificarUsuario(Usuario_DTO pUsuario);

        VIEW_Usuario_DTO BuscarUsuario(int? pUsuario_id, string pNombreApellido);
    }
}
