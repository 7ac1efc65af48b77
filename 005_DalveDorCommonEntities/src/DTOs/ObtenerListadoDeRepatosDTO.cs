/*
 * Request and response for listing deliveries; the request adds nothing to its base, and each
 * RepartoDTO holds ids for repartidor, movil and default vehicle, plus name, code and a sales
 * factor.
 */
using System.Collections.Generic;
namespace DalveDor.Common.Entities.DTOs
{
    public class ObtenerListadoDeRepatosDTO_Request: BaseDTO_Request
    {

    }

    public class ObtenerListadoDeRepatosDTO_Response : BaseDTO_Response
    {
        public List<RepartoDTO> Repartos { get; set; }
    }

    public class RepartoDTO
    {
        public int id { get; set; }
        public int repartidor_id { get; set; }
        public string nombreReparto { get; set; }
        public string codigoReparto { get; set; }
        public int movil_id { get; set; }
        public int vehiculoPredeterminado_id { get; set; }
        public decimal factorVentas { get; set; }
    }
}
