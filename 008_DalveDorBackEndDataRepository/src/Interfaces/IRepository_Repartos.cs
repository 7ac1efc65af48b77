/*
 * Declares maintenance of RepartoDTO records and of the clients assigned to them by day. It covers
 * bulk reassignment, planning clients for a date, and lookups.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_Repartos
    {
        RepartoDTO Create_Reparto(RepartoDTO reparto);

        void Delete_Reparto(int reparto_id);

        /// <summary>
        /// Takes a list of view DTOs and returns nothing.
        /// </summary>
        void GuardarCambiosHojaDeRuta(List<VIEW_ClientesXRepartos_DTO> clientes);

        /// <summary>
        /// Takes client ids, a target reparto, a list of day ids and a mantenerOrden flag.
        /// </summary>
        void ModificacionMasivaRepartoDias(List<int> clientes, int reparto_id, List<int> dias_reparto, bool mantenerOrden);

        List<VIEW_ClientesXRepartos_DTO> ObtenerClientesDeReparto(int reparto_id, int dia_id);

        /// <summary>
        /// repartoId is int? here, and the session is required.
        /// </summary>
        List<VIEW_ClientesPlanificados_DTO> ObtenerClientesPlanificadosPorFechaReparto(int? repartoId, DateTime fecha, CurrentSession_DTO currentSession);

        /// <summary>
        /// ObtenerReparto has two overloads: by string code or by int id.
        /// </summary>
        RepartoDTO ObtenerReparto(string codigoDeReparto);

        RepartoDTO ObtenerReparto(int reparto_id);

        List<RepartoDTO> ObtenerRepartos();

        List<VIEW_Repartos_DTO> ObtenerRepartosDetalles();

        List<VIEW_ClientesXRepartos_DTO> ObtenerVisitasDeClientes(int cliente_id);

        void PlanificarClientes(List<int> idsClientes, DateTime fecha, int repartoId, int motivoId, string comentarios, CurrentSession_DTO currentSession);

        void Update_Reparto(RepartoDTO reparto);
    }
}
