using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_ListaDePrecios : IRepository_ListaDePrecios
    {
        public List<VIEW_ListaDePrecios_DTO> GetAllListas()
        {
            throw new NotImplementedException();
        }

        public List<PrecioDeArticuloDeClienteDTO> ObtenerPreciosParaArticulosPorCliente(int cliente_id, List<int> idsArticulos)
        {
            throw new NotImplementedException();
        }
    }
}
