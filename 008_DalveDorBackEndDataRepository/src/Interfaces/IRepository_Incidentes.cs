/*
 * Declares incident maintenance and workflow: create, update, delete, lookups, filtered listing,
 * state change, order planning, approval and reassignment. Create_Incidente declares
 * solicitudCoordenadas and transaction with null defaults, so callers may omit both. The
 * IDbTransaction lets the insert join a transaction the caller already holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Incidentes
    {
        Incidentes_DTO Create_Incidente(Incidentes_DTO incidente, ServicioTecnico_DTO servicioTecnico, Pedido_DTO pedido, CurrentSession_DTO currentSession, SolicitudesDeTomaDeCoordenada_DTO solicitudCoordenadas = null, IDbTransaction transaction = null);

        /// <summary>
        /// Takes the same ServicioTecnico_DTO and Pedido_DTO as creation, but no session or
        /// transaction.
        /// </summary>
        void Update_Incidente(Incidentes_DTO incidente, ServicioTecnico_DTO servicioTecnico, Pedido_DTO pedido);

        /// <summary>
        /// Delete and the two lookups take an int id, while the workflow members below take a long
        /// incidenteId.
        /// </summary>
        void Delete_Incidente(int itemId);

        Incidentes_DTO GetIncidentesById(int itemId);

        VIEW_Incidente_DTO GetIncidenteViewById(int itemId);

        /// <summary>
        /// Every filter except the two dates is int?.
        /// </summary>
        List<VIEW_Incidente_DTO> GetAllIncidentes(int? cliente, DateTime fechaDesde, DateTime fechaHasta, int? tipoIncidente, int? estadoIncidente, int? usuarioId, int? grupoId, CurrentSession_DTO currentSession);

        void CambiarEstadoIncidente(long incidenteId, int nuevoEstadoId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Returns an int. The new reparto and date are both required.
        /// </summary>
        int PlanificarPedido(long incidenteId, int nuevoRepartoId, DateTime nuevaFecha, CurrentSession_DTO currentSession);

        void AprobarIncidente(long incidenteId, bool esAprobacion, CurrentSession_DTO currentSession);

        SolicitudesDeTomaDeCoordenada_DTO ObtenerSolicitudDeCoordenadas(long solicitudId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Both usuarioId and grupoIds are nullable, despite the plural name of the second.
        /// </summary>
        void AsignarNuevoResponsable(long incidenteId, int? usuarioId, int? grupoIds, CurrentSession_DTO currentSession);
    }
}
