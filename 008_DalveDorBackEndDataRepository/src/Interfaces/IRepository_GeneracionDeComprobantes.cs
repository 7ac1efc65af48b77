/*
 * Declares an interface with no members, so implementing it adds no obligations.
 */
namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_GeneracionDeComprobantes
    {
    }
}
