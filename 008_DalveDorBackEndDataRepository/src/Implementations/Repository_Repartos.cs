using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Repartos : IRepository_Repartos
    {
        public RepartoDTO Create_Reparto(RepartoDTO reparto)
        {
            throw new NotImplementedException();
        }

        public void Delete_Reparto(int reparto_id)
        {
            throw new NotImplementedException();
        }

        public void GuardarCambiosHojaDeRuta(List<VIEW_ClientesXRepartos_DTO> clientes)
        {
            throw new NotImplementedException();
        }

        public void ModificacionMasivaRepartoDias(List<int> clientes, int reparto_id, List<int> dias_reparto, bool mantenerOrden)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ClientesXRepartos_DTO> ObtenerClientesDeReparto(int reparto_id, int dia_id)
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ClientesPlanificados_DTO> ObtenerClientesPlanificadosPorFechaReparto(int? repartoId, DateTime fecha, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public RepartoDTO ObtenerReparto(string codigoDeReparto)
        {
            throw new NotImplementedException();
        }

        public RepartoDTO ObtenerReparto(int reparto_id)
        {
            throw new NotImplementedException();
        }

        public List<RepartoDTO> ObtenerRepartos()
        {
            throw new NotImplementedException();
        }

        public List<VIEW_Repartos_DTO> ObtenerRepartosDetalles()
        {
            throw new NotImplementedException();
        }

        public List<VIEW_ClientesXRepartos_DTO> ObtenerVisitasDeClientes(int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_ClientesXRepartos_DTO>(
                    "SELECT * FROM VIEW_ClientesXRepartos WHERE cliente_id = @cliente_id ORDER BY dia_ids", new { cliente_id }).ToList();
            }
        }

        public void PlanificarClientes(List<int> idsClientes, DateTime fecha, int repartoId, int motivoId, string comentarios, CurrentSession_DTO currentSession)
        {
            throw new NotImplementedException();
        }

        public void Update_Reparto(RepartoDTO reparto)
        {
            throw new NotImplementedException();
        }
    }
}
