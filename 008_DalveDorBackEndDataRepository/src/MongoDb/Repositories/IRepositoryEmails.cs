/*
 * A contract for the e-mail queue: insert, update, read one by id, and list by EstadoDeEmail or by
 * creation-date range.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.MongoEntities;

namespace DalveDor.BackEnd.DataRepository.MongoDb.Repositories
{
    public interface IRepositoryEmails
    {
        EmailEnCola Insertar(EmailEnCola email);

        void Actualizar(EmailEnCola email);

        EmailEnCola ObtenerPorId(string id);

        List<EmailEnCola> ObtenerPorEstado(EstadoDeEmail estado);

        List<EmailEnCola> ObtenerCreados(DateTime desde, DateTime hasta);
    }
}
