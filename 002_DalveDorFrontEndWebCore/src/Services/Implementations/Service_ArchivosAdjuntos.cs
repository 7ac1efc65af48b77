/*
 * Exposes listing, creation and deletion of attached files by delegating each call one-to-one to
 * IRepository_ArchivosAdjuntos, keeping no state beyond that reference. Attachments are listed by
 * an entity name together with that entity's numeric id and deleted by their own id.
 */
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_ArchivosAdjuntos : IService_ArchivosAdjuntos
    {
        private IRepository_ArchivosAdjuntos _repArchivosAdjuntos;

        public Service_ArchivosAdjuntos(IRepository_ArchivosAdjuntos repArchivosAdjuntos)
        {
            _repArchivosAdjuntos = repArchivosAdjuntos;
        }
        public List<ArchivosAdjunto_DTO> GetArchivosAdjuntos(string entityName, long idEntity, string token)
        {
            return _repArchivosAdjuntos.GetArchivosAdjuntos(entityName, idEntity);
        }

        public ArchivosAdjunto_DTO CreateArchivoAdjunto(ArchivosAdjunto_DTO adjunto, string token)
        {
            return _repArchivosAdjuntos.CreateArchivoAdjunto(adjunto);
        }

        public void DeleteArchivoAdjunto(long id, string token)
        {
            _repArchivosAdjuntos.DeleteArchivoAdjunto(id);
        }
    }
}
