/*
 * Carries a client id, an Orden number, a planned date and a technician id together.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class OrdenClienteServicioTecnico_DTO
    {
        public int ClienteId { get; set; }
        public int Orden { get; set; }
        public DateTime FechaPlanificada { get; set; }
        public int TecnicoId { get; set; }
    }
}
