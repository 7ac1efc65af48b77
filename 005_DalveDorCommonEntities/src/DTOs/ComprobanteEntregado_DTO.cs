/*
 * Links a cliente_id and a tipoComprobanteInterno_id to a long idEntidad, and fills
 * BaseDeDatosMobile.ComprobantesEntregados.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class ComprobanteEntregado_DTO
    {
        public int id { get; set; }
        public int cliente_id { get; set; }
        public int tipoComprobanteInterno_id { get; set; }
        public long idEntidad { get; set; }
    }
}
