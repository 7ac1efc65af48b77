/*
 * A row of the users view: id, userName and nombreApellido.
 */
namespace DalveDor.BackEnd.Security
{
    public class VIEW_Usuarios
    {
        public int id { get; set; }
        public string userName { get; set; }
        public string nombreApellido { get; set; }
    }
}
