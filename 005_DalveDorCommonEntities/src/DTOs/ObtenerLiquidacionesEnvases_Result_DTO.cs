/*
 * One result row per article of an envase liquidation: exit and entry counts of llenos, vacios and
 * fallados, venta/entrega counts, loans and returns, theoretical values, differences, two
 * commissions, an envase type id and a controlableEnPlaya flag.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
   public class ObtenerLiquidacionesEnvases_Result_DTO
    {
        public System.Int32 id { get; set; }
        public System.String codigoInterno { get; set; }
        public System.String nombreArticulo { get; set; }
        public System.Int32 salida_llenos { get; set; }
        public System.Int32 entrada_llenos { get; set; }
        public System.Int32 entrada_vacios { get; set; }
        public System.Int32 entrada_fallados { get; set; }
        public System.Int32 ventEntr_cantidadVendEntre { get; set; }
        public System.Int32 ventEntr_devueltosReutilizables { get; set; }
        public System.Int32 ventEntr_cambiosDirectos { get; set; }
        public System.Int32 ventEntr_fallados { get; set; }
        public System.Int32 envases_prestados { get; set; }
        public System.Int32 envases_devueltos { get; set; }
        /// <summary>
        /// teorico_llenos, teorico_vacios and the three diferencia fields are nullable, while
        /// teorico_fallados is not, so a row can lack the llenos or vacios figures but always holds
        /// a fallados value.
        /// </summary>
        public Nullable<System.Int32> teorico_llenos { get; set; }
        public Nullable<System.Int32> teorico_vacios { get; set; }
        public System.Int32 teorico_fallados { get; set; }
        public Nullable<System.Int32> diferencia_llenos { get; set; }
        public Nullable<System.Int32> diferencia_vacios { get; set; }
        public Nullable<System.Int32> diferencia_fallados { get; set; }
        public decimal comisionEmpresa { get; set; }
        public decimal comisionFamilia { get; set; }
        public int tipoEnvase_ids { get; set; }
        public bool controlableEnPlaya { get; set; }
    }
}
