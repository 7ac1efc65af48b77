using System;
using System.Collections.Generic;
using System.Data;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Incidentes : IRepository_Incidentes
    {
        public Incidentes_DTO Create_Incidente(Incidentes_DTO incidente, ServicioTecnico_DTO servicioTecnico, Pedido_DTO pedido, CurrentSession_DTO currentSession, SolicitudesDeTomaDeCoordenada_DTO solicitudCoordenadas = null, IDbTransaction transaction = null)
        {
            throw new NotImplementedException();
        }

        public void Update_Incidente(Incidentes_DTO incidente, ServicioTecnico_DTO servicioTecnico, Pedido_DTO pedido)
        {
            throw new NotImplementedException();
        }

        public void Delete_Incidente(int itemId)
        {
            throw new NotImplementedException();
        }

        public Incidentes_DTO GetIncidentesById(int itemId)
        {
            throw new NotImplementedException();
        }

        public VIEW_Incidente_DTO GetIncidenteViewById(int itemId)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Incidente_DTO> GetAllIncidentes(int? cliente, DateTime fechaDesde, DateTime fechaHasta, int? tipoIncidente, int? estadoIncidente, int? usuarioId, int? grupoId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void CambiarEstadoIncidente(long incidenteId, int nuevoEstadoId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public int PlanificarPedido(long incidenteId, int nuevoRepartoId, DateTime nuevaFecha, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void AprobarIncidente(long incidenteId, bool esAprobacion, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public SolicitudesDeTomaDeCoordenada_DTO ObtenerSolicitudDeCoordenadas(long solicitudId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void AsignarNuevoResponsable(long incidenteId, int? usuarioId, int? grupoIds, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }
    }
}
