using System;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.DTOs.AccesoWebCliente;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_UsuarioCliente : IRepository_UsuarioCliente
    {
        public void CambiarPassword(string currentPassword, string newPassword, string newPasswordRep, int clienteId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public Dashboard ObtenerDashboarDeCliente(int clienteId, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public DashboardCobros ObtenerDashboardCobros(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public DashboardServicioTecnicoCliente ObtenerDashboardServicioTecnicoCliente(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public DashboardComprobante ObtenerDatosDeComprobantes(int clienteId, DateTime desde, DateTime hasta, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }
    }
}
