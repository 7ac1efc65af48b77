/*
 * Carries one client's purchase-order line: the kind of article it targets, its validity rules, a
 * consumption count, the agreed price and display names.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_OrdenesDeCompra_DTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public string tipoDeArticulo { get; set; }
        public int tipoItemOrdenDeCompra_ids { get; set; }

        /// <summary>
        /// Three optional article references sit side by side, and nothing here requires exactly
        /// one of them to be set.
        /// </summary>
        public long? articuloAbono_id { get; set; }
        public long? articuloComodato_id { get; set; }
        public int? articulo_id { get; set; }

        /// <summary>
        /// The two validity booleans are independent, so a line can be limited by count
        /// (cantidadVigencia), by the date range, or by both at once.
        /// </summary>
        public bool vigenciaXCantidad { get; set; }
        public bool vigenciaXFecha { get; set; }
        public int? cantidadVigencia { get; set; }
        public System.DateTime? fechaVigenciaDesde { get; set; }
        public System.DateTime? fechaVigenciaHasta { get; set; }
        public int cantidadConsumida { get; set; }
        public decimal precioPactado { get; set; }
        public int estadoOrdenCompra_ids { get; set; }

        public string estadoOrden { get; set; }
        public string nombreArticuloAbono { get; set; }
        public string nombreArticuloComodato { get; set; }
        public string nombreArticuloLista { get; set; }

    }
}
