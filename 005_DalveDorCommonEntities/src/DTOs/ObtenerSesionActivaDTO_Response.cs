/*
 * Response returning the active session alongside base error fields.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class ObtenerSesionActivaDTO_Response:BaseDTO_Response
    {
        public CurrentSession_DTO CurrentSession { get; set; }

    }

}
