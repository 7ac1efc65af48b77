/*
 * Request naming satellite table ids and response listing the values available from them.
 */
using System.Collections.Generic;
namespace DalveDor.Common.Entities.DTOs
{
    public class ObtenerValoresDeSatelites_Request:BaseDTO_Request
    {
        public List<int> Tablas_Ids { get; set; }
        
    }

    public class ObtenerValoresDeSatelites_Response : BaseDTO_Response
    {
        public List<ValoresTablasSateliteDTO> ValoresDisponibles { get; set; }
    }
}
