/*
 * Login response: base error fields plus the resulting session.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class IniciarSesionDTO_Response: BaseDTO_Response
    {
        public CurrentSession_DTO CurrentSession { get; set; }
    }
}
