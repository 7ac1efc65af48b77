using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_ArchivosAdjuntos : IRepository_ArchivosAdjuntos
    {
        public List<ArchivosAdjunto_DTO> GetArchivosAdjuntos(string entityName, long idEntity)
        {
            throw new NotImplementedException();
        }

        public ArchivosAdjunto_DTO CreateArchivoAdjunto(ArchivosAdjunto_DTO adjunto)
        {
            throw new NotImplementedException();
        }

        public void DeleteArchivoAdjunto(long id)
        {
            throw new NotImplementedException();
        }
    }
}
