/*
 * Flat article row with codes, names, prices, IVA data, stock levels and flags, with no logic; the
 * System import supplies Nullable for the IVA values.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_Articulos_DTO
    {
        public int id { get; set; }
        public string codigoInterno { get; set; }
        /// <summary>
        /// Several attributes appear twice, as an int reference ending in _ids and as a display
        /// string further down, such as rubro_ids with rubroArticulo; nothing here keeps the two in
        /// step.
        /// </summary>
        public int rubro_ids { get; set; }
        public string nombreArticulo { get; set; }
        public int unidad_ids { get; set; }
        public int cantidadXPack { get; set; }
        public int tipoEnvase_ids { get; set; }
        public decimal comisionFamilia { get; set; }
        public decimal comisionEmpresa { get; set; }
        /// <summary>
        /// The maximum and minimum prices are set independently, with no ordering check in this
        /// class.
        /// </summary>
        public decimal precioMaximo { get; set; }
        public decimal precioMinimo { get; set; }
        public string rubroArticulo { get; set; }
        public string tipoEnvase { get; set; }
        public string unidadArticulo { get; set; }
        public decimal medidaUnidad { get; set; }
        public bool exportarAMovil { get; set; }
        /// <summary>
        /// These are two nullable percentage-and-factor pairs; unset values read null, not 0.
        /// </summary>
        public Nullable<decimal> porcIVAFacA { get; set; }
        public Nullable<decimal> factIVAFacA { get; set; }
        public Nullable<decimal> porcIVAConsF { get; set; }
        public Nullable<decimal> factIVAConsF { get; set; }
        public bool controlableEnPlaya { get; set; }
        public bool eliminado { get; set; }
        public int tipoDeIva_consumidorFinal { get; set; }
        public int tipoDeIva_facturaA { get; set; }
        public decimal pesoKilos { get; set; }
        public int rubroFiscal_ids { get; set; }
        public int tipoArticulo_ids { get; set; }
        public string modelo { get; set; }
        public int marca_ids { get; set; }
        /// <summary>
        /// Stock levels are plain ints with no range check between the minimum, current and maximum
        /// values.
        /// </summary>
        public int stockActual { get; set; }
        public int stockMinimo { get; set; }
        public int stockMaximo { get; set; }
        public string rubroFiscal { get; set; }
        public string tipoArticulo { get; set; }
        public string marcaArticulo { get; set; }
        public bool esFrecuente { get; set; }
    }
}
