/*
 * Sends mail: a test message to one address, a system notification tagged with a TiposDeLogs
 * value, and a Mailgun event by name and email id. It also resends comprobantes between two dates
 * and returns a list of strings.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.BusinessEntities;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_EmailSender
    {
        void EnviarEmailDePrueba(string email);

        void EnviarEmailNotificacionDeSistema(TiposDeLogs tipoDeLog, string asunto, string mensaje);

        void NotificarMailgun(string evento, string emailId);

        List<string> ReenviarComprobantes(DateTime desde, DateTime hasta);
    }
}
