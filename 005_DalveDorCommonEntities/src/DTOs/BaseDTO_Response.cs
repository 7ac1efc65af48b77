/*
 * Base request and response types; responses carry an ErrorDTO and a separate HasError flag.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class BaseDTO_Request
    {
    }

    public class BaseDTO_Response
    {

        public ErrorDTO Error { get; set; }
        public bool HasError { get; set; }
    }


    public class ErrorDTO
    {

        public int codigo { get; set; }

        public string mensaje { get; set; }
    }

}
