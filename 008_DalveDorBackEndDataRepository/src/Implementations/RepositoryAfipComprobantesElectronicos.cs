/*
 * Gets an AFIP access ticket for a billing centre and uses it to read the last authorized voucher
 * number, to authorize a voucher and to query one. ObtenerTokenDeAcceso reuses the token stored on
 * the centre's row while its expiry lies ahead. Otherwise it logs in with the centre's certificate
 * and saves the new token, sign and expiry on the row. Each voucher call first goes through
 * TokenValido, then builds a new ServicioAfip from the token's URLs and passes the ticket, CUIT
 * and point of sale made by the helpers.
 */
using System;
using System.Globalization;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.Afip;
using DalveDor.Stubs.Afip;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    /// <summary>
    /// AFIP's e-invoicing services for a billing centre: its certificate logs in (the ticket is kept on the centre until it
    /// expires), then vouchers are authorized and queried. The URLs are the settings AFIP_URL_WSAA and AFIP_URL_WSFE.
    /// </summary>
    public class RepositoryAfipComprobantesElectronicos : IRepositoryAfipComprobantesElectronicos
    {
        public TokenAcceso_DTO ObtenerTokenDeAcceso(int centroDeFacturacionId)
        {
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                // The row is read dynamically, so the column names used below must match the
                // table. A missing centre stops here, before any login is tried.
                var centro = conexion.QueryFirstOrDefault("SELECT * FROM CentrosDeFacturacion WHERE id = @centroDeFacturacionId", new { centroDeFacturacionId });
                if (centro == null)
                    throw new Exception("No existe el centro de facturación " + centroDeFacturacionId);
                var token = new TokenAcceso_DTO
                {
                    Cuit = centro.cuit, PuntoDeVenta = centro.puntoDeVenta, Certificado = centro.nombreArchivoCertificado, Contraseña = centro.passwordCertificado,
                    Entorno = centro.entorno, Token = centro.currentToken, Sign = centro.currentSign,
                    UrlAutenticacion = ValoresDeContexto.ObtenerValorDeConfiguracion("AFIP_URL_WSAA", "http://127.0.0.1/afip/wsaa"),
                    UrlFacturaElectronica = ValoresDeContexto.ObtenerValorDeConfiguracion("AFIP_URL_WSFE", "http://127.0.0.1/afip/wsfev1")
                };
                // The stored expiry may come back as text or as a date, so it is converted with
                // the invariant culture. A null column stays null.
                DateTime? expiracion = centro.tokenSignExpiration == null ? (DateTime?)null : (DateTime)Convert.ToDateTime(centro.tokenSignExpiration, CultureInfo.InvariantCulture);
                // A lifted comparison with a null expiry is false, so a centre that never logged
                // in always goes to the login below. An expiry in the future with an empty token
                // also forces a new login.
                if (expiracion > DateTime.Now && !string.IsNullOrEmpty(token.Token))
                {
                    token.ExpirationTime = expiracion.Value;
                    return token;
                }
                try
                {
                    // A login failure is not thrown. Its message goes into Errores and the token
                    // is returned with the values read from the row, so callers must check
                    // Errores, as TokenValido does.
                    var ticket = Servicio(token).LoginCms(token.Certificado, token.Contraseña, Cuit(token));
                    // The ticket is saved before the DTO is updated, so later calls within its
                    // lifetime reuse it instead of logging in again.
                    conexion.Execute("UPDATE CentrosDeFacturacion SET currentToken = @Token, currentSign = @Sign, tokenSignExpiration = @Expiracion WHERE id = @centroDeFacturacionId",
                        new { ticket.Token, ticket.Sign, ticket.Expiracion, centroDeFacturacionId });
                    token.Token = ticket.Token;
                    token.Sign = ticket.Sign;
                    token.ExpirationTime = ticket.Expiracion;
                }
                catch (Exception ex)
                {
                    token.Errores = ex.Message;
                }
                return token;
            }
        }

        public long ObtenerUltimoComprobanteAutorizado(int centroDeFacturacionId, AfipTiposDeComprobantes tipo)
        {
            var token = TokenValido(centroDeFacturacionId);
            // Each call re-reads the centre and may log in, so no ticket is held in this object
            // between calls.
            return Servicio(token).FECompUltimoAutorizado(Ticket(token), Cuit(token), PuntoDeVenta(token), (int)tipo);
        }

        public AfipSolicitarComprobanteResponse SolicitarComprobante(int centroDeFacturacionId, AfipComprobante comprobante)
        {
            var token = TokenValido(centroDeFacturacionId);
            var respuesta = Servicio(token).FECAESolicitar(Ticket(token), new ComprobanteAfip
            {
                Cuit = Cuit(token), PuntoDeVenta = PuntoDeVenta(token), TipoComprobante = (int)comprobante.TipoDeComprobante, Numero = comprobante.CbteDesde ?? 0,
                Fecha = comprobante.FechaCommprobante ?? DateTime.Today, NumeroDocumento = comprobante.NumeroDocumento, ImporteTotal = (decimal)comprobante.ImporteTotal,
                ImporteNeto = (decimal)comprobante.ImpNeto, ImporteIva = (decimal)comprobante.ImpIVA, ImporteExento = (decimal)comprobante.ImpOpEx
            });
            // Exitoso is true only for the result "A". When the answer carries no voucher, the CAE
            // and both dates are null; otherwise the dates are formatted as yyyyMMdd.
            return new AfipSolicitarComprobanteResponse
            {
                Resultado = respuesta.Resultado, Exitoso = respuesta.Resultado == "A", Obseraciones = respuesta.Errores, NumeroComprobante = comprobante.CbteDesde ?? 0,
                CAE = respuesta.Comprobante?.Cae, FechaVencimientoCAE = respuesta.Comprobante?.VencimientoCae.ToString("yyyyMMdd"),
                FechaVencimientoComprobante = respuesta.Comprobante?.VencimientoCae.ToString("yyyyMMdd")
            };
        }

        public ConsultarComprobanteResponse ConsultarComprobante(int centroDeFacturacionId, AfipTiposDeComprobantes tipo, long numero)
        {
            var token = TokenValido(centroDeFacturacionId);
            var respuesta = Servicio(token).FECompConsultar(Ticket(token), Cuit(token), PuntoDeVenta(token), (int)tipo, numero);
            return new ConsultarComprobanteResponse
            {
                Resultado = respuesta.Resultado, Errores = string.Join("; ", respuesta.Errores), CodAutorizacion = respuesta.Comprobante?.Cae, EmisionTipo = "CAE",
                FchVto = respuesta.Comprobante?.VencimientoCae.ToString("yyyyMMdd"), FchProceso = respuesta.Comprobante?.Fecha.ToString("yyyyMMdd"),
                PtoVta = PuntoDeVenta(token), CbteTipo = (int)tipo
            };
        }

        private TokenAcceso_DTO TokenValido(int centroDeFacturacionId)
        {
            // Turns the error that ObtenerTokenDeAcceso only records into an exception, so no AFIP
            // call is made after a failed login.
            var token = ObtenerTokenDeAcceso(centroDeFacturacionId);
            if (!string.IsNullOrEmpty(token.Errores))
                throw new Exception(token.Errores);
            return token;
        }

        private static ServicioAfip Servicio(TokenAcceso_DTO token)
        {
            return new ServicioAfip(token.UrlAutenticacion, token.UrlFacturaElectronica);
        }

        private static TicketDeAcceso Ticket(TokenAcceso_DTO token)
        {
            return new TicketDeAcceso { Token = token.Token, Sign = token.Sign, Expiracion = token.ExpirationTime };
        }

        private static long Cuit(TokenAcceso_DTO token)
        {
            // Only the digits of the stored CUIT are kept, so 20-12345678-3 becomes 20123456789.
            // Null or a value with no digits gives 0, and more digits than a long holds makes
            // long.Parse throw an OverflowException.
            var digitos = new string((token.Cuit ?? "").Where(char.IsDigit).ToArray());
            return digitos.Length == 0 ? 0 : long.Parse(digitos);
        }

        private static int PuntoDeVenta(TokenAcceso_DTO token)
        {
            int puntoDeVenta;
            // Null, non-numeric, zero and negative values all throw. A padded value such as "0003"
            // parses to 3.
            if (!int.TryParse(token.PuntoDeVenta, out puntoDeVenta) || puntoDeVenta <= 0)
                throw new Exception("El centro de facturación no tiene punto de venta");
            return puntoDeVenta;
        }
    }
}
