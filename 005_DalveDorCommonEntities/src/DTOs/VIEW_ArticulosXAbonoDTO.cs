/*
 * Holds one row of an article within an abono, with cycle, price and usage fields; no logic.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ArticulosXAbonoDTO
    {
        public long id { get; set; }
        public int articulo_id { get; set; }
        public string nombreArticulo { get; set; }
        public int cantidad { get; set; }
        public decimal precioExcendente { get; set; }
        public long abono_id { get; set; }
        public int cliente_id { get; set; }
        /// <summary>
        /// The cycle bounds and end date are nullable, while fechaVigencia is a required DateTime
        /// that reads DateTime.MinValue when unset.
        /// </summary>
        public Nullable<DateTime> cicloActualInicio { get; set; }
        public Nullable<DateTime> cicloActualFin { get; set; }
        public int cantidadAbonos { get; set; }
        public Nullable<DateTime> fechaVigenciaHasta { get; set; }
        public DateTime fechaVigencia { get; set; }
        public string leyendaFacturaAbono { get; set; }
        public decimal precioAbono { get; set; }
        /// <summary>
        /// CantidadConsumida is nullable but CantidadDisponibleSinCosto is a plain int, so only the
        /// consumed count can be absent.
        /// </summary>
        public Nullable<int> CantidadConsumida { get; set; }
        public int CantidadDisponibleSinCosto { get; set; }
    }
}
