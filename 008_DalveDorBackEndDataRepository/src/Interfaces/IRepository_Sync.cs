/*
 * Declares one member that takes a ServicioTecnicoMobile from the Mobile DTO namespace and returns
 * nothing.
 */
using DalveDor.Common.Entities.DTOs.Mobile;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Sync
    {
        void RegistrarServicioTecnico(ServicioTecnicoMobile servicioTecnico);
    }
}
