/*
 * Temporary container movement for a venta_id: article, quantity, event code and optional
 * stock-request reason. esPorRelevamiento is an int here, not a bool.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public  class TEMP_Envases_DTO
    {
        public long id { get; set; }
        public long venta_id { get; set; }
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        public int tipoEvento_ids { get; set; }
        public int esPorRelevamiento { get; set; }
        public int? motivoSolicitudDeStock_ids { get;  set; }
    }
}
