using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Moviles : IRepository_Moviles
    {
        public List<VIEW_Moviles_DTO> ObtenerMoviles(CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public MovilDTO ObtenerMovil(int movilId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public MovilDTO Create_Movil(MovilDTO movil)
        {
            throw new NotImplementedException();
        }

        public void Update_Movil(MovilDTO movil)
        {
            throw new NotImplementedException();
        }

        public void Delete_Movil(int movil_id)
        {
            throw new NotImplementedException();
        }

        public void InformarUbicacion(UbicacionesMovile_DTO ubicacion, string codigoIdentificacionMovil)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_UbicacionesDeMoviles_DTO> ObtenerUbicacionesDeMovil(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }
    }
}
