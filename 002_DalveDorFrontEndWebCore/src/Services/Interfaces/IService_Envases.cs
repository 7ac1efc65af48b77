/*
 * Records container loans and returns, reads or deletes one entry by long id, and lists entries by
 * client and date range, by date range with an optional reparto, or by route sheet id. Every
 * member takes the caller's CurrentSession_DTO.
 */
namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Web;
    using DalveDor.Common.Entities.DTOs;

    public interface IService_Envases
    {
        /// <summary>
        /// Takes and returns the same PrestamosDevolucione_DTO type, so the caller gets back the
        /// registered entry.
        /// </summary>
        PrestamosDevolucione_DTO RegistrarPrestamoDevolucionEnvases(PrestamosDevolucione_DTO presDevEnvases, CurrentSession_DTO currentSession);

        PrestamosDevolucione_DTO ObtenerPrestamoDevolucionEnvases(long devolucionId, CurrentSession_DTO currentSession);

        void EliminarPrestamoDevolucionEnvases(long itemId, CurrentSession_DTO currentSession);

        List<VIEW_PrestamosDevolucionesEnvases_DTO> ObtenerPrestamosDevolucionesDeCliente(int cliente_id, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);

        /// <summary>
        /// repartoId is nullable, so a caller can search the date range without naming a reparto.
        /// </summary>
        List<VIEW_PrestamosDevolucionesEnvases_DTO> BuscarPrestamosDevolucionesEnvases(DateTime desde, DateTime hasta, int? repartoId, CurrentSession_DTO currentSession);

        List<VIEW_PrestamosDevolucionesEnvases_DTO> ObtenerPrestamosDevolucionesXHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession);
    }
}
