/*
 * User service with two collaborators. IUsuariosProvider answers the users-by-role query, and
 * IRepository_Usuarios handles create, read, update, delete and the user listings. Each method is
 * a single forwarding call.
 */
using System.Collections.Generic;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.Security.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Usuarios : IService_Usuario
    {
        private IUsuariosProvider _provUsuario;
        private IRepository_Usuarios _repUsuarios;

        public Service_Usuarios(IUsuariosProvider provUsuario, IRepository_Usuarios repUsuarios)
        {
            _provUsuario = provUsuario;
            _repUsuarios = repUsuarios;
        }
      

        /// <summary>
        /// The role-based listing comes from the provider, not from the repository.
        /// </summary>
        public List<View_UsuariosXRol_DTO> ObtenerUsuariosPorRol(int rol_id, string token)
        {
            return _provUsuario.ObtenerUsuariosPorRol(rol_id);
        }

        public void Delete_Usuario(int itemId)
        {
            _repUsuarios.Delete_Usuario(itemId);
        }

        /// <summary>
        /// Create and update both send the user together with its role list in one repository call.
        /// </summary>
        public Usuario_DTO Create_Usuario(Usuario_DTO usuario, List<RolesXUsuario_DTO> roles)
        {
            return _repUsuarios.Create_Usuario(usuario, roles);
        }

        public void Update_Usuario(Usuario_DTO usuario, List<RolesXUsuario_DTO> roles)
        {
            _repUsuarios.Update_Usuario(usuario, roles);
        }

        public Usuario_DTO Get_UsuarioById(int itemId)
        {
            return _repUsuarios.Get_UsuarioById(itemId);
        }
        
        /// <summary>
        /// There are two Get_UsuariosAll overloads: this one filters by name text, and the next
        /// filters by role id and also forwards the session.
        /// </summary>
        public List<Usuario_DTO> Get_UsuariosAll(string nombreApellido)
        {
            return _repUsuarios.Get_UsuariosAll(nombreApellido);
        }

        public List<Usuario_DTO> Get_UsuariosAll(int rollId, CurrentSession_DTO currentSession)
        {
            return _repUsuarios.Get_UsuariosAll(rollId,currentSession);
        }
    }
}
