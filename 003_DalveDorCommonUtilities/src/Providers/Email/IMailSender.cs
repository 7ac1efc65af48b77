/*
 * Declares a single operation for sending an HTML email with copies, file attachments, inline
 * images, tags and an identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace DalveDor.Common.Utilities.Providers.Email
{
    public interface IMailSender
    {
        void SendEmail( List<string> to, List<string> cc, string from, string subject, String htmlBodyContent, List<String> attachmentsPaths, List<Tuple<string, string>> inLineImagesPaths,List<string> tags, string emailId);

    }
}
