/*
 * Describes one dispenser maintenance record: current and previous state, condition and location
 * ids, the technician, client ids and billing options. MantenimientoDeDispensers_DTO owns a list
 * of DetallesDeMantenimiento_DTO, and each detail refers back through mantenimiento_id.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class MantenimientoDeDispensers_DTO
    {
        public Int64 id { get; set; }
        public int dispenser_id { get; set; }
        public Int64? dispenserAsociadoAServicioTecnico_id { get; set; }
        public int estadoDispenserActual_ids { get; set; }
        public int condicionActual_ids { get; set; }
        public int ubicacionActual_ids { get; set; }
        public string comentarios { get; set; }
        public int tecnico_id { get; set; }
        public DateTime fechaHora { get; set; }
        public bool eliminado { get; set; }
        #region Campos adicionales
        public int? cliente_id { get; set; }
        public int? clienteInstalado_id { get; set; }
        public int? clienteFacturado_id { get; set; }
        public bool esCobrable { get; set; }
        public bool liquidado { get; set; }
        /// <summary>
        /// The previous state and condition ids are nullable, unlike the current ones above, so a
        /// record can carry no prior values.
        /// </summary>
        public int? estadoDispenserAnterior_ids { get; set; }
        public int? condicionAnterior_ids { get; set; }
        public int accionPrincipal_ids { get; set; }
        public string leyendaParaFactura { get; set; }
        public decimal? totalPrecioEnFactura { get; set; }
        /// <summary>
        /// cobrarAlCliente and mostrarSoloLeyendaEnFactura are nullable bools here, while each
        /// detail line carries its own non-nullable cobrarAlCliente.
        /// </summary>
        public bool? cobrarAlCliente { get; set; }
        public bool? mostrarSoloLeyendaEnFactura { get; set; }
        #endregion
        public int sintomaReal_ids { get; set; }
        public bool esRecambio { get; set; }
        public List<DetallesDeMantenimiento_DTO> actividadesYRepuestos { get; set; }
    }

    public class DetallesDeMantenimiento_DTO
    {
        public Int64 id { get; set; }
        public Int64 mantenimiento_id { get; set; }
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        public decimal costo { get; set; }
        /// <summary>
        /// Each line holds both costo and precioAlCliente, and no total is computed in this file.
        /// </summary>
        public decimal precioAlCliente { get; set; }
        public bool cobrarAlCliente { get; set; }
    }
}
