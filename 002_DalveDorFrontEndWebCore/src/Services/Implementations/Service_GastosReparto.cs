/*
 * Manages route expenses through an injected expenses repository, covering create, update, delete,
 * get by id and list. Each method forwards directly, and no session is involved.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.BackEnd.DataRepository;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_GastosReparto : IService_GastosReparto
    {
        private IRepository_Gastos _repGastos;

        public Service_GastosReparto(
            IRepository_Gastos repGastos
        )
        {
            _repGastos = repGastos;
        }


        #region ABM Gastos

        /// <summary>
        /// Besides the expense DTO, create needs the route id and route date, which go to the
        /// repository unchanged.
        /// </summary>
        public GastosReparto_DTO Create_Gasto(GastosReparto_DTO gasto, int idReparto, DateTime fechaReparto)
        {
            return _repGastos.Create_Gasto(gasto, idReparto, fechaReparto);
        }
        /// <summary>
        /// Update takes the same route id and date as create, so callers must supply them again.
        /// </summary>
        public void Update_Gasto(GastosReparto_DTO gasto, int idReparto, DateTime fechaReparto)
        {
            _repGastos.Update_Gasto(gasto, idReparto, fechaReparto);
        }
        public void Delete_Gasto(int itemId)
        {
            _repGastos.Delete_Gasto(itemId);
        }
        public GastosReparto_DTO GetGastoById(int itemId)
        {
            return _repGastos.GetGastoById(itemId);
        }
        /// <summary>
        /// Lists expenses for one route on one date and returns view rows rather than DTOs.
        /// </summary>
        public List<VIEW_GastosReparto> GetAllGastos(int repartoId, DateTime fecha)
        {
            return _repGastos.GetAllGastos(repartoId, fecha);
        }

        #endregion
    }
}
