/*
 * Stores attachment records in ArchivosAdjuntos, keyed by an entity name and an entity id, and on
 * delete also removes the attached file from the server's disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_ArchivosAdjuntos : IRepository_ArchivosAdjuntos
    {
        public List<ArchivosAdjunto_DTO> GetArchivosAdjuntos(string entityName, long idEntity)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Both the name and the id must match; results come in fecha order, with id
                // breaking ties on equal fecha.
                return conexion.Query<ArchivosAdjunto_DTO>("SELECT * FROM ArchivosAdjuntos WHERE entidad = @entityName AND idEntidad = @idEntity ORDER BY fecha, id",
                    new { entityName, idEntity }).ToList();
            }
        }

        public ArchivosAdjunto_DTO CreateArchivoAdjunto(ArchivosAdjunto_DTO adjunto)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The same object is returned with id set from SQLite's last_insert_rowid(); only
                // the row is written here, not the file.
                adjunto.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO ArchivosAdjuntos (nombreArchivo, pathArchivo, idEntidad, entidad, tags, usuarioSubio, fecha, pathArchivoServer) " +
                    "VALUES (@nombreArchivo, @pathArchivo, @idEntidad, @entidad, @tags, @usuarioSubio, @fecha, @pathArchivoServer); SELECT last_insert_rowid();", adjunto);
                return adjunto;
            }
        }

        /// <summary>
        /// The attachment's row and its file on the server.
        /// </summary>
        public void DeleteArchivoAdjunto(long id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // Reading the row first is what yields pathArchivoServer, which is no longer
                // available once the row is deleted.
                var adjunto = conexion.QueryFirstOrDefault<ArchivosAdjunto_DTO>("SELECT * FROM ArchivosAdjuntos WHERE id = @id", new { id });
                if (adjunto == null)
                    throw new Exception("No existe el archivo adjunto " + id);
                conexion.Execute("DELETE FROM ArchivosAdjuntos WHERE id = @id", new { id });
                // The row goes before the file; an empty path or a file no longer on disk is
                // skipped without error.
                if (!string.IsNullOrEmpty(adjunto.pathArchivoServer) && File.Exists(adjunto.pathArchivoServer))
                    File.Delete(adjunto.pathArchivoServer);
            }
        }
    }
}
