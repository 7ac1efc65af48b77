/*
 * Declares account-adjustment operations: search one client's adjustments between two dates, and
 * save an adjustment, which returns the stored DTO; both take the caller's session.
 */
using System;
using System.Collections.Generic;

using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    public interface IService_AjustesCuenta
    {
        //-------------------------------------------
        //    Ajustes de Cuenta
        //-------------------------------------------
        List<VIEW_AjustesCuenta_DTO> BuscarAjustes(DateTime fechaDesde, DateTime fechaHasta, int clienteId, 
                                                   CurrentSession_DTO currentSession);

        AjustesCuenta_DTO GuardarAjuste(AjustesCuenta_DTO ajuste, CurrentSession_DTO currentSession);



    }
}
