/*
 * Bundles an AFIP access token and sign with their expiry, the two URLs, Cuit, point of sale,
 * certificate and environment stored with them, and an Errores text. The empty constructor leaves
 * every string null and ExpirationTime at DateTime.MinValue.
 */
using System;

namespace DalveDor.Common.Entities.Afip
{
    public class TokenAcceso_DTO
    {
        public string Token { get; set; }

        public string Sign { get; set; }

        public DateTime ExpirationTime { get; set; }

        public string UrlAutenticacion { get; set; }

        public string UrlFacturaElectronica { get; set; }

        public string Cuit { get; set; }

        public string PuntoDeVenta { get; set; }

        public string Certificado { get; set; }

        public string Contraseña { get; set; }

        public string Entorno { get; set; }
        public string Errores { get; set; }

        public TokenAcceso_DTO()
        {
        }
    }


}
