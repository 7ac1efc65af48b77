/*
 * A signature listed in BaseDeDatosMobile.FirmasRemito: client, signer name, timestamp, and the
 * signature as raw bytes.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class FirmaRemitoMobile_DTO
    {
        public int cliente_id { get; set; }
        public byte[] firmaRemito { get; set; }
        public string firmante { get; set; }
        public DateTime fechaHora { get; set; }

    }
}
