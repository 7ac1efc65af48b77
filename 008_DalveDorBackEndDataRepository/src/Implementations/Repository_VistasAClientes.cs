using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_VistasAClientes : IRepository_VisitasAClientes
    {
        public List<VIEW_VisitasAClientes_DTO> ObtenerVisitas(DateTime fechaDesde, DateTime fechaHasta, int cliente_id)
        {
            throw new NotImplementedException();
        }
    }
}
