/*
 * Sends an HTML email over SMTP with System.Net.Mail, using the server, port, credentials and SSL
 * flag read once from the configuration dictionary. Each SendEmail call builds its own SmtpClient
 * and MailMessage. It then adds recipients, file attachments and inline images that the HTML body
 * can reference by content id, and sends only when at least one To address was added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Mail;
using System.Net.Mime;


namespace DalveDor.Common.Utilities.Providers.Email
{
    public class SmtpEmailSender : IMailSender
    {
        private Dictionary<string, string> _configuration;
        private int port;
        private string smtpServer;
        private string userName;
        private string password;
        private bool ssl;
        private string apiUrl = "https://api.mailgun.net/v3/{0}";


        /// <summary>
        /// Missing server, port, user or password keys throw KeyNotFoundException, and a
        /// non-numeric SMTP_PUERTO makes Convert.ToInt32 throw FormatException.
        /// </summary>
        public SmtpEmailSender(Dictionary<string, string> configuration)
        {
            this._configuration = configuration;
            smtpServer = configuration["SMTP_SERVIDOR"];
            port = Convert.ToInt32(configuration["SMTP_PUERTO"]);
            userName = configuration["SMTP_USUARIO"];
            password = configuration["SMTP_PASSWORD"];
            // SSL unless the configuration says "false" (a local server without TLS).
            ssl = !configuration.ContainsKey("SMTP_SSL") || configuration["SMTP_SSL"] != "false";
        }
        public void SendEmail( List<string> to, List<string> cc, string from, string subject,string htmlBodyContent,
                                List<string> attachmentsPaths, List<Tuple<string, string>> inLineImagesPaths
                               ,List<string> tags,string emailId)
        {
            // Timeout is in milliseconds, so a send that takes longer than 20 seconds fails.
            SmtpClient client = new SmtpClient()
            {
                Host = smtpServer,
                Port = this.port,
                EnableSsl = ssl,
                DeliveryMethod = SmtpDeliveryMethod.Network,
                Credentials = new NetworkCredential(this.userName, this.password),
                Timeout = 20000
            };


            // Disposing the message also disposes its attachments, which releases the file handles
            // opened for each path.
            using (MailMessage mailMessage = new MailMessage())
            {
                mailMessage.From = new MailAddress(from);
                foreach (string d in to)
                {
                    // Each string is parsed as an address, so a malformed one throws
                    // FormatException before anything is sent.
                    mailMessage.To.Add(d);
                }
                if (cc != null)
                {
                    foreach (string d in cc)
                    {
                        mailMessage.CC.Add(d);
                    }
                }
                mailMessage.Subject = subject;
                mailMessage.Body = htmlBodyContent;
                mailMessage.IsBodyHtml = true;

                if (attachmentsPaths != null)
                    foreach (string s in attachmentsPaths)
                        mailMessage.Attachments.Add(new Attachment(s));

   
                if (inLineImagesPaths != null)
                {
                    foreach (var t in inLineImagesPaths)
                    {
                        // Item2 is the file path and Item1 becomes the Content-ID. An HTML tag
                        // such as <img src="cid:logo"> therefore shows the file added with Item1
                        // "logo" inside the body rather than as a separate attachment.
                        Attachment imageToInline = new Attachment(t.Item2);
                        mailMessage.Attachments.Add(imageToInline);
                        var inlineImageId = t.Item1;
                        imageToInline.ContentId = inlineImageId;
                        imageToInline.ContentDisposition.Inline = true;
                        imageToInline.ContentDisposition.DispositionType = DispositionTypeNames.Inline;
                    }
                }

                // With an empty to list the method returns without sending and without raising an
                // error.
                if (mailMessage.To.Any())
                    client.Send(mailMessage);
            }
        }


        
    }
}
