/*
 * Declares the ServicioTecnico and dispenser contract. It covers searching, creating, editing,
 * planning, ordering, closing and cancelling services, and recording maintenance and measurements.
 * It also covers sanitization scheduling and the transferencia de costos members. Five members
 * take an IDbTransaction, letting them share a caller's transaction with other writes. Service ids
 * are long except in Delete_ServicioTecnico and GetServicioTecnicoById, which take int, and
 * dispenser ids are int except in ObtenerMantenimientosPorDispenser.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.BusinessEntities;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_ServicioTecnico
    {
        /// <summary>
        /// Takes an IDbTransaction as well as the session, alongside two bool filters.
        /// </summary>
        List<VIEW_MantenimientosDispensers_DTO> BuscarMantenimientos(DateTime fechaDesde, DateTime fechaHasta, int? tecnicoId, bool soloPendientes, bool soloConDaniosDelCliente, IDbTransaction transaction, CurrentSession_DTO currentSession);

        /// <summary>
        /// The symptom filter is a List&lt;int&gt;. Planned dates and reparto are nullable, while
        /// the creation dates are required.
        /// </summary>
        List<VIEW_ServiciosTecnicos_DTO> BuscarServiciosTecnicos(List<int> sintomasIds, int? repartoId, DateTime? fechaPlanificadoDesde, DateTime? fechaPlanificadoHasta, DateTime fechaCreadoDesde, DateTime fechaCreadoHasta, bool soloAbiertos, bool soloNoPlanificados, int? estadoId, CurrentSession_DTO currentSession);

        void CancelarServicioTecnico(ServicioTecnico_DTO servicioTecnico, IDbTransaction transaction, CurrentSession_DTO currentSession);

        /// <summary>
        /// motivoDeCierreIds is a single int despite its plural name, while solucionesIds is a
        /// list. The installed and removed dispenser ids are nullable.
        /// </summary>
        ServicioTecnico_DTO CerrarServicioTecnico(long servicioTecnicoId, List<int> solucionesIds, int? dispenserInstaladoId, int? dispenserQuitadoId, string comentarios, int motivoDeCierreIds, int tecnicoId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes the maintenance ids, the type of transfer price, the client, and the selected
        /// detail ids. It also takes a custom legend and three decimal prices: total, mano de obra
        /// and repuestos.
        /// </summary>
        void ConfirmarTransferenciaDeCostos(List<long> idsMantenimientos, TiposDePreciosDeTransferencias tipo, int clienteId, List<long> idsDetallesMantenimientosSeleccionados, string leyendaPersonalizada, decimal precioTotalPersonalizado, decimal precioManoDeObra, decimal precioRepuestos, CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes the same closing inputs as CerrarServicioTecnico, but starts from a client and
        /// dispenser id and names the technician as usuarioTecnicoId.
        /// </summary>
        ServicioTecnico_DTO CrearYCerrarServicioTecnico(int clienteId, int dispenserId, List<int> solucionesIds, int? dispenserInstaladoId, int? dispenserQuitadoId, string comentarios, int usuarioTecnicoId, CurrentSession_DTO currentSession);

        /// <summary>
        /// servicioTecnicoId is long? and pasarAObservacion is bool?, and a transaction is taken.
        /// </summary>
        MantenimientoDeDispensers_DTO Create_Mantenimiento(MantenimientoDeDispensers_DTO mantenimiento, long? servicioTecnicoId, bool? pasarAObservacion, IDbTransaction transaction, CurrentSession_DTO currentSession);

        /// <summary>
        /// Create_ServicioTecnico has two overloads. This one takes only the DTO; the next one adds
        /// associated dispensers, a transaction and the session.
        /// </summary>
        ServicioTecnico_DTO Create_ServicioTecnico(ServicioTecnico_DTO servicioTecnico);

        ServicioTecnico_DTO Create_ServicioTecnico(ServicioTecnico_DTO servicioTecnico, List<DispensersAsociadosAServiciosTecnicos_DTO> dispensersAsociados, IDbTransaction transaction, CurrentSession_DTO currentSession);

        /// <summary>
        /// The id here is int, while most service lookups elsewhere take long.
        /// </summary>
        void Delete_ServicioTecnico(int servicioTecnico_id);

        void EditarServicioTecnico(ServicioTecnico_DTO servicioTecnico, CurrentSession_DTO currentSession);

        void EstablecerComoNoFuncional(int dispenserId, CurrentSession_DTO currentSession);

        /// <summary>
        /// GenerarServiciosTecnicosParaSanitizaciones has two overloads. This one takes dispenser
        /// ids, an optional date and technician, and returns a list of dispensers. The other takes
        /// clients and a required date, and returns nothing.
        /// </summary>
        List<VIEW_Dispensers_DTO> GenerarServiciosTecnicosParaSanitizaciones(List<int> dispensersIds, DateTime? fecha, int? tecnicoId, CurrentSession_DTO currentSession);

        void GenerarServiciosTecnicosParaSanitizaciones(List<ClienteParaSanitizacion_DTO> clientes, DateTime fecha, CurrentSession_DTO currentSession);

        /// <summary>
        /// The cost-transfer members GetDataForTransferenciaDeCostos,
        /// ValidarMantenimientosParaTransferenciaDeCostos and ConfirmarTransferenciaDeCostos all
        /// take the same List&lt;long&gt; idsMantenimientos.
        /// </summary>
        DatosParaTransferenciaDeCostos GetDataForTransferenciaDeCostos(List<long> idsMantenimientos);

        ServicioTecnico_DTO GetServicioTecnicoById(int servicioTecnico_id);

        /// <summary>
        /// registrarMantenimiento is a bool flag passed with the measurements for one int
        /// dispenser.
        /// </summary>
        void GuardarMedicionesDeDispenser(List<MedicionesDeMantenimiento_DTO> mediciones, int dispenserId, bool registrarMantenimiento, CurrentSession_DTO currentSession);

        void IniciarReparacion(int dispenserId, CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes the same parameters as ObtenerDispenserParaSanitizacion but returns
        /// ClienteConDispensers items instead of dispensers.
        /// </summary>
        List<ClienteConDispensers> ObtenerClientesConDispensersParaSanitizacion(DateTime proximaSanitizacionPlanificadaDesde, DateTime proximaSanitizacionPlanificadaHasta, int? condicionDispenserActualIds, bool soloSinPlanificar, int? clienteId, CurrentSession_DTO currentSession);

        /// <summary>
        /// The only member here with no parameters.
        /// </summary>
        DashboardTallerDto ObtenerDatosDeTaller();

        MantenimientoDeDispensers_DTO ObtenerDetalleDeMantenimiento(long mantenimientoId);

        List<VIEW_Dispensers_DTO> ObtenerDispenserParaSanitizacion(DateTime proximaSanitizacionPlanificadaDesde, DateTime proximaSanitizacionPlanificadaHasta, int? condicionDispenserActualIds, bool soloSinPlanificar, int? clienteId, CurrentSession_DTO currentSession);

        List<VIEW_DispensersAsociadosAServiciosTecnicos_DTO> ObtenerDispensersAsociadosDeServicioTecnico(long servicioTecnicoId, CurrentSession_DTO currentSession);

        List<VIEW_Dispensers_DTO> ObtenerDispensersPrecargadosParaHojaDeRuta(long hojaDeRutaId, CurrentSession_DTO currentSession);

        /// <summary>
        /// The dispenser id is long here, unlike the int dispenser ids elsewhere, and a transaction
        /// is taken.
        /// </summary>
        List<VIEW_MantenimientosDispensers_DTO> ObtenerMantenimientosPorDispenser(long dispenserId, IDbTransaction transaction, CurrentSession_DTO currentSession);

        VIEW_ServiciosTecnicos_DTO ObtenerServicioTecnico(long servicioTecnico_id, CurrentSession_DTO currentSession);

        List<VIEW_ServiciosTecnicosClientes_DTO> ObtenerServiciosTecnicosParaOrdenar(int tecnicoId, DateTime fecha, CurrentSession_DTO currentSession);

        List<VIEW_ServiciosTecnicos_DTO> ObtenerServiciosTecnicosPorFecha(DateTime fecha);

        void OrdenarVisitasServiciosTecnicos(List<OrdenClienteServicioTecnico_DTO> clientes, CurrentSession_DTO currentSession);

        /// <summary>
        /// fecha and franjaHoraria_ids are nullable while repartoId is required.
        /// RePlanificarServiciosTecnico below requires both and makes usuarioTelefonistaId nullable
        /// instead.
        /// </summary>
        void PlanificarServiciosTecnicos(List<long> serviciosTecnicosIds, int repartoId, DateTime? fecha, int? franjaHoraria_ids, CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes only the list of service ids and the session.
        /// </summary>
        void QuitarPlanificacionServiciosTecnicos(List<long> serviciosTecnicosIds, CurrentSession_DTO currentSession);

        ServicioTecnico_DTO RePlanificarServiciosTecnico(long servicioTecnicoId, int repartoId, DateTime fecha, int franjaHoraria_ids, int? usuarioTelefonistaId, CurrentSession_DTO currentSession);

        void TransferirDispenser(int dispenserId, CurrentSession_DTO currentSession);

        void Update_ServicioTecnico(ServicioTecnico_DTO servicioTecnico);

        void ValidarMantenimientosParaTransferenciaDeCostos(List<long> idsMantenimientos);
    }
}
