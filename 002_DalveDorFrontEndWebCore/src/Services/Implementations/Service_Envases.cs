/*
 * Records and queries container loans and returns through an injected repository. The operations
 * are register, read by id, delete, and list by client and dates, by dates and optional route, or
 * by route sheet. Each method is a single forwarding call. The session is accepted everywhere but
 * never passed on.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Envases : IService_Envases
    {
        /// <summary>
        /// Assigned once in the constructor and used by every method.
        /// </summary>
        private IRepository_Envases _repEnvases;

        public Service_Envases(
            IRepository_Envases repEnvases
        )
        {
            _repEnvases = repEnvases;
        }


        public PrestamosDevolucione_DTO RegistrarPrestamoDevolucionEnvases(PrestamosDevolucione_DTO presDevEnvases, CurrentSession_DTO currentSession)
        {
            return _repEnvases.RegistrarPrestamoDevolucionEnvases(presDevEnvases);
        }

        public PrestamosDevolucione_DTO ObtenerPrestamoDevolucionEnvases(long devolucionId, CurrentSession_DTO currentSession)
        {
            return _repEnvases.ObtenerPrestamoDevolucionEnvases(devolucionId);
        }

        /// <summary>
        /// Deletes by item id and returns nothing, so no result reaches the caller.
        /// </summary>
        public void EliminarPrestamoDevolucionEnvases(long itemId, CurrentSession_DTO currentSession)
        {
            _repEnvases.EliminarPrestamoDevolucionEnvases(itemId);
        }

        public List<VIEW_PrestamosDevolucionesEnvases_DTO> ObtenerPrestamosDevolucionesDeCliente(int cliente_id, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            return _repEnvases.ObtenerPrestamosDevolucionesDeCliente(cliente_id, desde, hasta);
        }

        /// <summary>
        /// repartoId is nullable and forwarded as is. The repository decides what a null route
        /// means for the filter.
        /// </summary>
        public List<VIEW_PrestamosDevolucionesEnvases_DTO> BuscarPrestamosDevolucionesEnvases(DateTime desde, DateTime hasta, int? repartoId, CurrentSession_DTO currentSession)
        {
            return _repEnvases.BuscarPrestamosDevolucionesEnvases(desde, hasta, repartoId);
        }

        /// <summary>
        /// Uses a long route-sheet id, unlike the int client and route ids used elsewhere.
        /// </summary>
        public List<VIEW_PrestamosDevolucionesEnvases_DTO> ObtenerPrestamosDevolucionesXHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession)
        {
            return _repEnvases.ObtenerPrestamosDevolucionesXHojaDeRuta(hojaDeRutaId);
        }
    }
}
