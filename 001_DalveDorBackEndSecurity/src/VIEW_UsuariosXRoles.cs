/*
 * A row of the users-by-roles view: one user holding one role.
 */
namespace DalveDor.BackEnd.Security
{
    public class VIEW_UsuariosXRoles
    {
        public int usuario_id { get; set; }
        public int rol_id { get; set; }
        public string nombreApellido { get; set; }
    }
}
