/*
 * Declares the billing-process workflow: generating processes, listing pending ones, billing a
 * process, reading its items, starting a run and reading its progress. It also declares
 * FacturarArticulosVendidos for billing sold articles directly. GenerarProcesosDeFacturacion_HOY
 * takes no parameters at all.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_ProcesoDeFacturacion
    {
        void GenerarProcesosDeFacturacion_HOY();

        /// <summary>
        /// pendientes, repartoId and diaId are nullable filters, while tipoClienteId is required.
        /// </summary>
        List<VIEW_ProcesosFacturacion_DTO> ObtenerProcesosDeFacturacionPendientes(DateTime fechaProcesoFacturacion, bool? pendientes, int? repartoId, int? diaId, int tipoClienteId);

        /// <summary>
        /// The signature allows a null fechaDeFacturacion. The result is a Factura_DTO.
        /// </summary>
        Factura_DTO FacturarProceso(long procesoFacturacion_id, DateTime? fechaDeFacturacion, CurrentSession_DTO currentSession);

        List<VIEW_ArticulosXVentasEntregas_DTO> ObtenerItemsAFacturar(long proceso_id);

        /// <summary>
        /// Takes two separate dates, fecha and fechaFacturacion.
        /// </summary>
        void IniciarProcesoDeFacturacion(DateTime fecha, DateTime fechaFacturacion, CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes only the session, with no process id.
        /// </summary>
        AvanceDeProcesoDeFacturacion ObtenerAvanceDeProcesoDeFacturacion(CurrentSession_DTO currentSession);

        /// <summary>
        /// Takes a list of long article ids, one int client id and a nullable date.
        /// </summary>
        void FacturarArticulosVendidos(List<long> articulosVendidosIds, int clienteId, DateTime? fecha, CurrentSession_DTO currentSession);
    }
}
