/*
 * Request and response for saving a new client, both wrapping one ClienteDTO.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class GuardarNuevoCliente_Request : BaseDTO_Request
    {
        public ClienteDTO Cliente { get; set; }

    }


    public class GuardarNuevoCliente_Response : BaseDTO_Response
    {
        public ClienteDTO Cliente { get; set; }

    }

}
