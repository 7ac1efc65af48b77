/*
 * Carries a client id plus the ids of the dispensers picked for that client.
 */
using System.Collections.Generic;


namespace DalveDor.Common.Entities.DTOs
{
    public class ClienteParaSanitizacion_DTO
    {
        public int clienteId { get; set; }
        public List<int> idsDispensersSeleccionados { get; set; }
    }
}
