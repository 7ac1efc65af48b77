/*
 * Describes one purchase-order line for a client as public auto-properties with no logic or
 * validation.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class OrdenesDeCompra_DTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public int tipoItemOrdenDeCompra_ids { get; set; }
        /// <summary>
        /// Three nullable item links sit side by side; nothing in this class ties which one is set
        /// to tipoItemOrdenDeCompra_ids.
        /// </summary>
        public Nullable<long> articuloAbono_id { get; set; }
        public Nullable<long> articuloComodato_id { get; set; }
        public Nullable<int> articulo_id { get; set; }
        /// <summary>
        /// The quantity and date limits each have a bool switch plus nullable bounds, so the bounds
        /// can stay null when a switch is off.
        /// </summary>
        public bool vigenciaXCantidad { get; set; }
        public bool vigenciaXFecha { get; set; }
        public Nullable<int> cantidadVigencia { get; set; }
        public Nullable<System.DateTime> fechaVigenciaDesde { get; set; }
        public Nullable<System.DateTime> fechaVigenciaHasta { get; set; }
        public int cantidadConsumida { get; set; }
        public decimal precioPactado { get; set; }
        public int estadoOrdenCompra_ids { get; set; }
        public bool eliminada { get; set; }
    }
}
