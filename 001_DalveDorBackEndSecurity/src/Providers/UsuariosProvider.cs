/*
 * User management built on BaseProvider.Map. One context, created in the constructor, serves every
 * method. Rows read from the views are mapped into DTOs, and incoming DTOs are mapped into Usuario
 * entities before being saved.
 */
using System.Collections.Generic;
using System.Linq;
using DalveDor.BackEnd.Security.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.Security.Providers
{
    public class UsuariosProvider : BaseProvider , IUsuariosProvider
    {
        /// <summary>
        /// Because the context is shared, entities added or attached by one call stay tracked for
        /// later calls.
        /// </summary>
        DalveDor_db_security _context;


        public UsuariosProvider()
        {
            
            _context = new DalveDor_db_security();
        }


        public List<View_UsuariosXRol_DTO> ObtenerUsuariosPorRol(int rol_id)
        {
            var usuarios = _context.VIEW_UsuariosXRoles.Where(e => e.rol_id == rol_id).ToList();
            return Map<View_UsuariosXRol_DTO, VIEW_UsuariosXRoles>(usuarios);
        }

        public Usuario_DTO RegistrarUsuarios(Usuario_DTO pUsuario)
        {
            // Every same-named property is copied, id and password included.
            var newUsuario = Map<Security.Usuario>(pUsuario);
            _context.Usuarios.Add(newUsuario);
            _context.SaveChanges();
            return Map<Usuario_DTO>(newUsuario);
        }

        public void ModificarUsuario(Usuario_DTO pUsuario)
        {
            var toUpdate = Map<Usuario>(pUsuario);
            // Marking the entity Modified makes SaveChanges write every mapped column. Properties
            // the DTO doesn't supply are written with their defaults. Attaching fails if a Usuario
            // with the same key is already tracked.
            _context.Usuarios.Attach(toUpdate);
            _context.Entry(toUpdate).State = System.Data.Entity.EntityState.Modified;
            _context.SaveChanges();
        }

        public VIEW_Usuario_DTO BuscarUsuario(int? pUsuario_id, string pNombreApellido)
        {

            // The id filter applies only when an id is given. Rows with an empty name never match.
            // The name matches as a case-insensitive substring, and only the first matching row is
            // returned, or null if none.
            var usuariosXrol = _context.VIEW_Usuarios
                .Where(x => (!pUsuario_id.HasValue || x.id == pUsuario_id.Value)
                && (!string.IsNullOrEmpty(x.nombreApellido) && x.nombreApellido.ToUpper().Contains(pNombreApellido.ToUpper()))
                );

            var usuario = usuariosXrol.FirstOrDefault();
            return usuario == null ? null : Map<VIEW_Usuario_DTO>(usuario);

        }
    }
}
