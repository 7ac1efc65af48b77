/*
 * Declares a single lookup that searches a named entity kind for a value.
 */
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    public interface ISearchEntity
    {
        ResultadoBusquedaDTO BuscarEntidad(string entidad, string valorBuscado);
    }
}
