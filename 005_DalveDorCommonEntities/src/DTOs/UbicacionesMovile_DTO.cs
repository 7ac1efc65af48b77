/*
 * Position sample holding longitude and latitude as strings, a timestamp, movilId and
 * repartidor_id, optional reparto and hojaDeRuta ids, and a state code. Nullable<long> is the same
 * type as long?.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class UbicacionesMovile_DTO

    {
        public long id { get; set; }
        public string longitud { get; set; }
        public string latitud { get; set; }
        public DateTime fechaHora { get; set; }
        public int movilId { get; set; }
        public int repartidor_id { get; set; }
        public int? reparto_id { get; set; }
        public Nullable<long> hojaDeRuta_id { get; set; }
        public int estadoMovil_ids { get; set; }
    }
}
