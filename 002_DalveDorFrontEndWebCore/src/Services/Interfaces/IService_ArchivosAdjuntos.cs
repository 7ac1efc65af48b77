/*
 * Declares attachment operations keyed by an entity name and a 64-bit entity id: list, create and
 * delete, each given a token string.
 */
using System;
using System.Collections.Generic;

using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    public interface IService_ArchivosAdjuntos
    {
        List<ArchivosAdjunto_DTO> GetArchivosAdjuntos(string entityName, Int64 idEntity, string token);
        ArchivosAdjunto_DTO CreateArchivoAdjunto(ArchivosAdjunto_DTO adjunto, string token);
        void DeleteArchivoAdjunto(Int64 id, string token);
    }
}
