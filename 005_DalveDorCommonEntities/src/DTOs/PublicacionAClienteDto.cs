/*
 * Holds three shapes of a client publication. The first is the stored record. The second is a file
 * row linked back by publicacion_id. The third is a view that repeats the record, adds type and
 * user display names, and carries the files. A null cliente_id lets a publication have no client,
 * and eliminado is a stored flag.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class PublicacionAClienteDto
    {
        public Int64 id { get; set; }
        public Nullable<Int32> cliente_id { get; set; }
        public String titulo { get; set; }
        public String descripcion { get; set; }
        public Int32 usuario_id { get; set; }
        public DateTime fechaAlta { get; set; }
        public Boolean eliminado { get; set; }
        public Int32 tipoPublicacion_ids { get; set; }
    }

    public class ArchivoXpublicacionDto
    {
        public Int64 id { get; set; }
        public Int64 publicacion_id { get; set; }
        public String nombreArchivo { get; set; }
        public String tituloArchivo { get; set; }
    }


    public class ViewPublicacionAClienteDto
    {
        public Int64 id { get; set; }
        public Nullable<Int32> cliente_id { get; set; }
        public String titulo { get; set; }
        public String descripcion { get; set; }
        public Int32 usuario_id { get; set; }
        public DateTime fechaAlta { get; set; }
        public Boolean eliminado { get; set; }
        public Int32 tipoPublicacion_ids { get; set; }
        public String tipoPublicacion { get; set; }
        public String usuario { get; set; }
        /// <summary>
        /// It starts null. Each entry's publicacion_id points to a publication, and nothing here
        /// checks that it matches this view's id.
        /// </summary>
        public List<ArchivoXpublicacionDto> archivos { get; set; }
    }
}
