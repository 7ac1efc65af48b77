/*
 * Report row for a voucher sent by email, plus the per-email records it summarizes. Its two
 * computed properties are rebuilt from the emails list on each read, and their setters discard any
 * value assigned, so deserialized input cannot change them. estado reports the highest-ranked
 * status found across all emails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DalveDor.Common.Entities.MongoEntities;

namespace DalveDor.Common.Entities.DTOs
{
    public class RepComprobanteEnviadoPorMail
    {
        public string comprobante { get; set; }
        public string cliente { get; set; }
        public int idCliente { set; get; }
        public DateTime? fechaEnviado { get; set; }
        public DateTime fechaComprobante { get; set; }
        public DateTime? fechaEntregado { get; set; }
        public int tipoComprobante { get ; set ;}
        public long idComprobante { get; set; }
        public List<EmailDeComprobanteEnviado> emails { get; set; }

        /// <summary>
        /// True when there are no emails or none has reached the read or delivered status; for
        /// example, one email sent successfully and one rejected gives true.
        /// </summary>
        public bool conError { get
            {
                return emails == null || !emails.Any(x => x.estado.EsIgual(EstadoDeEmail.EstadoLeido) || x.estado.EsIgual(EstadoDeEmail.EstadoEntregado));
                
            } 
            set { } 
        }
        public string estado{
            get {
                // A null or empty list yields the not-sent text; otherwise the checks run in a
                // fixed rank order, so one read email among several failed ones reports read.
                if (emails == null || !emails.Any())
                    return "No enviado";

                if (emails.Any(x => x.estado.EsIgual(EstadoDeEmail.EstadoLeido)))
                    return EstadoDeEmail.EstadoLeido.estado;

                if (emails.Any(x => x.estado.EsIgual(EstadoDeEmail.EstadoEntregado)))
                    return EstadoDeEmail.EstadoEntregado.estado;

                if (emails.Any(x => x.estado.EsIgual(EstadoDeEmail.EnviadoExitoso)))
                    return EstadoDeEmail.EnviadoExitoso.estado;

                if (emails.Any(x => x.estado.EsIgual(EstadoDeEmail.EstadoEnProcesoDeEnvio)))
                    return EstadoDeEmail.EstadoEnProcesoDeEnvio.estado;

                if (emails.Any(x => x.estado.EsIgual(EstadoDeEmail.EstadoPendiente)))
                    return EstadoDeEmail.EstadoPendiente.estado;

                if (emails.Any(x => x.estado.EsIgual(EstadoDeEmail.EstadoRechazado)))
                    return EstadoDeEmail.EstadoRechazado.estado;

                if (emails.Any(x => x.estado.EsIgual(EstadoDeEmail.EnviadoConError)))
                    return EstadoDeEmail.EnviadoConError.estado;

                // Reached only when no email matches any of the seven listed states.
                return "";
            } 
            set{ } 
        }
       
    }

    public class EmailDeComprobanteEnviado
    {
        public string idEmail { get; set; }
        public DateTime creado { get; set; }
        public DateTime? enviado { get; set; }
        public EstadoDeEmail estado { get; set; }
    }
}
