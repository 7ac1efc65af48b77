/*
 * Describes one stock request for a client and an article: its type, reason, quantity and state,
 * who registered it and who approved it, and optional route links.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_SolicitudDeStock_DTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public int tipoSolicitud_ids { get; set; }
        /// <summary>
        /// The quantity is an int, so only whole units can be recorded.
        /// </summary>
        public int cantidad { get; set; }
        public bool esRelevamiento { get; set; }
        public int usuario_id { get; set; }
        public System.DateTime fecha { get; set; }
        public int estadoSolicitud_ids { get; set; }
        /// <summary>
        /// The approver id is nullable, so a request with no approver holds null here, and the
        /// usuarioAprueba name also defaults to null.
        /// </summary>
        public int? usuarioAprueba_id { get; set; }
        public long? hojaDeRuta_id { get; set; }
        public string nombreCliente { get; set; }
        public string tipoSolicitud { get; set; }
        public string estadoSolicitud { get; set; }
        public string usuarioRegistra { get; set; }
        public string usuarioAprueba { get; set; }
        public int articulo_id { get; set; }
        public string codigoInterno { get; set; }
        public string nombreArticulo { get; set; }
        public int motivoDeSolicitud_ids { get; set; }
        public string motivoDeSolicitud { get; set; }
        public int? reparto_id { get; set; }
        public string nombreReparto { get; set; }
    }
}
