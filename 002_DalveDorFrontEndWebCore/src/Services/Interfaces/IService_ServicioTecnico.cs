/*
 * Declares the contract for technical service records: plain create, update, delete and fetch by
 * id, filtered searches, assigning and removing planning for a set of services, ordering client
 * visits for a technician on one date, and sanitization work on dispensers.
 * Update_ServicioTecnico, Delete_ServicioTecnico and GetServicioTecnicoById are the only members
 * that take no CurrentSession_DTO.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    public interface IService_ServicioTecnico
    {
        ServicioTecnico_DTO Create_ServicioTecnico(ServicioTecnico_DTO servicioTecnico, CurrentSession_DTO currentSession);
        void Update_ServicioTecnico(ServicioTecnico_DTO servicioTecnico);
        void Delete_ServicioTecnico(int itemId);
        ServicioTecnico_DTO GetServicioTecnicoById(int itemId);
        /// <summary>
        /// The creation-date bounds are required, while the planned-date bounds, reparto id and
        /// estado id are nullable; the two flags narrow the result further.
        /// </summary>
        List<VIEW_ServiciosTecnicos_DTO> BuscarServiciosTecnicos(List<int> sintomasIds, int? repartoId, DateTime? fechaPlanificadoDesde,
                                                                     DateTime? fechaPlanificadoHasta, DateTime fechaCreadoDesde, DateTime fechaCreadoHasta,
                                                                     bool soloAbiertos, bool soloNoPlanificados, int? estadoId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Service ids here are long, unlike the int ids of Delete_ServicioTecnico and
        /// GetServicioTecnicoById; the reparto id is required, while the date and time slot are
        /// nullable.
        /// </summary>
        void PlanificarServiciosTecnicos(List<long> serviciosTecnicosIds, int repartoId, DateTime? fecha, int? franjaHoraria_ids, CurrentSession_DTO currentSession);

        void QuitarPlanificacionServiciosTecnicos(List<long> serviciosTecnicosIds, CurrentSession_DTO currentSession);

        List<VIEW_ServiciosTecnicosClientes_DTO> ObtenerServiciosTecnicosParaOrdenar(int tecnicoId, DateTime fecha, CurrentSession_DTO currentSession);

        void OrdenarVisitasServiciosTecnicos(List<OrdenClienteServicioTecnico_DTO> clientes, CurrentSession_DTO currentSession);

        List<VIEW_Dispensers_DTO> ObtenerDispenserParaSanitizacion(DateTime proximaSanitizacionPlanificadaDesde, DateTime proximaSanitizacionPlanificadaHasta,
                                                                   int? condicionDispenserActualIds, bool soloSinPlanificar, int? clienteId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Beside the required dispenser id, an installed and a removed dispenser id are both
        /// optional, and the technician user id is passed separately from the session.
        /// </summary>
        ServicioTecnico_DTO CrearYCerrarServicioTecnico(int clienteId, int dispenserId, List<int> solucionesIds, int? dispenserInstaladoId, int? dispenserQuitadoId, 
                                                        string comentarios, int usuarioTecnicoId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Returns dispenser views rather than service records, the same type
        /// ObtenerDispenserParaSanitizacion returns.
        /// </summary>
        List<VIEW_Dispensers_DTO> GenerarServiciosTecnicosParaSanitizaciones(List<int> dispensersIds, DateTime? fecha, int? tecnicoId, CurrentSession_DTO currentSession);

        void EditarServicioTecnico(ServicioTecnico_DTO servicioTecnico, CurrentSession_DTO currentSession);

        VIEW_ServiciosTecnicos_DTO ObtenerServicioTecnico(long id, CurrentSession_DTO currentSession);
    }
}
