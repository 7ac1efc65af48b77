/*
 * Declares the same five operations for cheques and for deposits: create (returning the stored
 * DTO), update, delete and fetch by int id, and list by date range with an optional client. No
 * method takes a token or session.
 */
using System;
using System.Collections.Generic;

using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    public interface IService_ChequesDepositos
    {
        //-------------------------------------------
        //    Cheques
        //-------------------------------------------
        Cheque_DTO Create_Cheque(Cheque_DTO cheque);
        void Update_Cheque(Cheque_DTO cheque);
        void Delete_Cheque(Int32 itemId);
        Cheque_DTO GetChequeById(Int32 itemId);
        /// <summary>
        /// clienteId is nullable, but both date bounds are always required.
        /// </summary>
        List<VIEW_Cheques_DTO> GetAllCheques(int? clienteId, DateTime fechaDesde, DateTime fechaHasta);

        //-------------------------------------------
        //    Depositos
        //-------------------------------------------
        Deposito_DTO Create_Deposito(Deposito_DTO deposito);
        void Update_Deposito(Deposito_DTO deposito);
        void Delete_Deposito(Int32 itemId);
        Deposito_DTO GetDepositoById(Int32 itemId);
        List<VIEW_Depositos_DTO> GetAllDepositos(int? clienteId, DateTime fechaDesde, DateTime fechaHasta);
    }
}
