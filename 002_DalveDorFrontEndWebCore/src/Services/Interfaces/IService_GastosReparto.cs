/*
 * Creates, updates, deletes and reads route expenses keyed by int itemId. Creation, update and
 * listing all take a reparto id and a date. No member takes a token or session, and listing
 * returns VIEW_GastosReparto from the data repository namespace.
 */
namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Web;
    using Common.Entities.DTOs;
    using BackEnd.DataRepository;

    public interface IService_GastosReparto
    {
        GastosReparto_DTO Create_Gasto(GastosReparto_DTO gasto, int idReparto, DateTime fechaReparto);
        void Update_Gasto(GastosReparto_DTO gasto, int idReparto, DateTime fechaReparto);
        void Delete_Gasto(int itemId);
        GastosReparto_DTO GetGastoById(int itemId);
        List<VIEW_GastosReparto> GetAllGastos(int repartoId, DateTime fecha);

    }
}
