/*
 * Declares Repository_CuentaFacturacion as an implementation of IRepository_CuentaFacturacion,
 * with no members of its own.
 */
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_CuentaFacturacion : IRepository_CuentaFacturacion
    {
    }
}
