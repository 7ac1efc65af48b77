/*
 * Search row for a barrio with its city and province names; the System import supplies Nullable
 * for the optional external code and province reference.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_BarriosBuscar_DTO
    {
        public int id { get; set; }
        public Nullable<int> codigoExternoBarrio { get; set; }
        public string nombreBarrio { get; set; }
        public string nombreCiudad { get; set; }
        public string nombreProvincia { get; set; }
        public int ciudad_id { get; set; }
        public Nullable<int> provincia_ids { get; set; }
    }
}
