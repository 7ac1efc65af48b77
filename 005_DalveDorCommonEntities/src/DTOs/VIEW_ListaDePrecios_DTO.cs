/*
 * View shape of a price list. It has ListaDePrecios_DTO's fields plus display names for the
 * creator, the deactivating user and the list type. Its items are
 * VIEW_ArticulosDeListaDePrecio_DTO rows, and that list starts null until assigned.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ListaDePrecios_DTO
    {
        public Int32 id { get; set; }
        public String nombre { get; set; }
        public DateTime fechaAlta { get; set; }
        public Int32 usuarioAlta_id { get; set; }
        public String nombreApellidoAlta { get; set; }
        public Boolean activo { get; set; }
        public Boolean predeterminada { get; set; }
        public String descripcion { get; set; }
        public Int32 tipoDeLista_ids { get; set; }
        public String tipoDeListaDePrecios { get; set; }

        public Nullable<DateTime> fechaBaja { get; set; }
        public Nullable<Int32> usuarioBaja_id { get; set; }
        public String nombreApellidoBaja { get; set; }

        public List<VIEW_ArticulosDeListaDePrecio_DTO> ArticulosDeListaDePrecios { get; set; }
    }
}
