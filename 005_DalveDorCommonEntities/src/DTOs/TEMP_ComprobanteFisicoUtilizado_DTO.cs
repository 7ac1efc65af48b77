/*
 * Records one physical voucher type, prefix and number used for a given sale.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class TEMP_ComprobanteFisicoUtilizado_DTO
    {
        public long id { get; set; }
        public long venta_id { get; set; }
        public int tipoDeComprobanteFisico_ids { get; set; }
        public long nroPrefijo { get; set; }
        public long nroComprobante { get; set; }
    }
}
