using System.Collections.Generic;
using System.Security.Cryptography;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    /// <summary>
    /// Servicio de acceso al UsuarioRepository
    /// </summary>
    public interface IService_Usuario
    {
        /// <summary>
        /// Return the users that have the given role
        /// </summary>
        /// <returns>List of users</returns>
        List<View_UsuariosXRol_DTO> ObtenerUsuariosPorRol(int rol_id, string token);

        /// <summary>
        /// Create a user
        /// </summary>
        /// <param name="usuario">usuario to create into the system</param>
        /// <param name="roles">roles to asign to the user</param>
        /// <returns>instance of the established usuario</returns>
        Usuario_DTO Create_Usuario(Usuario_DTO usuario, List<RolesXUsuario_DTO> roles);

        /// <summary>
        /// Update a user.
        /// </summary>
        /// <param name="usuario">user to edit</param>
        /// <param name="roles">roles to asign to the user</param>
        void Update_Usuario(Usuario_DTO usuario, List<RolesXUsuario_DTO> roles);

        /// <summary>
        /// Delete a user base on its Id.
        /// </summary>
        /// <param name="itemId">id of the user to delete</param>
        void Delete_Usuario(int itemId);

        /// <summary>
        /// Return the user base on its id.
        /// </summary>
        /// <param name="itemId">User Id (BD identifier)</param>
        /// <returns>The user that has the provided id</returns>
        Usuario_DTO Get_UsuarioById(int itemId);

        /// <summary>
        /// Retorna todos los usuarios que tienen un nombre / apellido específico.
        /// </summary>
        /// <param name="nombreApellido">Nombre / Apellido a buscar</param>
        /// <returns>Lista de usuarios</returns>
        List<Usuario_DTO> Get_UsuariosAll(string nombreApellido = null);

        /// <summary>
        /// Overload that filters by role id and takes the session, unlike the name-search overload
        /// above it.
        /// </summary>
        List<Usuario_DTO> Get_UsuariosAll(int rollId, CurrentSession_DTO currentSession);
    }
}
