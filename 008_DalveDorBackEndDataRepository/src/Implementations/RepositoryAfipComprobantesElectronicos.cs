using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class RepositoryAfipComprobantesElectronicos : IRepositoryAfipComprobantesElectronicos
    {
    }
}
