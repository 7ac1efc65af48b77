/*
 * A stored signature with client, hoja de ruta, signer name, an optional ventaEntrega_id, and a
 * path to the image instead of its bytes.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class FirmasRemito_DTO
    {
        public Int64 id { get; set; }
        public Int32 cliente_id { get; set; }
        public Int64 hojaDeRuta_id { get; set; }
        public string nombreFirmante { get; set; }
        public Int64? ventaEntrega_id { get; set; }
        public string pathImagenFirma { get; set; }
    }
}
