/*
 * Lists sales and collections per reparto, split into familia and empresa parts, plus a totales
 * row of the same type.
 */
using System.Collections.Generic;

namespace DalveDor.Common.Entities.Reportes {
    public class RepVentasPorRepartoDasboard {
        public List<RepVentasPorRepartoItems> items  { get; set; }
        public RepVentasPorRepartoItems totales { get; set; }
    }

    public class RepVentasPorRepartoItems {
        public int reparto_id { get; set; }
        public string reparto { get; set; }
        public decimal totalVendidoFamilia { get; set; }
        public decimal totalVendidoEmpresa { get; set; }
        public decimal totalVendido { get; set; }
        public decimal totalCobradoFamilia { get; set; }
        public decimal totalCobradoEmpresa { get; set; }
        public decimal totalCobrado { get; set; }
        /// <summary>
        /// Always recomputed as totalVendido minus totalCobrado, for example 1500 − 1200 = 300. The
        /// empty setter discards any assigned value, so writing to it has no effect.
        /// </summary>
        public decimal diferencia { get { return this.totalVendido - this.totalCobrado; } set { } }
    }
}
