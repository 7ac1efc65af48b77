using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_VistasAClientes : IRepository_VisitasAClientes
    {
        public List<VIEW_VisitasAClientes_DTO> ObtenerVisitas(DateTime fechaDesde, DateTime fechaHasta, int cliente_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<VIEW_VisitasAClientes_DTO>(
                    "SELECT * FROM VIEW_VisitasAClientes WHERE cliente_id = @cliente_id AND date(fechaHora) BETWEEN date(@fechaDesde) AND date(@fechaHasta) ORDER BY fechaHora DESC, id DESC",
                    new { cliente_id, fechaDesde, fechaHasta }).ToList();
            }
        }
    }
}
