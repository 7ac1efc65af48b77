using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository
{
    /// <summary>
    /// A row of the view VIEW_GastosReparto, as the services hand it on.
    /// </summary>
    public class VIEW_GastosReparto : VIEW_GastosRepartoDto
    {
    }
}
