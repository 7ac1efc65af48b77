/*
 * Searches AjustesCuenta rows for one clienteId in a date range and saves one adjustment. Both
 * calls carry the caller's CurrentSession_DTO, and saving returns the stored DTO.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_AjustesCuenta
    {
        List<VIEW_AjustesCuenta_DTO> BuscarAjustes(DateTime fechaDesde, DateTime fechaHasta, int clienteId, CurrentSession_DTO currentSession);

        AjustesCuenta_DTO GuardarAjuste(AjustesCuenta_DTO ajuste, CurrentSession_DTO currentSession);
    }
}
