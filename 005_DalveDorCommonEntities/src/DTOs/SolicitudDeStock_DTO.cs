/*
 * Describes one stock request for a client: type, quantity, relevamiento flag, requesting user,
 * date, state and an optional hojaDeRuta.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
   public class SolicitudDeStock_DTO
    {
       public long id { get; set; }
       public int cliente_id { get; set; }
       public int tipoSolicitud_ids { get; set; }
       public int cantidad { get; set; }
       public bool esRelevamiento { get; set; }
       public int usuario_id { get; set; }
       public DateTime fecha { get; set; }
       public int estadoSolicitud_ids { get; set; }
       /// <summary>
       /// usuarioAprueba_id is nullable, and null means no approving user has been recorded.
       /// </summary>
       public int? usuarioAprueba_id { get; set; }
       public long? hojaDeRuta_id { get; set; }
    }
}
