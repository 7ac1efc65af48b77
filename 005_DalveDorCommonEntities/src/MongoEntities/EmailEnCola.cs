/*
 * Models a queued email as a Mongo document: sender, recipients, copies, HTML body, attachments,
 * inline images, linked entities, timestamps, tags and status. The status is an EstadoDeEmail
 * object. EstadoDeEmail exposes seven lazily created shared instances with ids 1 to 7, and every
 * new email starts with the pending one. EsIgual compares on id alone, so a separately built
 * instance with the same id counts as equal even though the references differ.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.MongoEntities {
    public class EmailEnCola : MongoEntity {
        public String Origen { get; set; }
        /// <summary>
        /// The collections start as empty lists, so callers can Add without null checks. Tags is
        /// the exception and starts null.
        /// </summary>
        public List<String> Destinatarios { get; set; } = new List<String>();
        public List<String> Copias { get; set; } = new List<String>();
        public String ContenidoHTML { get; set; }
        public List<String> PathsAdjuntos { get; set; } = new List<string>();
        public String Asunto { get; set; }
        /// <summary>
        /// Each inline image is a pair of strings. This class names neither item, so the order is
        /// fixed by whoever builds and reads the list.
        /// </summary>
        public List<Tuple<String, String>> ImagenesIncluidas { get; set; } = new List<Tuple<String, String>>();
        public String MensajeError { get; set; }
        public List<EntidadDeEmail> Entidades { get; set; } = new List<EntidadDeEmail>();
        public DateTime FechaCreado { get; set; }
        /// <summary>
        /// It is non-nullable, so an unsent email holds DateTime.MinValue until it is set.
        /// </summary>
        public DateTime FechaEnviado { get; set; }
        public List<String> Tags { get; set; }
        /// <summary>
        /// Every new instance gets the same shared pending object, not a copy. Changing its id or
        /// estado would change the pending state seen by all emails.
        /// </summary>
        public EstadoDeEmail Estado { get; set; } = EstadoDeEmail.EstadoPendiente;
        public Int32? ClienteId { get; set; }
    }

    public class EntidadDeEmail {
        public EntidadesDeEmail Entidad { get; set; }
        public Int64 IdEntidad { get; set; }
    }

    public class EstadoDeEmail {
        public Int32 id { get; set; }
        public String estado { get; set; }
        /// <summary>
        /// Compares by id only and ignores the estado text. A null obj throws
        /// NullReferenceException.
        /// </summary>
        public Boolean EsIgual(EstadoDeEmail obj) {
            return obj.id == this.id;
        }

        /// <summary>
        /// Each state uses the same pattern: a private static field is filled on the first get and
        /// returned afterwards, so repeated reads give the same reference.
        /// </summary>
        private static EstadoDeEmail estadoPendiente;
        public static EstadoDeEmail EstadoPendiente {
            get {
                // Example: the first read finds the field null and stores an object with id 1.
                // Later reads skip creation and return that object.
                if (estadoPendiente == null)
                    estadoPendiente = new EstadoDeEmail() { id = 1, estado = "Pendiente de envío" };
                return estadoPendiente;
            }
        }

        private static EstadoDeEmail estadoEnProcesoDeEnvio;
        public static EstadoDeEmail EstadoEnProcesoDeEnvio {
            get {
                if (estadoEnProcesoDeEnvio == null)
                    estadoEnProcesoDeEnvio = new EstadoDeEmail() { id = 2, estado = "En proceso de envío" };
                return estadoEnProcesoDeEnvio;
            }
        }

        private static EstadoDeEmail enviadoExitoso;
        public static EstadoDeEmail EnviadoExitoso {
            get {
                if (enviadoExitoso == null)
                    enviadoExitoso = new EstadoDeEmail() { id = 3, estado = "Enviado exitoso" };
                return enviadoExitoso;
            }
        }

        private static EstadoDeEmail enviadoConError;
        public static EstadoDeEmail EnviadoConError {
            get {
                if (enviadoConError == null)
                    enviadoConError = new EstadoDeEmail() { id = 4, estado = "Enviado con error" };
                return enviadoConError;
            }
        }

        private static EstadoDeEmail estadoEntregado;
        public static EstadoDeEmail EstadoEntregado {
            get {
                if (estadoEntregado == null)
                    estadoEntregado = new EstadoDeEmail() { id = 5, estado = "Entregado" };
                return estadoEntregado;
            }
        }

        private static EstadoDeEmail estadoRechazado;
        public static EstadoDeEmail EstadoRechazado {
            get {
                if (estadoRechazado == null)
                    estadoRechazado = new EstadoDeEmail() { id = 6, estado = "Rechazado" };
                return estadoRechazado;
            }
        }

        private static EstadoDeEmail estadoLeido;
        public static EstadoDeEmail EstadoLeido {
            get {
                if (estadoLeido == null)
                    estadoLeido = new EstadoDeEmail() { id = 7, estado = "Leido" };
                return estadoLeido;
            }
        }
    }
}
