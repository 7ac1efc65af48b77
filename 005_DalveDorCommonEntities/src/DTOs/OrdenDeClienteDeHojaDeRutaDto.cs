/*
 * Pairs a client id with its orden within one hoja de ruta, which has a 64-bit id.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class OrdenDeClienteDeHojaDeRutaDto
    {
        public Int32 cliente_id { get; set; }
        public Int32 orden { get; set; }
        public Int64 hojaDeRutaId { get; set; }
    }
}
