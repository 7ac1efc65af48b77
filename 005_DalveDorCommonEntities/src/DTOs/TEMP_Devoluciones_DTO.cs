/*
 * Temporary return line for a venta_id: article, quantity, return-reason code, and flags for
 * direct exchange and reusability.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public  class TEMP_Devoluciones_DTO
    {
        public long id { get; set; }
        public long venta_id { get; set; }
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        public int motivoDevolucion_ids { get; set; }
        public bool esCambioDirecto { get; set; }
        public bool esReutilizable { get;  set; }
    }
}
