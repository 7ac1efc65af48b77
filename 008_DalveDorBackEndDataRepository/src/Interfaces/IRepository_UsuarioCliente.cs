/*
 * A contract for a password change and four dashboard reads whose types come from the
 * AccesoWebCliente namespace. Each is keyed by clienteId and a CurrentSession_DTO, and every read
 * except ObtenerDashboarDeCliente also takes a desde and hasta range.
 */
using System;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.DTOs.AccesoWebCliente;

namespace DalveDor.BackEnd.DataRepository.Interfaces
{
    public interface IRepository_UsuarioCliente
    {
        /// <summary>
        /// Takes the current password, the new one and its repetition as separate strings.
        /// </summary>
        void CambiarPassword(string currentPassword, string newPassword, string newPasswordRep, int clienteId, CurrentSession_DTO currentSession);

        Dashboard ObtenerDashboarDeCliente(int clienteId, CurrentSession_DTO currentSession);

        DashboardCobros ObtenerDashboardCobros(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);

        DashboardServicioTecnicoCliente ObtenerDashboardServicioTecnicoCliente(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);

        DashboardComprobante ObtenerDatosDeComprobantes(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession);
    }
}
