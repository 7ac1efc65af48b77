/*
 * Two parallel method sets, one for Cheque_DTO and one for Deposito_DTO, each create, update,
 * delete and fetch by int id. Each set also lists rows between two dates, where clienteId is
 * nullable.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_ChequesDepositos
    {
        Cheque_DTO Create_Cheque(Cheque_DTO cheque);

        void Update_Cheque(Cheque_DTO cheque);

        void Delete_Cheque(int itemId);

        Cheque_DTO GetChequeById(int itemId);

        List<VIEW_Cheques_DTO> GetAllCheques(int? clienteId, DateTime fechaDesde, DateTime fechaHasta);

        Deposito_DTO Create_Deposito(Deposito_DTO deposito);

        void Update_Deposito(Deposito_DTO deposito);

        void Delete_Deposito(int itemId);

        Deposito_DTO GetDepositoById(int itemId);

        List<VIEW_Depositos_DTO> GetAllDepositos(int? clienteId, DateTime fechaDesde, DateTime fechaHasta);
    }
}
