/*
 * Outcome of one email send attempt, naming the client, the entity type and id involved, the time
 * and an error text.
 */
using System;
using System.Web;
using DalveDor.Common.Entities.MongoEntities;

namespace DalveDor.Common.Entities.DTOs
{
    public class ResultadoEnvioDeEmails
    {
        public string cliente { get; set; }
        public int clienteId { get; set; }
        public string entidad { get; set; }
        public long entidadId { get; set; }
        public DateTime fecha { get; set; }
        public string error { get; set; }
    }
}
