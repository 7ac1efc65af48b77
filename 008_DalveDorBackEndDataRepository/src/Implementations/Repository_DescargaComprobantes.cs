/*
 * Returns a voucher's PDF bytes and file name after checking that the voucher exists and, for a
 * client's user, that it belongs to that client. The voucher type picks an owner query from
 * clienteDelComprobante. Invoices and adjustments then read a stored path and may ask
 * Repository_ComprobantesFiscales to generate the file, while delivery notes and receipts take
 * their path from Repository_VentasEntregas. The file is read only after the connection is closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dapper;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.Common.Entities.MongoEntities;

namespace DalveDor.BackEnd.DataRepository.Implementations
{
    public class Repository_DescargaComprobantes : IRepository_DescargaComprobantes
    {
        // The client each kind of voucher belongs to
        private static readonly Dictionary<EntidadesDeEmail, string> clienteDelComprobante = new Dictionary<EntidadesDeEmail, string>
        {
            { EntidadesDeEmail.Factura, "SELECT cliente_id FROM Facturas WHERE id = @idComprobante AND eliminada = 0" },
            { EntidadesDeEmail.Ajuste, "SELECT cliente_id FROM AjustesFacturacion WHERE id = @idComprobante" },
            { EntidadesDeEmail.Remito, "SELECT cliente_id FROM VentasEntregas WHERE id = @idComprobante AND eliminada = 0" },
            { EntidadesDeEmail.Recibo, "SELECT cliente_id FROM CobrosConsumos WHERE id = @idComprobante" }
        };

        /// <summary>
        /// The voucher's PDF: an invoice's or an adjustment's as billing wrote it (written now when it has none and generarSiNoExiste),
        /// a delivery note's or a receipt's as the sales write them. A client's web user gets only his own.
        /// </summary>
        public ArchivoDeComprobante ObtenerPdfComprobante(EntidadesDeEmail tipoComprobante, long idComprobante, bool generarSiNoExiste, CurrentSession_DTO session)
        {
            // Any other type fails before a connection is opened.
            if (!clienteDelComprobante.ContainsKey(tipoComprobante))
                throw new Exception("No hay PDF de los comprobantes de tipo " + tipoComprobante);

            string ruta;
            using (var conexion = BaseDeDatos.AbrirConexion())
            {
                var cliente_id = conexion.ExecuteScalar<int?>(clienteDelComprobante[tipoComprobante], new { idComprobante });
                if (!cliente_id.HasValue)
                    throw new Exception("No existe el comprobante " + idComprobante);
                // Only a session user with a cliente_id is restricted. No session, no user, or a
                // user without a client id can read any voucher.
                if (session != null && session.User != null && session.User.cliente_id.HasValue && session.User.cliente_id.Value != cliente_id.Value)
                    throw new Exception("El comprobante no pertenece al usuario");

                switch (tipoComprobante)
                {
                    case EntidadesDeEmail.Factura:
                    case EntidadesDeEmail.Ajuste:
                        var sql = tipoComprobante == EntidadesDeEmail.Factura ? "SELECT pathFactura FROM Facturas WHERE id = @idComprobante"
                                                                              : "SELECT pathArchivo FROM AjustesFacturacion WHERE id = @idComprobante";
                        ruta = conexion.ExecuteScalar<string>(sql, new { idComprobante });
                        // A null or empty path and a path whose file is gone are treated alike.
                        // Without generarSiNoExiste, the check below throws instead.
                        if ((string.IsNullOrEmpty(ruta) || !File.Exists(ruta)) && generarSiNoExiste)
                        {
                            if (tipoComprobante == EntidadesDeEmail.Factura)
                                new Repository_ComprobantesFiscales().GenerarPdfDeFactura(idComprobante, session);
                            else
                                new Repository_ComprobantesFiscales().GenerarPdfDeAjuste(idComprobante, session);
                            // The column is read again after generation. If it is still empty or
                            // points to no file, the check below throws.
                            ruta = conexion.ExecuteScalar<string>(sql, new { idComprobante });
                        }
                        if (string.IsNullOrEmpty(ruta) || !File.Exists(ruta))
                            throw new Exception("El comprobante " + idComprobante + " no tiene PDF");
                        break;
                    case EntidadesDeEmail.Remito:
                        // First() takes the first entry of the returned collection and throws if
                        // the collection is empty. Its Value is used as the path.
                        ruta = new Repository_VentasEntregas().ObtenerPathDeRemitoPorVenta(idComprobante, session).First().Value;
                        break;
                    default:
                        // Only Recibo reaches default, since the dictionary check above admits no
                        // other type.
                        ruta = new Repository_VentasEntregas().ObtenerPathDeReciboPorCobroConsumos(idComprobante, session).First().Value;
                        break;
                }
            }
            // nombreArchivo is the last segment of the path: a path ending in /pdf/R5.pdf gives
            // R5.pdf.
            return new ArchivoDeComprobante { contenido = File.ReadAllBytes(ruta), nombreArchivo = Path.GetFileName(ruta) };
        }
    }
}
