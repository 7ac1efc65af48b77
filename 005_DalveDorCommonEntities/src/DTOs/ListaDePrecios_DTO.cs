/*
 * Carries a price list and its item rows. ListaDePrecios_DTO holds the header with creation and
 * deactivation data. ArticulosDeListaDePrecio_DTO links an article id to a list id with a Decimal
 * price.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class ListaDePrecios_DTO
    {
        public Int32 id { get; set; }
        public String nombre { get; set; }
        public DateTime fechaAlta { get; set; }
        public Int32 usuarioAlta_id { get; set; }
        public Boolean activo { get; set; }
        public Boolean predeterminada { get; set; }
        public String descripcion { get; set; }
        public Int32 tipoDeLista_ids { get; set; }

        /// <summary>
        /// These are nullable, so a record can have no deactivation date or user. activo is a
        /// separate flag, and nothing here keeps the two in step.
        /// </summary>
        public Nullable<DateTime> fechaBaja { get; set; }
        public Nullable<Int32> usuarioBaja_id { get; set; }

        /// <summary>
        /// It starts null until assigned.
        /// </summary>
        public List<ArticulosDeListaDePrecio_DTO> ArticulosDeListaDePrecios { get; set; }
    }

    public class ArticulosDeListaDePrecio_DTO
    {
        public Int32 id { get; set; }
        public Int32 articulo_id { get; set; }
        public Int32 listaDePrecio_id { get; set; }
        public Decimal precio { get; set; }
        public Boolean activo { get; set; }
        /// <summary>
        /// Unlike the header's, the item's creation date and user are nullable.
        /// </summary>
        public Nullable<DateTime> fechaAlta { get; set; }
        public Nullable<Int32> usuarioAlta_id { get; set; }
        public Nullable<DateTime> fechaBaja { get; set; }
        public Nullable<Int32> usuarioBaja_id { get; set; }
    }
}
