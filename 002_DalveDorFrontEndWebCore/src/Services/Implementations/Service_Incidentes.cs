/*
 * Service for incidentes that delegates to IRepository_Incidentes. It stamps the registering user
 * and time on new incidentes before they are saved. Creation and update carry a
 * ServicioTecnico_DTO and a Pedido_DTO alongside the incidente, and listing, creation and state
 * changes pass the current session down.
 */
using System;
using System.Collections.Generic;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Incidentes : IService_Incidentes
    {
        private IRepository_Incidentes _repIncidentes;

        public Service_Incidentes(IRepository_Incidentes repIncidentes)
        {
            _repIncidentes = repIncidentes;
        }

        /// <summary>
        /// Overwrites usuarioRegistra and fechaHoraRegistro on the caller's DTO in place before
        /// saving. Any values the caller set there are discarded, and the object stays changed even
        /// if the repository call fails. A null currentSession or User throws before anything is
        /// written.
        /// </summary>
        public Incidentes_DTO Create_Incidente(Incidentes_DTO incidente, ServicioTecnico_DTO servicioTecnico, Pedido_DTO  pedido, CurrentSession_DTO currentSession)
        {
            incidente.usuarioRegistra = currentSession.User.usuario_id;
            incidente.fechaHoraRegistro = Misc.DateNow();
            return _repIncidentes.Create_Incidente(incidente, servicioTecnico, pedido, currentSession);
        }

        /// <summary>
        /// Unlike creation, no registering user or time is set here, so the DTO goes to the
        /// repository with whatever the caller supplied.
        /// </summary>
        public void Update_Incidente(Incidentes_DTO incidente, ServicioTecnico_DTO servicioTecnico, Pedido_DTO pedido)
        {
            _repIncidentes.Update_Incidente(incidente, servicioTecnico, pedido);
        }

        public void Delete_Incidente(int itemId)
        {
            _repIncidentes.Delete_Incidente(itemId);
        }

        public Incidentes_DTO GetIncidentesById(int itemId)
        {
            return _repIncidentes.GetIncidentesById(itemId);
        }
        public VIEW_Incidente_DTO GetIncidenteViewById(int itemId)
        {
            return _repIncidentes.GetIncidenteViewById(itemId);
        }

        public List<VIEW_Incidente_DTO> GetAllIncidentes(int? cliente, DateTime fechaDesde, DateTime fechaHasta, int? tipoIncidente, int? estadoIncidente, int? usuarioId, int? grupoId, CurrentSession_DTO currentSession)
        {
            return _repIncidentes.GetAllIncidentes(cliente, fechaDesde, fechaHasta, tipoIncidente, estadoIncidente, usuarioId, grupoId, currentSession);
        }

        public void CambiarEstadoIncidente(long incidenteId, int nuevoEstadoId, CurrentSession_DTO currentSession)
        {
            _repIncidentes.CambiarEstadoIncidente(incidenteId, nuevoEstadoId, currentSession);
        }
    }
}
