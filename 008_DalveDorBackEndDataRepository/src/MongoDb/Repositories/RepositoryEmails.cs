/*
 * Stores EmailEnCola objects in a relational table through Dapper, and each public method opens
 * and closes its own connection. Writes pass through AFila, which turns the list members into JSON
 * text and a default FechaEnviado into NULL. Reads pass through Consultar and DeFila, which turn
 * JSON back into lists and map Estado_id to one of the EstadoDeEmail instances in estados.
 * Insertar fills in a GUID id when none is set, and Actualizar rewrites every column of the row
 * with the same _id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Newtonsoft.Json;
using DalveDor.Common.Entities.MongoEntities;

namespace DalveDor.BackEnd.DataRepository.MongoDb.Repositories
{
    /// <summary>
    /// The e-mail queue and log (the collection EmailEnCola), kept in the table of the same name.
    /// </summary>
    public class RepositoryEmails : IRepositoryEmails
    {
        /// <summary>
        /// Shared by the INSERT and the SELECT. Its order must match the VALUES list in Insertar,
        /// and each name here must match a Fila property for Dapper to map it.
        /// </summary>
        private const string COLUMNAS = "_id, Origen, Destinatarios, Copias, ContenidoHTML, PathsAdjuntos, Asunto, ImagenesIncluidas, " +
                                        "MensajeError, Entidades, FechaCreado, FechaEnviado, Tags, Estado_id, ClienteId";

        /// <summary>
        /// The lookup list for DeFila. A stored Estado_id that matches no id here makes First
        /// throw, so any new state has to be added to this array.
        /// </summary>
        private static readonly EstadoDeEmail[] estados =
        {
            EstadoDeEmail.EstadoPendiente, EstadoDeEmail.EstadoEnProcesoDeEnvio, EstadoDeEmail.EnviadoExitoso, EstadoDeEmail.EnviadoConError,
            EstadoDeEmail.EstadoEntregado, EstadoDeEmail.EstadoRechazado, EstadoDeEmail.EstadoLeido
        };

        public EmailEnCola Insertar(EmailEnCola email)
        {
            // An id the caller set is kept; only a null or empty id gets a new 32-hex-digit GUID.
            // The same object is returned with that id filled in.
            if (string.IsNullOrEmpty(email._id))
                email._id = Guid.NewGuid().ToString("N");
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                conexion.Execute("INSERT INTO EmailEnCola (" + COLUMNAS + ") VALUES (" +
                                 "@_id, @Origen, @Destinatarios, @Copias, @ContenidoHTML, @PathsAdjuntos, @Asunto, @ImagenesIncluidas, " +
                                 "@MensajeError, @Entidades, @FechaCreado, @FechaEnviado, @Tags, @Estado_id, @ClienteId)", AFila(email));
            }
            return email;
        }

        public void Actualizar(EmailEnCola email)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The affected row count is discarded, so an _id with no row updates nothing and
                // raises no error.
                conexion.Execute("UPDATE EmailEnCola SET Origen = @Origen, Destinatarios = @Destinatarios, Copias = @Copias, " +
                                 "ContenidoHTML = @ContenidoHTML, PathsAdjuntos = @PathsAdjuntos, Asunto = @Asunto, " +
                                 "ImagenesIncluidas = @ImagenesIncluidas, MensajeError = @MensajeError, Entidades = @Entidades, " +
                                 "FechaCreado = @FechaCreado, FechaEnviado = @FechaEnviado, Tags = @Tags, Estado_id = @Estado_id, " +
                                 "ClienteId = @ClienteId WHERE _id = @_id", AFila(email));
            }
        }

        public EmailEnCola ObtenerPorId(string id)
        {
            // Returns null when no row has that id.
            return Consultar("WHERE _id = @id", new { id }).FirstOrDefault();
        }

        public List<EmailEnCola> ObtenerPorEstado(EstadoDeEmail estado)
        {
            // The anonymous member takes the name id from estado.id, which matches @id in the
            // condition. Rows come oldest first by FechaCreado.
            return Consultar("WHERE Estado_id = @id ORDER BY FechaCreado", new { estado.id });
        }

        public List<EmailEnCola> ObtenerCreados(DateTime desde, DateTime hasta)
        {
            // Both bounds are inclusive. If hasta is a date at midnight, rows created later on
            // that day fall outside the range.
            return Consultar("WHERE FechaCreado >= @desde AND FechaCreado <= @hasta ORDER BY FechaCreado", new { desde, hasta });
        }

        /// <summary>
        /// The condicion text is appended raw after FROM, so it must start with WHERE and may carry
        /// an ORDER BY. Values must go only through parametros.
        /// </summary>
        private List<EmailEnCola> Consultar(string condicion, object parametros)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                return conexion.Query<Fila>("SELECT " + COLUMNAS + " FROM EmailEnCola " + condicion, parametros)
                               .Select(DeFila).ToList();
            }
        }

        /// <summary>
        /// A row of the table: the lists as JSON text.
        /// </summary>
        private class Fila
        {
            /// <summary>
            /// Property names and types must match the table columns for Dapper to fill them.
            /// FechaEnviado and ClienteId are nullable so NULL columns can map.
            /// </summary>
            public string _id { get; set; }
            public string Origen { get; set; }
            public string Destinatarios { get; set; }
            public string Copias { get; set; }
            public string ContenidoHTML { get; set; }
            public string PathsAdjuntos { get; set; }
            public string Asunto { get; set; }
            public string ImagenesIncluidas { get; set; }
            public string MensajeError { get; set; }
            public string Entidades { get; set; }
            public DateTime FechaCreado { get; set; }
            public DateTime? FechaEnviado { get; set; }
            public string Tags { get; set; }
            public int Estado_id { get; set; }
            public int? ClienteId { get; set; }
        }

        private static Fila AFila(EmailEnCola e)
        {
            // A null list is written as the JSON text null rather than SQL NULL; only Tags is kept
            // as SQL NULL when null. Estado must not be null, because its id is read here. A
            // FechaEnviado equal to default(DateTime) is stored as NULL.
            return new Fila
            {
                _id = e._id, Origen = e.Origen, Destinatarios = JsonConvert.SerializeObject(e.Destinatarios),
                Copias = JsonConvert.SerializeObject(e.Copias), ContenidoHTML = e.ContenidoHTML,
                PathsAdjuntos = JsonConvert.SerializeObject(e.PathsAdjuntos), Asunto = e.Asunto,
                ImagenesIncluidas = JsonConvert.SerializeObject(e.ImagenesIncluidas), MensajeError = e.MensajeError,
                Entidades = JsonConvert.SerializeObject(e.Entidades), FechaCreado = e.FechaCreado,
                FechaEnviado = e.FechaEnviado == default(DateTime) ? (DateTime?)null : e.FechaEnviado,
                Tags = e.Tags == null ? null : JsonConvert.SerializeObject(e.Tags), Estado_id = e.Estado.id, ClienteId = e.ClienteId
            };
        }

        private static EmailEnCola DeFila(Fila f)
        {
            // Reverses AFila, and a NULL FechaEnviado comes back as default(DateTime). A list
            // saved as null was stored as the text null, so it reads back as null, not as an empty
            // list. Leer gives an empty list only for a column that is SQL NULL.
            return new EmailEnCola
            {
                _id = f._id, Origen = f.Origen, Destinatarios = Leer<List<string>>(f.Destinatarios), Copias = Leer<List<string>>(f.Copias),
                ContenidoHTML = f.ContenidoHTML, PathsAdjuntos = Leer<List<string>>(f.PathsAdjuntos), Asunto = f.Asunto,
                ImagenesIncluidas = Leer<List<Tuple<string, string>>>(f.ImagenesIncluidas), MensajeError = f.MensajeError,
                Entidades = Leer<List<EntidadDeEmail>>(f.Entidades), FechaCreado = f.FechaCreado,
                FechaEnviado = f.FechaEnviado ?? default(DateTime),
                Tags = f.Tags == null ? null : Leer<List<string>>(f.Tags),
                Estado = estados.First(x => x.id == f.Estado_id), ClienteId = f.ClienteId
            };
        }

        private static T Leer<T>(string json) where T : new()
        {
            // A SQL NULL column gives a new empty T. Any text, including null, goes to
            // DeserializeObject.
            return json == null ? new T() : JsonConvert.DeserializeObject<T>(json);
        }
    }
}
