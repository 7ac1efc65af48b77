using System;
using DalveDor.Common.Entities.DTOs.Mobile;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Sync : IRepository_Sync
    {
        public void RegistrarServicioTecnico(ServicioTecnicoMobile servicioTecnico)
        {
            throw new NotImplementedException();
        }
    }
}
