/*
 * Holds two shapes of an article's stock movement: the plain DTO, and a VIEW_ variant that repeats
 * every field and adds display strings. cantidad and stockActual are independent stored Int32
 * values, and nothing here computes one from the other. The related record is a nullable kind plus
 * a nullable 64-bit id.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class MovimientosDeStockDeArticulo_DTO
    {
        public Int64 id { get; set; }
        public Int32 articulo_id { get; set; }
        public Int32 cantidad { get; set; }
        /// <summary>
        /// costo is nullable, so a movement may have no cost recorded.
        /// </summary>
        public Decimal? costo { get; set; }
        public DateTime fecha { get; set; }
        public Int32? usuario_id { get; set; }
        public String comentarios { get; set; }
        public Int32? proveedorId { get; set; }
        public Int32 stockActual { get; set; }
        public Int32 motivoMovimiento_ids { get; set; }
        public Int32? entidadRelacionada_ids { get; set; }
        public Int64? idEntidadRelacionada { get; set; }
    }

    public class VIEW_MovimientosDeStockDeArticulos_DTO
    {
        public Int64 id { get; set; }
        public Int32 articulo_id { get; set; }
        public Int32 cantidad { get; set; }
        public Decimal? costo { get; set; }
        public DateTime fecha { get; set; }
        public Int32? usuario_id { get; set; }
        public String comentarios { get; set; }
        public Int32? proveedorId { get; set; }
        public Int32 stockActual { get; set; }
        public Int32 motivoMovimiento_ids { get; set; }
        public Int32? entidadRelacionada_ids { get; set; }
        public Int64? idEntidadRelacionada { get; set; }
        /// <summary>
        /// The fields from here on exist only in the view shape, as display text beside the ids
        /// above.
        /// </summary>
        public String codigoInterno { get; set; }
        public String nombreArticulo { get; set; }
        public String usuario { get; set; }
        public String entidadRelacionada { get; set; }
        public String motivoMovimiento { get; set; }
    }
}
