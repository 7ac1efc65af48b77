/*
 * Sends an HTML email through the Mailgun HTTP API as one multipart POST built with RestSharp. The
 * constructor reads the keys and base address from the configuration dictionary once and keeps a
 * single RestClient with basic authentication. Each SendEmail call builds a fresh request, adds
 * the recipients, files, subject, body, an email_id variable and the tags as form fields, and
 * throws when the reply status is not 200.
 */
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Serialization.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;


namespace DalveDor.Common.Utilities.Providers.Email
{
    public class MailGunSender : IMailSender
    {
        private Dictionary<string, string> _configuration;
        private string apiUrl = "https://api.mailgun.net/v3/";
        string publicApiKey;
        string secretApiKey;
        RestClient client;


        /// <summary>
        /// Throws KeyNotFoundException if MAILGUN_PUBLICAPIKEY or MAILGUN_SECRETAPIKEY is absent;
        /// MAILGUN_DOMINIO is only read later, on each send.
        /// </summary>
        public MailGunSender(Dictionary<string, string> configuration)
        {
            this._configuration = configuration;

            publicApiKey = configuration["MAILGUN_PUBLICAPIKEY"];
            secretApiKey = configuration["MAILGUN_SECRETAPIKEY"];

            client = new RestClient();
            // MAILGUN_URL, when set, points at another server (a stand-in on this machine).
            client.BaseUrl = new Uri(configuration.ContainsKey("MAILGUN_URL") && !String.IsNullOrEmpty(configuration["MAILGUN_URL"]) ? configuration["MAILGUN_URL"] : apiUrl);
            // Mailgun expects basic authentication with the fixed user name "api" and the secret
            // key as the password.
            client.Authenticator = new HttpBasicAuthenticator("api", secretApiKey);



        }
        public void SendEmail( List<string> to, List<string> cc, string from, string subject
                             , String htmlBodyContent, List<String> attachmentsPaths,  List<Tuple<string, string>> inLineImagesPaths
                             ,List<string> tags, string emailId)
        {
            RestRequest request = new RestRequest();
            // The domain fills the {domain} segment of the resource set below, so the POST goes to
            // the base address followed by the domain and "/messages".
            request.AddParameter("domain", _configuration["MAILGUN_DOMINIO"], ParameterType.UrlSegment);
            request.Resource = "{domain}/messages";
            request.AddParameter("from", from);
            // Each recipient becomes a separate repeated "to" field; to must not be null, while
            // cc, files and tags may be.
            foreach (string d in to)
            {
                request.AddParameter("to", d);
            }
            if (cc != null)
            {
                foreach (string d in cc)
                {
                    request.AddParameter("cc", d);
                }
            }

            if (attachmentsPaths != null)
                foreach (string s in attachmentsPaths)
                    request.AddFile("attachment", s);

            if (inLineImagesPaths != null)
                foreach (var t in inLineImagesPaths)
                    request.AddFile("inline", t.Item2);

            request.AddParameter("subject", subject);
            request.AddParameter("html", htmlBodyContent);

            request.AddParameter("v:email_id", emailId);

            if (tags != null && tags.Any())
                foreach (string tag in tags)
                    request.AddParameter("o:tag", tag);

            request.Method = Method.POST;

            IRestResponse response = client.Execute(request);

            var deserialized = new JsonDeserializer().Deserialize<MailGunResponse>(response);

            // Any status other than 200 throws after the reply has been read, and the reply body
            // is not included in the exception.
            if (response.StatusCode != HttpStatusCode.OK)
                throw new Exception("Se ha generado un error");

        }
    }
    public class MailGunResponse
    {
        public int total_count
        {
            get; set;
        }
    }

}
