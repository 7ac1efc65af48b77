/*
 * City view row with its province id and name and an optional external code.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_CiudadesDTO
    {
        public int id { get; set; }
        public int provincia_ids { get; set; }
        public string nombreCiudad { get; set; }
        public Nullable<int> codigoExterno { get; set; }
        public string provincia { get; set; }
    }
}
