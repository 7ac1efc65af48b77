/*
 * Entity linking one user to one role by ids, with navigation to both.
 */
namespace DalveDor.BackEnd.Security
{
    public class RolesXUsuario
    {
        public int id { get; set; }
        public int usuario_id { get; set; }
        public int rol_id { get; set; }
    
        public virtual Role Role { get; set; }
        public virtual Usuario Usuario { get; set; }
    }
}
