/*
 * Temporary line item that ties an article, quantity and price to a venta_id, with an optional
 * abono_id.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public  class TEMP_ArticulosXVentasEntregas_DTO
    {
        public long id { get; set; }
        public long venta_id { get; set; }
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        public decimal precio { get; set; }
        public long? abono_id { get; set; }
    }
}
