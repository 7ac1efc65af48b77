/*
 * View shape of a price-list item. It has ArticulosDeListaDePrecio_DTO's fields plus the article
 * name, list name, and the creating and deactivating users' names. Those names are plain strings
 * beside the nullable user ids.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ArticulosDeListaDePrecio_DTO
    {
        public Int32 id { get; set; }
        public Int32 articulo_id { get; set; }
        public String nombreDeArticulo { get; set; }
        public Int32 listaDePrecio_id { get; set; }
        public String nombreDeListaDePrecio { get; set; }
        public Decimal precio { get; set; }
        public Boolean activo { get; set; }
        public Nullable<DateTime> fechaAlta { get; set; }
        public Nullable<Int32> usuarioAlta_id { get; set; }
        public String nombreApellidoAlta { get; set; }
        public Nullable<DateTime> fechaBaja { get; set; }
        public Nullable<Int32> usuarioBaja_id { get; set; }
        public String nombreApellidoBaja { get; set; }
    }
}
