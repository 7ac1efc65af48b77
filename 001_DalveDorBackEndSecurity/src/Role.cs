/*
 * A role record with a name, a description and an active flag, linked to its users through
 * RolesXUsuarios.
 */
namespace DalveDor.BackEnd.Security
{
    using System.Collections.Generic;
    
    public class Role
    {
        /// <summary>
        /// A new role starts with an empty set rather than a null collection.
        /// </summary>
        public Role()
        {
            this.RolesXUsuarios = new HashSet<RolesXUsuario>();
        }
    
        public int id { get; set; }
        public string nombreRol { get; set; }
        public string descripcion { get; set; }
        public bool activo { get; set; }
    
        public virtual ICollection<RolesXUsuario> RolesXUsuarios { get; set; }
    }
}
