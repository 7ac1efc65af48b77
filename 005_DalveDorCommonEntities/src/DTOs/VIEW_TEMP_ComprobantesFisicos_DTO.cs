/*
 * View row of a physical voucher used in a sale, adding the voucher type name, client and route
 * names, route date, route sheet id and client id to the stored fields.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_TEMP_ComprobantesFisicos_DTO
    {
        public long id { get; set; }
        public long venta_id { get; set; }
        public int tipoDeComprobanteFisico_ids { get; set; }
        public long nroPrefijo { get; set; }
        public long nroComprobante { get; set; }
        public string tipoDeComprobanteFisicio { get; set; }
        public string nombreCliente { get; set; }
        public string nombreReparto { get; set; }
        public DateTime fechaRuta { get; set; }
        public long hojaDeRuta_id { get; set; }
        public int cliente_id { get; set; }
    }
}
