/*
 * Declares create, read, update and delete for GastosReparto_DTO. Create and update take the
 * reparto id and date along with the DTO. Single reads and deletes use an int item id.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Gastos
    {
        GastosReparto_DTO Create_Gasto(GastosReparto_DTO gasto, int idReparto, DateTime fechaReparto);

        void Delete_Gasto(int itemId);

        /// <summary>
        /// Lists VIEW_GastosReparto for one reparto id and date.
        /// </summary>
        List<VIEW_GastosReparto> GetAllGastos(int repartoId, DateTime fecha);

        GastosReparto_DTO GetGastoById(int itemId);

        void Update_Gasto(GastosReparto_DTO gasto, int idReparto, DateTime fechaReparto);
    }
}
