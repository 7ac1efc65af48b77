/*
 * Request to capture coordinates, with an optional client id and latitude and longitude kept as
 * strings.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class SolicitudesDeTomaDeCoordenada_DTO
    {
        public long id { get; set; }
        public Nullable<int> cliente_id { get; set; }
        public string latitud { get; set; }
        public string longitud { get; set; }
    }
}
