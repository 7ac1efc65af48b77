/*
 * Passes account adjustment searches and saves straight to an injected repository. Every argument,
 * including the session, goes through unchanged. The class holds no state other than that
 * repository reference.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Interfaces;


namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_AjustesCuenta : IService_AjustesCuenta
    {
        /// <summary>
        /// Set only in the constructor. The repository is not null-checked, so a null here fails on
        /// the first method call.
        /// </summary>
        private IRepository_AjustesCuenta _repAjuste;

        public Service_AjustesCuenta(
            IRepository_AjustesCuenta repAjuste
        )
        {
            _repAjuste = repAjuste;
        }

        /// <summary>
        /// The date range and client id are not validated here. An inverted range or an unknown
        /// client reaches the repository exactly as given.
        /// </summary>
        public List<VIEW_AjustesCuenta_DTO> BuscarAjustes(DateTime fechaDesde, DateTime fechaHasta, int clienteId, CurrentSession_DTO currentSession)
        {
            return _repAjuste.BuscarAjustes(fechaDesde, fechaHasta, clienteId, currentSession);
        }

        public AjustesCuenta_DTO GuardarAjuste(AjustesCuenta_DTO ajuste, CurrentSession_DTO currentSession)
        {
            return _repAjuste.GuardarAjuste(ajuste, currentSession);
        }
    }
}
