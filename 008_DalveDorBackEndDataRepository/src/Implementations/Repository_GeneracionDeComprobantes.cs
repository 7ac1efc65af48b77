/*
 * Empty repository class that adds no members of its own.
 */
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_GeneracionDeComprobantes : IRepository_GeneracionDeComprobantes
    {
    }
}
