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
        // A route without device or vehicle reads 0, as the DTO's ints hold them.
        private const string SELECT_REPARTO = "SELECT id, repartidor_id, nombreReparto, codigoReparto, IFNULL(movil_id, 0) AS movil_id, " +
            "IFNULL(vehiculoPredeterminado_id, 0) AS vehiculoPredeterminado_id, factorVentas FROM Repartos";

        public RepartoDTO Create_Reparto(RepartoDTO reparto)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                ValidarReparto(conexion, reparto);
                reparto.id = (int)conexion.ExecuteScalar<long>(
                    "INSERT INTO Repartos (nombreReparto, codigoReparto, repartidor_id, movil_id, vehiculoPredeterminado_id, factorVentas, activo) " +
                    "VALUES (@nombreReparto, @codigoReparto, @repartidor_id, NULLIF(@movil_id, 0), NULLIF(@vehiculoPredeterminado_id, 0), @factorVentas, 1); SELECT last_insert_rowid();",
                    reparto);
            }
            return reparto;
        }

        public void Delete_Reparto(int reparto_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Clients, route sheets and voucher ranges keep the route's id, so it is deactivated rather than deleted.
                if (conexion.Execute("UPDATE Repartos SET activo = 0 WHERE id = @reparto_id AND activo = 1", new { reparto_id }) == 0)
                    throw new Exception("No existe el reparto " + reparto_id);
            }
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
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.QueryFirstOrDefault<RepartoDTO>(SELECT_REPARTO + " WHERE codigoReparto = @codigoDeReparto AND activo = 1", new { codigoDeReparto });
            }
        }

        public RepartoDTO ObtenerReparto(int reparto_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.QueryFirstOrDefault<RepartoDTO>(SELECT_REPARTO + " WHERE id = @reparto_id", new { reparto_id });
            }
        }

        public List<RepartoDTO> ObtenerRepartos()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<RepartoDTO>(SELECT_REPARTO + " WHERE activo = 1 ORDER BY nombreReparto").ToList();
            }
        }

        public List<VIEW_Repartos_DTO> ObtenerRepartosDetalles()
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_Repartos_DTO>("SELECT * FROM VIEW_Repartos ORDER BY nombreReparto").ToList();
            }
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
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                ValidarReparto(conexion, reparto);
                if (conexion.Execute(
                    "UPDATE Repartos SET nombreReparto = @nombreReparto, codigoReparto = @codigoReparto, repartidor_id = @repartidor_id, movil_id = NULLIF(@movil_id, 0), " +
                    "vehiculoPredeterminado_id = NULLIF(@vehiculoPredeterminado_id, 0), factorVentas = @factorVentas WHERE id = @id AND activo = 1",
                    reparto) == 0)
                    throw new Exception("No existe el reparto " + reparto.id);
            }
        }

        /// <summary>
        /// The device downloads its route's data by the route's code, so the code is unique among active routes.
        /// </summary>
        private static void ValidarReparto(System.Data.IDbConnection conexion, RepartoDTO reparto)
        {
            if (reparto == null || string.IsNullOrWhiteSpace(reparto.nombreReparto) || string.IsNullOrWhiteSpace(reparto.codigoReparto))
                throw new Exception("El nombre y el código del reparto son obligatorios");
            if (reparto.repartidor_id == 0)
                throw new Exception("El repartidor es obligatorio");
            reparto.nombreReparto = reparto.nombreReparto.Trim();
            reparto.codigoReparto = reparto.codigoReparto.Trim();
            if (conexion.ExecuteScalar<long>("SELECT COUNT(*) FROM Repartos WHERE codigoReparto = @codigoReparto AND id <> @id AND activo = 1", reparto) > 0)
                throw new Exception("Ya existe un reparto con el código " + reparto.codigoReparto);
        }
    }
}
