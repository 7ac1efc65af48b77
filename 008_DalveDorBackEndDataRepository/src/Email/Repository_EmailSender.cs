using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Implementations;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.BackEnd.DataRepository.MongoDb.Repositories;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.MongoEntities;
using DalveDor.Common.Utilities.Providers.Email;

namespace DalveDor.BackEnd.DataRepository.Email
{
    /// <summary>
    /// Queues e-mails in EmailEnCola and sends them through the sender the configuration names (EMAIL_PROVEEDOR:
    /// MAILGUN or SMTP). The configuration is Web.config's appSettings, overridden by the Configuraciones rows.
    /// </summary>
    public class Repository_EmailSender : IRepository_EmailSender
    {
        private readonly IRepositoryEmails _repEmails = new RepositoryEmails();

        public void EnviarEmailDePrueba(string email)
        {
            var configuracion = ObtenerConfiguracion();
            var emailEnCola = _repEmails.Insertar(new EmailEnCola()
            {
                Origen = Valor(configuracion, "EMAIL_ORIGEN"),
                Destinatarios = new List<string>() { email },
                Asunto = "Email de prueba",
                ContenidoHTML = "<p>Este es un email de prueba enviado el " + Misc.DateNow().ToString("dd/MM/yyyy HH:mm") + "</p>",
                Entidades = new List<EntidadDeEmail>() { new EntidadDeEmail() { Entidad = EntidadesDeEmail.Test } },
                FechaCreado = Misc.DateNow()
            });
            if (!Enviar(emailEnCola, configuracion))
                throw new Exception(emailEnCola.MensajeError);
        }

        /// <summary>
        /// Queues the notification for the addresses of EMAIL_NOTIFICACIONES_SISTEMA (separated by ';'); the job of
        /// pending e-mails sends it. Without addresses there is no one to tell.
        /// </summary>
        public void EnviarEmailNotificacionDeSistema(TiposDeLogs tipoDeLog, string asunto, string mensaje)
        {
            var configuracion = ObtenerConfiguracion();
            var destinatarios = (Valor(configuracion, "EMAIL_NOTIFICACIONES_SISTEMA") ?? "")
                                .Split(';').Select(d => d.Trim()).Where(d => d != "").ToList();
            if (!destinatarios.Any())
                return;

            _repEmails.Insertar(new EmailEnCola()
            {
                Origen = Valor(configuracion, "EMAIL_ORIGEN"),
                Destinatarios = destinatarios,
                Asunto = "[" + tipoDeLog + "] " + asunto,
                ContenidoHTML = "<p>" + HttpUtility.HtmlEncode(mensaje) + "</p>",
                FechaCreado = Misc.DateNow()
            });
        }

        /// <summary>
        /// Mailgun's webhook: the event of the e-mail whose id went with it as "v:email_id".
        /// </summary>
        public void NotificarMailgun(string evento, string emailId)
        {
            EstadoDeEmail estado;
            switch (evento)
            {
                case "delivered": estado = EstadoDeEmail.EstadoEntregado; break;
                case "opened": estado = EstadoDeEmail.EstadoLeido; break;
                case "failed":
                case "dropped":
                case "bounced":
                case "rejected": estado = EstadoDeEmail.EstadoRechazado; break;
                default: return;
            }
            var email = string.IsNullOrEmpty(emailId) ? null : _repEmails.ObtenerPorId(emailId);
            if (email == null)
                return;

            email.Estado = estado;
            _repEmails.Actualizar(email);
        }

        /// <summary>
        /// Queues again, as new e-mails, the vouchers' e-mails created in the days from desde to hasta that are no
        /// longer waiting to be sent; one line per e-mail queued.
        /// </summary>
        public List<string> ReenviarComprobantes(DateTime desde, DateTime hasta)
        {
            var logs = new List<string>();
            foreach (var email in _repEmails.ObtenerCreados(desde.Date, hasta.Date.AddDays(1).AddTicks(-1)))
            {
                if (!email.Entidades.Any(e => e.Entidad != EntidadesDeEmail.Test)
                    || email.Estado.EsIgual(EstadoDeEmail.EstadoPendiente) || email.Estado.EsIgual(EstadoDeEmail.EstadoEnProcesoDeEnvio))
                    continue;

                var idAnterior = email._id;
                email._id = null;
                email.Estado = EstadoDeEmail.EstadoPendiente;
                email.MensajeError = null;
                email.FechaEnviado = default(DateTime);
                email.FechaCreado = Misc.DateNow();
                _repEmails.Insertar(email);

                logs.Add(string.Join(", ", email.Entidades.Select(e => e.Entidad + " " + e.IdEntidad)) + " a " +
                         string.Join(", ", email.Destinatarios) + ": encolado de nuevo (" + idAnterior + " → " + email._id + ")");
            }
            return logs;
        }

        /// <summary>
        /// Sends the pending e-mails of the queue (the job EmailStaticJob); how many were sent and how many failed.
        /// </summary>
        public Tuple<int, int> EnviarEmailsPendientes()
        {
            var configuracion = ObtenerConfiguracion();
            int enviados = 0, fallidos = 0;
            foreach (var email in _repEmails.ObtenerPorEstado(EstadoDeEmail.EstadoPendiente))
            {
                if (Enviar(email, configuracion)) enviados++;
                else fallidos++;
            }
            return Tuple.Create(enviados, fallidos);
        }

        /// <summary>
        /// Sends one queued e-mail; a failure stays in the e-mail (state "Enviado con error" and its message) and in
        /// the log of errors.
        /// </summary>
        private bool Enviar(EmailEnCola email, Dictionary<string, string> configuracion)
        {
            email.Estado = EstadoDeEmail.EstadoEnProcesoDeEnvio;
            _repEmails.Actualizar(email);
            try
            {
                IMailSender sender = Valor(configuracion, "EMAIL_PROVEEDOR") == "SMTP"
                                   ? (IMailSender)new SmtpEmailSender(configuracion)
                                   : new MailGunSender(configuracion);
                sender.SendEmail(email.Destinatarios, email.Copias, email.Origen, email.Asunto, email.ContenidoHTML,
                                 email.PathsAdjuntos, email.ImagenesIncluidas, email.Tags, email._id);
                email.Estado = EstadoDeEmail.EnviadoExitoso;
                email.FechaEnviado = Misc.DateNow();
                email.MensajeError = null;
            }
            catch (Exception ex)
            {
                email.Estado = EstadoDeEmail.EnviadoConError;
                email.MensajeError = ex.InnerException == null ? ex.Message : ex.Message + " " + ex.InnerException.Message;
                new Repository_Logs().AddLog("Email " + email._id + " a " + string.Join(", ", email.Destinatarios) + ": " + email.MensajeError,
                                             "SISTEMA_JOBS", TiposDeLogs.Error, "Envio de emails", "EmailEnCola", null);
            }
            _repEmails.Actualizar(email);
            return email.Estado.EsIgual(EstadoDeEmail.EnviadoExitoso);
        }

        private static Dictionary<string, string> ObtenerConfiguracion()
        {
            var configuracion = ConfigurationManager.AppSettings.AllKeys.ToDictionary(k => k, k => ConfigurationManager.AppSettings[k]);
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                foreach (var fila in conexion.Query<Configuraciones_DTO>("SELECT \"key\", \"value\" FROM Configuraciones"))
                    configuracion[fila.key] = fila.value;
            }
            return configuracion;
        }

        private static string Valor(Dictionary<string, string> configuracion, string clave)
        {
            string valor;
            return configuracion.TryGetValue(clave, out valor) ? valor : null;
        }
    }
}
