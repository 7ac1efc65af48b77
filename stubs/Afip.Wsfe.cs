// Stand-in for AFIP's e-invoicing web services (WSAA log-in and WSFEv1), a government server that can't be had here.
// It answers the calls RepositoryAfipComprobantesElectronicos makes: log in with a billing centre's certificate (a ticket
// of token and sign for 12 hours), the last authorized number of a point of sale and voucher type, the authorization of
// a voucher (it must be the next number and its total must be net + VAT + exempt; it gets a CAE due in 10 days) and the
// query of an authorized voucher. Only URLs of this machine are accepted; what it authorizes is kept in a text file
// under App_Data named after the URL's host and port.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace DalveDor.Stubs.Afip
{
    public class TicketDeAcceso
    {
        public string Token { get; set; }
        public string Sign { get; set; }
        public DateTime Expiracion { get; set; }
    }

    public class ComprobanteAfip
    {
        public long Cuit { get; set; }
        public int PuntoDeVenta { get; set; }
        public int TipoComprobante { get; set; }
        public long Numero { get; set; }
        public DateTime Fecha { get; set; }
        public long NumeroDocumento { get; set; }
        public decimal ImporteTotal { get; set; }
        public decimal ImporteNeto { get; set; }
        public decimal ImporteIva { get; set; }
        public decimal ImporteExento { get; set; }
        public string Cae { get; set; }
        public DateTime VencimientoCae { get; set; }
    }

    public class RespuestaAfip
    {
        public string Resultado { get; set; }
        public List<string> Errores { get; set; }
        public ComprobanteAfip Comprobante { get; set; }
    }

    public class ServicioAfip
    {
        private static readonly object bloqueo = new object();
        private readonly string archivo;

        public ServicioAfip(string urlAutenticacion, string urlFacturaElectronica)
        {
            foreach (var url in new[] { urlAutenticacion, urlFacturaElectronica })
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !(uri.IsLoopback))
                    throw new Exception("No se puede conectar con AFIP en " + url);
            }
            var servicio = new Uri(urlFacturaElectronica);
            var carpeta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            Directory.CreateDirectory(carpeta);
            archivo = Path.Combine(carpeta, "afip_" + servicio.Host + "_" + servicio.Port + ".txt");
        }

        /// <summary>
        /// The password is ignored, and certificado only has to be non-empty. The real WSAA only
        /// grants a ticket for a login request signed with a valid certificate.
        /// </summary>
        public TicketDeAcceso LoginCms(string certificado, string password, long cuit)
        {
            if (string.IsNullOrEmpty(certificado) || cuit <= 0)
                throw new Exception("WSAA: certificado o CUIT inválido");
            var expiracion = DateTime.Now.AddHours(12);
            return new TicketDeAcceso { Token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()), Sign = cuit + "|" + expiracion.Ticks, Expiracion = expiracion };
        }

        public long FECompUltimoAutorizado(TicketDeAcceso ticket, long cuit, int puntoDeVenta, int tipoComprobante)
        {
            Validar(ticket, cuit);
            lock (bloqueo)
                return Leer().Where(c => c.Cuit == cuit && c.PuntoDeVenta == puntoDeVenta && c.TipoComprobante == tipoComprobante).Select(c => c.Numero).DefaultIfEmpty(0).Max();
        }

        public RespuestaAfip FECAESolicitar(TicketDeAcceso ticket, ComprobanteAfip comprobante)
        {
            Validar(ticket, comprobante.Cuit);
            lock (bloqueo)
            {
                var errores = new List<string>();
                var ultimo = FECompUltimoAutorizado(ticket, comprobante.Cuit, comprobante.PuntoDeVenta, comprobante.TipoComprobante);
                if (comprobante.Numero != ultimo + 1)
                    errores.Add("10016: El número de comprobante debe ser " + (ultimo + 1));
                if (Math.Abs(comprobante.ImporteTotal - (comprobante.ImporteNeto + comprobante.ImporteIva + comprobante.ImporteExento)) > 0.01m)
                    errores.Add("10048: El importe total debe ser igual a neto + IVA + exento");
                if (comprobante.ImporteTotal <= 0)
                    errores.Add("10015: El importe total debe ser mayor a cero");
                if (errores.Count > 0)
                    return new RespuestaAfip { Resultado = "R", Errores = errores };
                var aleatorio = new Random();
                // The CAE is random digits made here, whereas the real service issues it.
                comprobante.Cae = "7" + string.Concat(Enumerable.Range(0, 13).Select(i => aleatorio.Next(10)));
                comprobante.VencimientoCae = comprobante.Fecha.Date.AddDays(10);
                File.AppendAllText(archivo, string.Join("|", comprobante.Cuit, comprobante.PuntoDeVenta, comprobante.TipoComprobante, comprobante.Numero,
                    comprobante.Fecha.ToString("yyyyMMdd"), comprobante.NumeroDocumento, Texto(comprobante.ImporteTotal), Texto(comprobante.ImporteNeto),
                    Texto(comprobante.ImporteIva), Texto(comprobante.ImporteExento), comprobante.Cae, comprobante.VencimientoCae.ToString("yyyyMMdd")) + "\n");
                return new RespuestaAfip { Resultado = "A", Errores = errores, Comprobante = comprobante };
            }
        }

        public RespuestaAfip FECompConsultar(TicketDeAcceso ticket, long cuit, int puntoDeVenta, int tipoComprobante, long numero)
        {
            Validar(ticket, cuit);
            lock (bloqueo)
            {
                var comprobante = Leer().FirstOrDefault(c => c.Cuit == cuit && c.PuntoDeVenta == puntoDeVenta && c.TipoComprobante == tipoComprobante && c.Numero == numero);
                return comprobante == null ? new RespuestaAfip { Resultado = "R", Errores = new List<string> { "602: No existen datos para el comprobante" } }
                                           : new RespuestaAfip { Resultado = "A", Errores = new List<string>(), Comprobante = comprobante };
            }
        }

        private static void Validar(TicketDeAcceso ticket, long cuit)
        {
            if (ticket == null || string.IsNullOrEmpty(ticket.Token) || ticket.Expiracion < DateTime.Now || ticket.Sign == null || !ticket.Sign.StartsWith(cuit + "|"))
                throw new Exception("600: ValidacionDeToken: el token o la firma no son válidos para el CUIT " + cuit);
        }

        private static string Texto(decimal importe)
        {
            return importe.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private IEnumerable<ComprobanteAfip> Leer()
        {
            if (!File.Exists(archivo))
                return new List<ComprobanteAfip>();
            return File.ReadAllLines(archivo).Where(l => l.Length > 0).Select(l => l.Split('|')).Select(c => new ComprobanteAfip
            {
                Cuit = long.Parse(c[0]), PuntoDeVenta = int.Parse(c[1]), TipoComprobante = int.Parse(c[2]), Numero = long.Parse(c[3]),
                Fecha = DateTime.ParseExact(c[4], "yyyyMMdd", CultureInfo.InvariantCulture), NumeroDocumento = long.Parse(c[5]),
                ImporteTotal = decimal.Parse(c[6], CultureInfo.InvariantCulture), ImporteNeto = decimal.Parse(c[7], CultureInfo.InvariantCulture),
                ImporteIva = decimal.Parse(c[8], CultureInfo.InvariantCulture), ImporteExento = decimal.Parse(c[9], CultureInfo.InvariantCulture),
                Cae = c[10], VencimientoCae = DateTime.ParseExact(c[11], "yyyyMMdd", CultureInfo.InvariantCulture)
            }).ToList();
        }
    }
}
