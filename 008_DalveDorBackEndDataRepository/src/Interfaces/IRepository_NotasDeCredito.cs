/*
 * Declares a single member that takes an int client id and returns nothing.
 */
namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_NotasDeCredito
    {
        void ImputarNotasDeCredito(int cliente_id);
    }
}
