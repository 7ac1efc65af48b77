namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepositoryAfipComprobantesElectronicos
    {
    }
}
