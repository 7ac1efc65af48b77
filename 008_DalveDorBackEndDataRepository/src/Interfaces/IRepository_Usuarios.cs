/*
 * A contract for user accounts. Create and update take the user together with its list of
 * RolesXUsuario_DTO. A session comes either from IniciarSesion with a name and password or from
 * Obtener_SesionActual with a token. Menu options are read whole or for a given list of codes.
 */
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Usuarios
    {
        Usuario_DTO Create_Usuario(Usuario_DTO usuario, List<RolesXUsuario_DTO> roles);

        void Delete_Usuario(int usuario_id);

        Usuario_DTO Get_UsuarioById(int usuario_id);

        Usuario_DTO Get_UsuarioClienteId(int cliente_id);

        List<Usuario_DTO> Get_UsuariosAll(string nombreApellido);

        List<Usuario_DTO> Get_UsuariosAll(int rol_id, CurrentSession_DTO currentSession);

        CurrentSession_DTO IniciarSesion(string nombreUsuario, string password);

        List<OpcionesMenu_DTO> ObtenerOpcionesMenuTodos();

        List<OpcionesMenu_DTO> ObtenerOpcionesParaBreadcrums(List<string> codigosOpciones);

        CurrentSession_DTO Obtener_SesionActual(string token);

        void Update_Usuario(Usuario_DTO usuario, List<RolesXUsuario_DTO> roles);
    }
}
