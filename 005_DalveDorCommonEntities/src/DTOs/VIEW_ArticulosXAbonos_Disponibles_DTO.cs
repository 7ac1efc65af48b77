/*
 * One article available under an abono. It holds validity dates, quantity and consumed quantity,
 * an optional excess price, and optional client, abono, article and list-article references.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public  class VIEW_ArticulosXAbonos_Disponibles_DTO
    {
        public long id { get; set; }
        public long? articuloAbono_id { get; set; }
        public string nombreArticulo { get; set; }
        public DateTime vigenciaDesde { get; set; }
        public DateTime vigenciaHasta { get; set; }
        public int cantidad { get; set; }
        public int cantidadConsumida { get; set; }
        public decimal? precioExcendente { get; set; }
        public long? abono_id { get; set; }
        public int? cliente_id { get; set; }
        public int? cantidadAbonos { get; set; }
        public int? articulo_id { get; set; }
        /// <summary>
        /// disponibles is stored as its own nullable field, and this class does not compute it from
        /// cantidad and cantidadConsumida.
        /// </summary>
        public int? disponibles { get; set; }
        public int? articuloListaId { get; set; }
        public string codigoInternoArtLista { get; set; }
        public string nombreArticuloLista { get; set; }
    }
}
