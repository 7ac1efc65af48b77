/*
 * Shapes a commission dashboard in two views, per repartidor and per reparto. Each view has a list
 * of ItemsComisiones and a TotalComisiones summary. An item carries gross and net deliveries, a
 * commission percentage and amount, and optional DetalleComision rows down to customer, date,
 * quantity and unit price. Nothing here computes or checks those amounts, so totals agree with
 * items only as the producer fills them.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.Reportes
{
    public class DashboardComisiones
    {
        public List<ItemsComisiones> itemsPorRepartidores { get; set; }
        public List<ItemsComisiones> itemsPorRepartos { get; set; }
        public TotalComisiones totalPorRepartidor { get; set; }
        public TotalComisiones totalPorReparto { get; set; }
    }

    public class TotalComisiones
    {
        public decimal totalBruto { get; set; }
        public decimal totalNeto { get; set; }
        public decimal totalComisiones { get; set; }
    }

    public class ItemsComisiones
    {
        public int articuloId { get; set; }
        public string articulo { get; set; }
        public string repartidor { get; set; }
        /// <summary>
        /// Nullable, so an item or detail may have no repartidor, while repartoId is always present
        /// and defaults to 0.
        /// </summary>
        public int? repartidorId { get; set; }
        public string reparto { get; set; }
        public int repartoId { get; set; }
        public decimal entregasBrutas { get; set; }
        public decimal entregasNetas { get; set; }
        public string tipoCliente { get; set; }
        public decimal porcentajeComision { get; set; }
        public decimal comisionPorEntregas { get; set; }
        public List<DetalleComision> detalles { get; set; }
    }

    public class DetalleComision
    {
        public string repartidor { get; set; }
        public int? repartidorId { get; set; }
        public string reparto { get; set; }
        public int repartoId { get; set; }
        public int clienteId { get; set; }
        public string cliente { get; set; }
        public int articuloId { get; set; }
        public string articulo { get; set; }
        public DateTime fecha { get; set; }
        public int cantidad { get; set; }
        public decimal precioUnitario { get; set; }
        public decimal subtotal { get; set; }
        public decimal porcentajeComision { get; set; }
        public decimal importeComision { get; set; }
        public string tipoCliente { get; set; }
    }
}
