/*
 * Service for credit notes (notas de crédito) that forwards registration and search to a
 * Repository_NotasDeCredito. The constructor takes the concrete repository class rather than an
 * interface.
 */
using System;
using System.Collections.Generic;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Implementations;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_NotasDeCredito : IService_NotasDeCredito
    {
        private Repository_NotasDeCredito _repNotas;

        public Service_NotasDeCredito(Repository_NotasDeCredito repNotas)
        {
            _repNotas = repNotas;
        }

        /// <summary>
        /// Returns the credit note the repository builds from the description, client id and
        /// amount.
        /// </summary>
        public NotaDeCredito_DTO RegistrarNotaDeCredito(string descipcion, int cliente_id, decimal monto,
            CurrentSession_DTO currentSession)
        {
            return _repNotas.RegistrarNotaDeCredito(descipcion, cliente_id, monto);
        }

        /// <summary>
        /// Searches a date range, optionally for one client; soloDisponibles is passed through for
        /// the repository to apply.
        /// </summary>
        public List<VIEW_NotasDeCredito_DTO> BuscarNotasDeCredito(DateTime desde,
                                                        DateTime hasta,
                                                        int? cliente_id,
                                                        bool soloDisponibles,
            CurrentSession_DTO currentSession)
        {
            return _repNotas.BuscarNotasDeCredito(desde, hasta, cliente_id, soloDisponibles);
        }
    }
}
