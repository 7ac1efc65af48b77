/*
 * Barrio row with one combined barrio-city-province string plus ids; the external code and
 * province reference are nullable.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_BarriosDTO
    {
        public string barrioCiudadProvincia { get; set; }
        public int id { get; set; }
        public Nullable<int> codigoExterno { get; set; }
        public int ciudad_id { get; set; }
        public Nullable<int> provincia_ids { get; set; }
    }
}
