/*
 * Registers a credit note from a description, a client id and an amount. It also searches credit
 * notes by date range with an optional client and a flag that restricts the search to available
 * notes.
 */
namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Web;
    using DalveDor.Common.Entities.DTOs;

    public interface IService_NotasDeCredito
    {
        NotaDeCredito_DTO RegistrarNotaDeCredito(string descipcion, int cliente_id, decimal monto, CurrentSession_DTO currentSession);

        List<VIEW_NotasDeCredito_DTO> BuscarNotasDeCredito(DateTime desde, DateTime hasta, int? cliente_id, bool soloDisponibles, CurrentSession_DTO currentSession);
    }
}
