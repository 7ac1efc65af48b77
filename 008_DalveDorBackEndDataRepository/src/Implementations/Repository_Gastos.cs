using System;
using System.Collections.Generic;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Gastos : IRepository_Gastos
    {
        public GastosReparto_DTO Create_Gasto(GastosReparto_DTO gasto, int idReparto, DateTime fechaReparto)
        {
            throw new NotImplementedException();
        }

        public void Delete_Gasto(int itemId)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_GastosReparto> GetAllGastos(int repartoId, DateTime fecha)
        {
            throw new NotImplementedException();
        }

        public GastosReparto_DTO GetGastoById(int itemId)
        {
            throw new NotImplementedException();
        }

        public void Update_Gasto(GastosReparto_DTO gasto, int idReparto, DateTime fechaReparto)
        {
            throw new NotImplementedException();
        }
    }
}
