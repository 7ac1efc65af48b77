namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System;
    using System.Net.Http;
    using System.Web;
    using System.Collections.Generic;
    using DalveDor.Common.Entities.DTOs;
    using DalveDor.Common.Utilities;

    /// <summary>
    /// Incidents are created and updated together with an optional technical service and order.
    /// </summary>
    public interface IService_Incidentes
    {
        /// <summary>
        /// Creates the incidente.
        /// </summary>
        /// <param name="incidente">The incidente.</param>
        /// <param name="servicioTecnico">The servicio tecnico.</param>
        /// <param name="pedido">The pedido.</param>
        Incidentes_DTO Create_Incidente(Incidentes_DTO incidente, ServicioTecnico_DTO servicioTecnico, Pedido_DTO pedido, CurrentSession_DTO currentSession);

        /// <summary>
        /// Updates the incidente.
        /// </summary>
        /// <param name="incidente">The incidente.</param>
        /// <param name="servicioTecnico">The servicio tecnico.</param>
        /// <param name="pedido">The pedido.</param>
        void Update_Incidente(Incidentes_DTO incidente, ServicioTecnico_DTO servicioTecnico, Pedido_DTO pedido);

        /// <summary>
        /// Deletes the incidente.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        void Delete_Incidente(int itemId);

        /// <summary>
        /// Gets the incidentes by id.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        Incidentes_DTO GetIncidentesById(int itemId);

        /// <summary>
        /// Returns the view form of an incident rather than the editable one.
        /// </summary>
        VIEW_Incidente_DTO GetIncidenteViewById(int itemId);

        /// <summary>
        /// Gets all incidentes.
        /// </summary>
        /// <param name="cliente">The cliente.</param>
        /// <param name="fechaDesde">The fecha desde.</param>
        /// <param name="fechaHasta">The fecha hasta.</param>
        /// <param name="tipoIncidente">The tipo incidente.</param>
        List<VIEW_Incidente_DTO> GetAllIncidentes(
            int? cliente,
            DateTime fechaDesde,
            DateTime fechaHasta,
            int? tipoIncidente,
            int? estadoIncidente,
            int? usuarioId,
            int? grupoId,
            CurrentSession_DTO currentSession);

        /// <summary>
        /// Cambiar de estado al incidente
        /// </summary>
        /// <param name="incidenteId"></param>
        /// <param name="nuevoEstadoId"></param>
        /// <param name="currentSession"></param>
        void CambiarEstadoIncidente(long incidenteId, int nuevoEstadoId, CurrentSession_DTO currentSession);
    }
}
