/*
 * Stores publications addressed to clients, with their attached files, and reads them back with
 * the files attached. CrearPublicacion writes the publication row and one row per file in a single
 * transaction and fills in the DTO's user, date and new id. DeletePublicacion only flags the
 * publication as deleted, and ObtenerPublicaciones skips flagged ones. Each method opens its own
 * connection through BaseDeDatos.AbrirConexion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.DataRepository.Interfaces;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_Publicaciones : IRepository_Publicaciones
    {
        /// <summary>
        /// archivos: each file as (the name it was uploaded with, its name under ~/Archivos/Publicaciones).
        /// </summary>
        public void CrearPublicacion(PublicacionAClienteDto publicacion, List<Tuple<string, string>> archivos, CurrentSession_DTO currentSession)
        {
            // Both checks run before a connection is opened, so a missing title or a type id of 0
            // writes nothing.
            if (string.IsNullOrWhiteSpace(publicacion.titulo))
                throw new Exception("El título de la publicación es obligatorio");
            if (publicacion.tipoPublicacion_ids == 0)
                throw new Exception("Debe seleccionar el tipo de publicación");

            using (var conexion = BaseDeDatos.AbrirConexion())
            using (var transaccion = conexion.BeginTransaction())
            {
                // The user, the date and (below) the new id are set on the caller's DTO, so after
                // the call the same object carries them.
                publicacion.usuario_id = currentSession.User.usuario_id;
                publicacion.fechaAlta = Misc.DateNow();
                // last_insert_rowid() is read on the same connection right after the insert, which
                // gives the id of this row. A null cliente_id stores a publication that
                // ObtenerPublicaciones shows to every client.
                publicacion.id = conexion.ExecuteScalar<long>(
                    "INSERT INTO PublicacionesAClientes (cliente_id, titulo, descripcion, usuario_id, fechaAlta, eliminado, tipoPublicacion_ids) " +
                    "VALUES (@cliente_id, @titulo, @descripcion, @usuario_id, @fechaAlta, 0, @tipoPublicacion_ids); SELECT last_insert_rowid();", publicacion, transaccion);
                // An empty list gives a publication with no files. If any insert throws, Commit is
                // never reached and disposing the transaction rolls back the publication too.
                foreach (var archivo in archivos)
                {
                    conexion.Execute("INSERT INTO ArchivosXPublicacion (publicacion_id, nombreArchivo, tituloArchivo) VALUES (@publicacion_id, @nombreArchivo, @tituloArchivo)",
                        new { publicacion_id = publicacion.id, nombreArchivo = archivo.Item2, tituloArchivo = archivo.Item1 }, transaccion);
                }
                transaccion.Commit();
            }
        }

        public void DeletePublicacion(int publicacion_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The eliminado = 0 condition makes a second delete of the same id affect 0 rows,
                // so it throws just like an id that never existed.
                if (conexion.Execute("UPDATE PublicacionesAClientes SET eliminado = 1 WHERE id = @publicacion_id AND eliminado = 0", new { publicacion_id }) == 0)
                    throw new Exception("No existe la publicación " + publicacion_id);
            }
        }

        public void Delete_ArchivoDePublicacion(int archivo_id)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The row count is not checked, so an unknown id does nothing; only the row is
                // removed, not the stored file.
                conexion.Execute("DELETE FROM ArchivosXPublicacion WHERE id = @archivo_id", new { archivo_id });
            }
        }

        /// <summary>
        /// A client's (cliente_id) are those for him and those for every client; with no client, every publication.
        /// </summary>
        public List<ViewPublicacionAClienteDto> ObtenerPublicaciones(int? cliente_id, CurrentSession_DTO currentSession)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // A null @cliente_id turns the filter off and returns every live publication.
                // Newest first, with the higher id first when two share a fechaAlta.
                var publicaciones = conexion.Query<ViewPublicacionAClienteDto>("SELECT * FROM VIEW_PublicacionesAClientes WHERE eliminado = 0 " +
                    "AND (@cliente_id IS NULL OR cliente_id IS NULL OR cliente_id = @cliente_id) ORDER BY fechaAlta DESC, id DESC", new { cliente_id }).ToList();
                // Files of every live publication are read in one query instead of one query per
                // publication, then matched by publication_id in memory. For example, publications
                // 7 and 9 with files 1 and 3 on 7 and file 2 on 9 get [1, 3] and [2], kept in id
                // order.
                var archivos = conexion.Query<ArchivoXpublicacionDto>("SELECT x.* FROM ArchivosXPublicacion x JOIN PublicacionesAClientes p ON p.id = x.publicacion_id " +
                    "WHERE p.eliminado = 0 ORDER BY x.id").ToList();
                foreach (var publicacion in publicaciones)
                    publicacion.archivos = archivos.Where(a => a.publicacion_id == publicacion.id).ToList();
                return publicaciones;
            }
        }
    }
}
