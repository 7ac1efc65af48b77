using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_NotasDeCredito : IRepository_NotasDeCredito
    {
        public void ImputarNotasDeCredito(int cliente_id)
        {
            throw new NotImplementedException();
        }

        public NotaDeCredito_DTO RegistrarNotaDeCredito(string descripcion, int cliente_id, decimal monto)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_NotasDeCredito_DTO> BuscarNotasDeCredito(DateTime desde, DateTime hasta, int? cliente_id, bool soloDisponibles)
        {
            throw new NotImplementedException();
        }
    }
}
