/*
 * Attachments are keyed by an entityName string plus a long idEntity, so one set of calls serves
 * any entity. Creating returns the stored DTO, and deleting needs only its id.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_ArchivosAdjuntos
    {
        List<ArchivosAdjunto_DTO> GetArchivosAdjuntos(string entityName, long idEntity);

        ArchivosAdjunto_DTO CreateArchivoAdjunto(ArchivosAdjunto_DTO adjunto);

        void DeleteArchivoAdjunto(long id);
    }
}
