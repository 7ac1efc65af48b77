/*
 * Holds electronic invoicing settings: token and sign with nullable expiry, last numbers for A, B
 * and C facturas and notas, certificate path, service URLs, CUIT and default point of sale.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    /// <summary>
    /// Marked Obsolete with error set to true, so any code that names this type fails to compile.
    /// </summary>
    [Obsolete("Utilizar centro de facturación", true)]
    public class FacturaElectronicaConfiguracionDto
    {
        public long id { get; set; }
        public string currentToken { get; set; }
        public string currentSign { get; set; }
        public DateTime? tokenSignExpiration { get; set; }
        public long ultimoFacturaA { get; set; }
        public long ultimoFacturaB { get; set; }
        public long ultimoFacturaC { get; set; }
        public long ultimaNotaDeCreditoA { get; set; }
        public long ultimaNotaDeCreditoB { get; set; }
        public long ultimaNotaDeCreditoC { get; set; }
        public long ultimaNotaDeDebitoA { get; set; }
        public long ultimaNotaDeDebitoB { get; set; }
        public long ultimaNotaDeDebitoC { get; set; }
        public string pathCertificado { get; set; }
        public string passwordCertificado { get; set; }
        public string urlFacturaElectronica { get; set; }
        public string urlAutenticacion { get; set; }
        public string cuitEmpresa { get; set; }
        public string puntoDeVentaDefault { get; set; }
        
    }
}
