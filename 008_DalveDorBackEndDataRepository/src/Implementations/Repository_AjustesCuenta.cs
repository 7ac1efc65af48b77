using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_AjustesCuenta : IRepository_AjustesCuenta
    {
        public List<VIEW_AjustesCuenta_DTO> BuscarAjustes(DateTime fechaDesde, DateTime fechaHasta, int clienteId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public AjustesCuenta_DTO GuardarAjuste(AjustesCuenta_DTO ajuste, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }
    }
}
