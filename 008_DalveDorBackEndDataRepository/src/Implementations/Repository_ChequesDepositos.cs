using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_ChequesDepositos : IRepository_ChequesDepositos
    {
        public Cheque_DTO Create_Cheque(Cheque_DTO cheque)
        {
            throw new NotImplementedException();
        }

        public void Update_Cheque(Cheque_DTO cheque)
        {
            throw new NotImplementedException();
        }

        public void Delete_Cheque(int itemId)
        {
            throw new NotImplementedException();
        }

        public Cheque_DTO GetChequeById(int itemId)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Cheques_DTO> GetAllCheques(int? clienteId, DateTime fechaDesde, DateTime fechaHasta)
        {
            throw new NotImplementedException();
        }

        public Deposito_DTO Create_Deposito(Deposito_DTO deposito)
        {
            throw new NotImplementedException();
        }

        public void Update_Deposito(Deposito_DTO deposito)
        {
            throw new NotImplementedException();
        }

        public void Delete_Deposito(int itemId)
        {
            throw new NotImplementedException();
        }

        public Deposito_DTO GetDepositoById(int itemId)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Depositos_DTO> GetAllDepositos(int? clienteId, DateTime fechaDesde, DateTime fechaHasta)
        {
            throw new NotImplementedException();
        }
    }
}
