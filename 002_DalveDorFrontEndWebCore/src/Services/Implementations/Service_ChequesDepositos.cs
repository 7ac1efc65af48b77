/*
 * Offers create, read, update, delete and list operations for cheques and for deposits. Each
 * operation is one direct call to a single injected repository, with the same arguments. These
 * methods take no session, unlike the other services beside them. Create and get calls return the
 * repository's DTO. Update and delete return nothing, so this layer reports no outcome and any
 * failure comes only from the repository call.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Interfaces;


namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_ChequesDepositos : IService_ChequesDepositos
    {
        /// <summary>
        /// The one repository behind both the cheque methods and the deposit methods, assigned once
        /// in the constructor.
        /// </summary>
        private IRepository_ChequesDepositos _repChequesDepositos;

        public Service_ChequesDepositos(
            IRepository_ChequesDepositos repChequesDepositos
        )
        {
            _repChequesDepositos = repChequesDepositos;
        }


        #region ABM Cheques

        public Cheque_DTO Create_Cheque(Cheque_DTO cheque)
        {
            return _repChequesDepositos.Create_Cheque(cheque);
        }
        public void Update_Cheque(Cheque_DTO cheque)
        {
            _repChequesDepositos.Update_Cheque(cheque);
        }
        public void Delete_Cheque(int itemId)
        {
            _repChequesDepositos.Delete_Cheque(itemId);
        }
        public Cheque_DTO GetChequeById(int itemId)
        {
            return _repChequesDepositos.GetChequeById(itemId);
        }
        /// <summary>
        /// clienteId is nullable and is passed through untouched. The repository alone decides what
        /// a null client means for the listing.
        /// </summary>
        public List<VIEW_Cheques_DTO> GetAllCheques(int? clienteId, DateTime fechaDesde, DateTime fechaHasta)
        {
            return _repChequesDepositos.GetAllCheques(clienteId, fechaDesde, fechaHasta);
        }

        #endregion

        #region ABM Depositos

        /// <summary>
        /// The deposit operations mirror the cheque ones and share the same repository instance.
        /// </summary>
        public Deposito_DTO Create_Deposito(Deposito_DTO deposito)
        {
            return _repChequesDepositos.Create_Deposito(deposito);
        }
        public void Update_Deposito(Deposito_DTO deposito)
        {
            _repChequesDepositos.Update_Deposito(deposito);
        }
        public void Delete_Deposito(int itemId)
        {
            _repChequesDepositos.Delete_Deposito(itemId);
        }
        public Deposito_DTO GetDepositoById(int itemId)
        {
            return _repChequesDepositos.GetDepositoById(itemId);
        }
        public List<VIEW_Depositos_DTO> GetAllDepositos(int? clienteId, DateTime fechaDesde, DateTime fechaHasta)
        {
            return _repChequesDepositos.GetAllDepositos(clienteId, fechaDesde, fechaHasta);
        }
        #endregion

    }
}
