/*
 * Declares two lookups: all price lists, and prices for one int client limited to a list of
 * article ids.
 */
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_ListaDePrecios
    {
        List<VIEW_ListaDePrecios_DTO> GetAllListas();

        List<PrecioDeArticuloDeClienteDTO> ObtenerPreciosParaArticulosPorCliente(int cliente_id, List<int> idsArticulos);
    }
}
