/*
 * Entity for a user account, holding the login name, password, contact data and active flag, plus
 * collections of its role links and sessions.
 */
namespace DalveDor.BackEnd.Security
{
    using System.Collections.Generic;
    
    public class Usuario
    {
        /// <summary>
        /// Starting with empty sets means a new instance can take related rows without a null
        /// check.
        /// </summary>
        public Usuario()
        {
            this.RolesXUsuarios = new HashSet<RolesXUsuario>();
            this.Sesiones = new HashSet<Sesione>();
        }
    
        public int id { get; set; }
        public string nombreApellido { get; set; }
        public string userName { get; set; }
        public string password { get; set; }
        public string email { get; set; }
        public string telefono { get; set; }
        public string dni { get; set; }
        public bool activo { get; set; }
    
        public virtual ICollection<RolesXUsuario> RolesXUsuarios { get; set; }
        public virtual ICollection<Sesione> Sesiones { get; set; }
    }
}
