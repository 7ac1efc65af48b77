/*
 * Login request carrying user name and password as plain strings.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class IniciarSesionDTO_Request : BaseDTO_Request
    {
        public string nombreUsuario { get; set; }
        public string password { get; set; }
    }
}
