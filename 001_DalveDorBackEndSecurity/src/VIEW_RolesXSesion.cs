/*
 * Row of a view pairing a session with each role of its user.
 */
namespace DalveDor.BackEnd.Security
{
    public class VIEW_RolesXSesion
    {
        public int sesion_id { get; set; }
        public string nombreRol { get; set; }
        public string descripcionRol { get; set; }
        public int rol_id { get; set; }
        public int usuario_id { get; set; }
    }
}
