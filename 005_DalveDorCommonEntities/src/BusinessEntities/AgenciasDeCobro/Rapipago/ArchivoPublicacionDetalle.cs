/*
 * Holds one detail record of a publication file: customer identity and address, two due dates with
 * amounts, early-payment and penalty data, tax identifiers, concepts and four free observations.
 * Unlike the rendición classes it carries no text-file attributes, so nothing here sets field
 * widths or order. Amounts, dates and rates are strings, so their formatting is left to whoever
 * fills the record.
 */
using System;

namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro.Rapipago
{
    public class ArchivoPublicacionDetalle
    {
        public string TipoDeRegistro { get; set; }
        public string TipoDeOperacion { get; set; }
        public int CodigoDeMoneda { get; set; }
        public int NumeroDeCliente { get; set; }
        public string TipoDeComprobante { get; set; }
        /// <summary>
        /// NumeroDeComprobante is Int64, while the other numeric fields are int.
        /// </summary>
        public Int64 NumeroDeComprobante { get; set; }
        public int NumeroDeCuota { get; set; }
        public string NombreDelCliente { get; set; }
        public string DireccionDelCliente { get; set; }
        public string Localidad { get; set; }
        /// <summary>
        /// The postal code is split into prefix, number and block parts.
        /// </summary>
        public string PrefijoDeCodigoPostal { get; set; }
        public int NumeroDeCodigoPostal { get; set; }
        public string UbicacionManzaCodigoPostal { get; set; }
        public string FechaPrimerVencimiento { get; set; }
        public string ImporteAlPrimerVencimiento { get; set; }
        public string FechaSegundoVencimiento { get; set; }
        public string ImporteAlSegundoVencimiento { get; set; }
        public string ImporteProntoPago { get; set; }
        public string FechaHastPunitorios { get; set; }
        public string TasaDePunitorios { get; set; }
        public string MarcaDeExcepciónDeCobro { get; set; }
        public string FormasDeCobro { get; set; }
        public string CuitDelCliente { get; set; }
        public string CodigoDeIngresosBrutos { get; set; }
        public string CodigoDeCondicionDeIva { get; set; }
        public string CodigoDeConceptos { get; set; }
        public string DescripcionDeConceptos { get; set; }
        public string ObservacionLibre1 { get; set; }
        public string ObservacionLibre2 { get; set; }
        public string ObservacionLibre3 { get; set; }
        public string ObservacionLibre4 { get; set; }
        public string Relleno { get; set; }
    }
}
