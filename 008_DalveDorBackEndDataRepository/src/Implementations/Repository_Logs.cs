/*
 * Writes and reads log entries with Dapper, using one connection per call. AddLog stamps the
 * server time from Misc.DateNow and stores the log type as its integer value. The two ObtenerLogs
 * overloads read VIEW_Logs filtered by that same integer and a day range, or by entity. Both
 * return the newest entries first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Logs : IRepository_Logs
    {
        /// <summary>
        /// entidad and entidadId let an entry point at one record. entidadId may be null when there
        /// is none.
        /// </summary>
        public void AddLog(string mensaje, string userName, TiposDeLogs tipoDeLog, string funcionalidad, string entidad, long? entidadId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                conexion.Execute(
                    "INSERT INTO Logs (fechaHora, username, mensaje, tipoLog_ids, funcionalidad, entidad, entidadId) " +
                    "VALUES (@fechaHora, @userName, @mensaje, @tipoLog_ids, @funcionalidad, @entidad, @entidadId)",
                    new { fechaHora = Misc.DateNow(), userName, mensaje, tipoLog_ids = (int)tipoDeLog, funcionalidad, entidad, entidadId });
            }
        }

        public List<VIEW_Logs_DTO> ObtenerLogs(DateTime fechaDesde, DateTime fechaHasta, TiposDeLogs tipo)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // date() compares calendar days only, so a range from one day to that same day
                // returns all of that day's entries whatever their time. Ties on fechaHora fall
                // back to id, newest first.
                return conexion.Query<VIEW_Logs_DTO>(
                    "SELECT * FROM VIEW_Logs WHERE tipoLog_ids = @tipo AND date(fechaHora) BETWEEN date(@fechaDesde) AND date(@fechaHasta) ORDER BY fechaHora DESC, id DESC",
                    new { tipo = (int)tipo, fechaDesde, fechaHasta }).ToList();
            }
        }

        public List<VIEW_Logs_DTO> ObtenerLogs(string entidad, long entidadId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Returns the history of one record, using the same entidad and entidadId pair
                // that AddLog stored.
                return conexion.Query<VIEW_Logs_DTO>(
                    "SELECT * FROM VIEW_Logs WHERE entidad = @entidad AND entidadId = @entidadId ORDER BY fechaHora DESC, id DESC",
                    new { entidad, entidadId }).ToList();
            }
        }
    }
}
