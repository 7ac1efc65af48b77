/*
 * A contract with one read: the visits of one client between two dates.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_VisitasAClientes
    {
        List<VIEW_VisitasAClientes_DTO> ObtenerVisitas(DateTime fechaDesde, DateTime fechaHasta, int cliente_id);
    }
}
