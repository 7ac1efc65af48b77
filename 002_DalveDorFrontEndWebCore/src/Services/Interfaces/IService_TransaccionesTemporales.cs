/*
 * Declares operations on temporary visit, sale and delivery records tied to a client and a route
 * sheet: save, fetch, delete one or every record of a sheet, register an absence or a
 * no-management visit with coordinates, and summarize operations for a reparto and date.
 */
using System;
using System.Security.Cryptography;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    public interface IService_TransaccionesTemporales
    {
        TEMP_VisitasVentasEntregas_DTO GuardarVentaVisita(TEMP_VisitasVentasEntregas_DTO ventaVisita
            , CurrentSession_DTO currentSession);

        TEMP_VisitasVentasEntregas_DTO ObtenerVentaVisita(long ventaVisita_id, CurrentSession_DTO currentSession);

        void EliminarVentaVisita(long ventaVisita_id, CurrentSession_DTO currentSession);

        void EliminarVentasVisitasDeHojaDeRuta(long hojaDeRuta_id, CurrentSession_DTO currentSession);

        /// <summary>
        /// This overload of ObtenerVentaVisita finds the record by client and route sheet instead
        /// of by record id.
        /// </summary>
        TEMP_VisitasVentasEntregas_DTO ObtenerVentaVisita(int cliente_id, long hojaDeRutaId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Latitude and longitude are strings passed after the session, here and in
        /// RegistrarNoGestion.
        /// </summary>
        void RegistrarAusente(int cliente_id, long hojaDeRutaId, CurrentSession_DTO currentSession, string latitud, string longitud);

        void RegistrarNoGestion(int cliente_id, long hojaDeRutaId, CurrentSession_DTO currentSession, string latitud, string longitud);

        OperacionesHojaDeRuta ObtenerOpercionesEnHojaDeRuta(int? repartoId, DateTime fecha, CurrentSession_DTO currentSession);
    }
}
