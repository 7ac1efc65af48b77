using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Usuarios : IRepository_Usuarios
    {
        public Usuario_DTO Create_Usuario(Usuario_DTO usuario, List<RolesXUsuario_DTO> roles)
        {
            throw new NotImplementedException();
        }

        public void Delete_Usuario(int usuario_id)
        {
            throw new NotImplementedException();
        }

        public Usuario_DTO Get_UsuarioById(int usuario_id)
        {
            throw new NotImplementedException();
        }

        public Usuario_DTO Get_UsuarioClienteId(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public List<Usuario_DTO> Get_UsuariosAll(string nombreApellido)
        {
            throw new NotImplementedException();
        }

        public List<Usuario_DTO> Get_UsuariosAll(int rol_id, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public CurrentSession_DTO IniciarSesion(string nombreUsuario, string password)
        {
            throw new NotImplementedException();
        }

        public List<OpcionesMenu_DTO> ObtenerOpcionesMenuTodos()
        {
            throw new NotImplementedException();
        }

        public List<OpcionesMenu_DTO> ObtenerOpcionesParaBreadcrums(List<string> codigosOpciones)
        {
            throw new NotImplementedException();
        }

        public CurrentSession_DTO Obtener_SesionActual(string token)
        {
            throw new NotImplementedException();
        }

        public void Update_Usuario(Usuario_DTO usuario, List<RolesXUsuario_DTO> roles)
        {
            throw new NotImplementedException();
        }
    }
}
