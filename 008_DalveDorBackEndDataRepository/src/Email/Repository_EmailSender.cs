using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;

namespace DalveDor.BackEnd.DataRepository.Email
{
    public class Repository_EmailSender : IRepository_EmailSender
    {
        public void EnviarEmailDePrueba(string email)
        {
            throw new NotImplementedException();
        }

        public void EnviarEmailNotificacionDeSistema(TiposDeLogs tipoDeLog, string asunto, string mensaje)
        {
            throw new NotImplementedException();
        }

        public void NotificarMailgun(string evento, string emailId)
        {
            throw new NotImplementedException();
        }

        public List<string> ReenviarComprobantes(DateTime desde, DateTime hasta)
        {
            throw new NotImplementedException();
        }
    }
}
