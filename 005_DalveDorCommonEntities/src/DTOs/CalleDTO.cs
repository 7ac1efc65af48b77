/*
 * A street: id, optional external code, name and optional city id.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class CalleDTO
    {
        public int id { get; set; }

        public Nullable<int> codigoExterno { get; set; }

        public string nombreCalle { get; set; }

        public Nullable<int> ciudad_id { get; set; }
    }
}
