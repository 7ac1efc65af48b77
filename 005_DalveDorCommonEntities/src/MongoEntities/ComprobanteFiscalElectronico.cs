/*
 * Mongo document tying a fiscal document id to its generation time, AFIP number, AFIP type and
 * billing center. It inherits the string _id from MongoEntity.
 */
using System;

namespace DalveDor.Common.Entities.MongoEntities
{
    public class ComprobanteFiscalElectronico : MongoEntity
    {
        public long comprobanteFiscalId { get; set; }
        public DateTime fechaGeneracion { get; set; }
        public long nroComprobanteAfip { get; set; }
        public Int32 tipoComprobanteAfipId { get; set; }
        public Int32 centroDeFacturacionId { get; set; }
    }
}
