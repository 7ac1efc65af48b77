/*
 * Records a used comprobante by client, type id, prefix and number, with both numbers as long, for
 * BaseDeDatosMobile.ComprobantesFisicosUtilizados.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class ComprobanteFisicoUtilizadoMobile_DTO
    {
        public int id { get; set; }
        public int cliente_id { get; set; }
        public int tipoDeComprobanteFisico_ids { get; set; }
        public long nroPrefijo { get; set; }
        public long nroComprobante { get; set; }
    }
}
