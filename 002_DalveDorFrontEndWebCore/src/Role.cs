/*
 * Holds a role's name, description and active flag under an integer id.
 */
namespace DalveDor.FrontEnd.WebCore
{
    public class Role
    {
        public int id { get; set; }
        public string nombreRol { get; set; }
        public string descripcion { get; set; }
        public bool activo { get; set; }
    }
}
