using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Publicaciones : IRepository_Publicaciones
    {
        public void CrearPublicacion(PublicacionAClienteDto publicacion, List<Tuple<string, string>> archivos, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void DeletePublicacion(int publicacion_id)
        {
            throw new NotImplementedException();
        }

        public void Delete_ArchivoDePublicacion(int archivo_id)
        {
            throw new NotImplementedException();
        }

        public List<ViewPublicacionAClienteDto> ObtenerPublicaciones(int? cliente_id, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }
    }
}
