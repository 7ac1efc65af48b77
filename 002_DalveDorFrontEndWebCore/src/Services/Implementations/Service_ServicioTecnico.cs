/*
 * Technical-service (servicio técnico) layer that forwards every operation to
 * IRepository_ServicioTecnico. It creates, edits, deletes and reads jobs, searches them, and plans
 * them onto routes or removes that planning. It also orders a technician's visits for a day and
 * handles dispenser sanitisation. Most methods pass the CurrentSession_DTO on to the repository,
 * but Update, Delete and GetServicioTecnicoById take no session. The planning methods and
 * ObtenerServicioTecnico use long ids, while the CRUD methods use int ids.
 */
using System;
using System.Collections.Generic;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.Common.Utilities;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_ServicioTecnico : IService_ServicioTecnico
    {
        private IRepository_ServicioTecnico _repServicioTecnico;

        public Service_ServicioTecnico(IRepository_ServicioTecnico repServicioTecnico) 
        {
            _repServicioTecnico = repServicioTecnico;
        }

        /// <summary>
        /// Returns the stored job as the repository hands it back.
        /// </summary>
        public ServicioTecnico_DTO Create_ServicioTecnico(ServicioTecnico_DTO servicioTecnico, CurrentSession_DTO currentSession)
        {
            return _repServicioTecnico.Create_ServicioTecnico(servicioTecnico);
        }
        
        /// <summary>
        /// Both this method and EditarServicioTecnico take a full DTO; only EditarServicioTecnico
        /// passes the session along.
        /// </summary>
        public void Update_ServicioTecnico(ServicioTecnico_DTO servicioTecnico)
        {
            _repServicioTecnico.Update_ServicioTecnico(servicioTecnico);
        }

        public void Delete_ServicioTecnico(int itemId)
        {
            _repServicioTecnico.Delete_ServicioTecnico(itemId);
        }

        public ServicioTecnico_DTO GetServicioTecnicoById(int itemId)
        {
            return _repServicioTecnico.GetServicioTecnicoById(itemId);
        }

        /// <summary>
        /// The creation-date bounds are required. The planned-date bounds, the route and the state
        /// may be null. The two bool flags and the symptom ids go through unchanged.
        /// </summary>
        public List<VIEW_ServiciosTecnicos_DTO> BuscarServiciosTecnicos(List<int> sintomasIds, int? repartoId,
            DateTime? fechaPlanificadoDesde, DateTime? fechaPlanificadoHasta, DateTime fechaCreadoDesde, DateTime fechaCreadoHasta,
            bool soloAbiertos, bool soloNoPlanificados, int? estadoId,
            CurrentSession_DTO currentSession)
        {
            return _repServicioTecnico.BuscarServiciosTecnicos(sintomasIds, repartoId, fechaPlanificadoDesde, fechaPlanificadoHasta, fechaCreadoDesde, fechaCreadoHasta,
                soloAbiertos, soloNoPlanificados, estadoId, currentSession);
        }

        /// <summary>
        /// Plans every given job id onto one repartoId. The optional date and time-slot id apply to
        /// the whole batch.
        /// </summary>
        public void PlanificarServiciosTecnicos(List<long> serviciosTecnicosIds, int repartoId, DateTime? fecha, int? franjaHoraria_ids,
            CurrentSession_DTO currentSession)
        {
            _repServicioTecnico.PlanificarServiciosTecnicos(serviciosTecnicosIds, repartoId, fecha , franjaHoraria_ids, currentSession);
        }

        /// <summary>
        /// Takes the same long job ids as PlanificarServiciosTecnicos, with no route or date.
        /// </summary>
        public void QuitarPlanificacionServiciosTecnicos(List<long> serviciosTecnicosIds, CurrentSession_DTO currentSession)
        {
            _repServicioTecnico.QuitarPlanificacionServiciosTecnicos(serviciosTecnicosIds, currentSession);
        }

        /// <summary>
        /// Reads a technician's jobs for one date as client rows. OrdenarVisitasServiciosTecnicos
        /// takes the chosen order back as OrdenClienteServicioTecnico_DTO items.
        /// </summary>
        public List<VIEW_ServiciosTecnicosClientes_DTO> ObtenerServiciosTecnicosParaOrdenar(int tecnicoId, DateTime fecha, 
            CurrentSession_DTO currentSession)
        {
            return _repServicioTecnico.ObtenerServiciosTecnicosParaOrdenar(tecnicoId, fecha, currentSession);
        }

        public void OrdenarVisitasServiciosTecnicos(List<OrdenClienteServicioTecnico_DTO> clientes, CurrentSession_DTO currentSession)
        {
            _repServicioTecnico.OrdenarVisitasServiciosTecnicos(clientes, currentSession);
        }

        /// <summary>
        /// Dispensers are picked by a required window on their next planned sanitisation, plus
        /// optional condition and client filters; soloSinPlanificar is forwarded unchanged.
        /// </summary>
        public List<VIEW_Dispensers_DTO> ObtenerDispenserParaSanitizacion(DateTime proximaSanitizacionPlanificadaDesde,
            DateTime proximaSanitizacionPlanificadaHasta, int? condicionDispenserActualIds, bool soloSinPlanificar, 
            int? clienteId, CurrentSession_DTO currentSession)
        {
            return _repServicioTecnico.ObtenerDispenserParaSanitizacion(proximaSanitizacionPlanificadaDesde, proximaSanitizacionPlanificadaHasta, condicionDispenserActualIds,
                soloSinPlanificar, clienteId, currentSession);
        }

        /// <summary>
        /// Creating and closing the job happen in one repository call; the installed and removed
        /// dispenser ids are both optional.
        /// </summary>
        public ServicioTecnico_DTO CrearYCerrarServicioTecnico(int clienteId, int dispenserId, List<int> solucionesIds,
            int? dispenserInstaladoId, int? dispenserQuitadoId, string comentarios, int usuarioTecnicoId, CurrentSession_DTO currentSession)
        {
            return _repServicioTecnico.CrearYCerrarServicioTecnico(clienteId, dispenserId, solucionesIds, dispenserInstaladoId,
                dispenserQuitadoId, comentarios, usuarioTecnicoId, currentSession);
        }

        /// <summary>
        /// Returns dispenser rows, not the created jobs; the date and the technician may be null.
        /// </summary>
        public List<VIEW_Dispensers_DTO> GenerarServiciosTecnicosParaSanitizaciones(List<int> dispensersIds, DateTime? fecha,
            int? tecnicoId, CurrentSession_DTO currentSession)
        {
            return _repServicioTecnico.GenerarServiciosTecnicosParaSanitizaciones(dispensersIds, fecha, tecnicoId,
                currentSession );
        }
        public void EditarServicioTecnico(ServicioTecnico_DTO servicioTecnico, CurrentSession_DTO currentSession)
        {
            _repServicioTecnico.EditarServicioTecnico(servicioTecnico, currentSession);
        }

        public VIEW_ServiciosTecnicos_DTO ObtenerServicioTecnico(long id, CurrentSession_DTO currentSession)
        {
            return _repServicioTecnico.ObtenerServicioTecnico(id, currentSession);
        }
    }

}
