/*
 * Flattened view of a billing adjustment. It holds type and reason codes and texts, the creator,
 * totals, and the related factura's number, type, AFIP code, CAE and amount. It also holds the
 * adjustment's own AFIP result, CAE, number, due dates and point of sale, plus its item list, file
 * paths, several flags and delivery dates.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
   public class VIEW_AjustesFacturacion_DTO
    {
       public string tipoAjuste { get; set; }

       public string motivoAjuste { get; set; }

       public string nombreApellido { get; set; }

       public long id { get; set; }
       /// <summary>
       /// factura_id and facturaElectronica_id are both nullable, so an adjustment can exist with
       /// neither link set.
       /// </summary>
       public long? factura_id { get; set; }
       public string textoEnMovimiento { get; set; }
       public string comentarios { get; set; }
       public int tipoAjuste_ids { get; set; }
       public int motivoAjuste_ids { get; set; }
       public bool comprobanteAfip { get; set; }
       public DateTime fechaCreacion { get; set; }
       public int creadoPor { get; set; }
       public long? facturaElectronica_id { get; set; }
       public decimal? saldoDisponible { get; set; }
       public decimal totalAjuste { get; set; }
       public decimal totalNeto { get; set; }
       public decimal totalIva { get; set; }
       public decimal totalCobrado { get; set; }
       public decimal? montoExcento { get; set; }
       public decimal? montoGravado { get; set; }
       public string nroFactura { get; set; }
       public string codigoAfip { get; set; }
       public string cae { get; set; }
       public long? numeroComprobante { get; set; }
       public DateTime fechaFactura { get; set; }
       public string tipoFactura { get; set; }
       public decimal montoFacturaTotal { get; set; }
       public int cliente_id { get; set; }
       /// <summary>
       /// resultadoSolicitudAfip and the Ajuste-suffixed numbers and dates below are nullable, so
       /// readers must handle null before using them as numbers or dates.
       /// </summary>
       public int? resultadoSolicitudAfip { get; set; }
       public string caeComprobanteAjuste { get; set; }
       public long? numeroComprobanteAjusteAfip { get; set; }
       public DateTime? fechaVencimientoCaeAjuste { get; set; }
       public DateTime? fechaVencimientoComprobanteAjuste { get; set; }
       public string observacionesAjuste { get; set; }
       public string mensajeAjuste { get; set; }
       public int? puntoDeVentaAjuste { get; set; }
       public int? tipoComprobanteAfipAjuste { get; set; }
       /// <summary>
       /// ItemsFacturacion has no initializer, so it is null until assigned.
       /// </summary>
       public List<ItemsAjusteFacturacion_DTO> ItemsFacturacion { get; set; }
       public string tipoComprobante { get; set; }
       public string pathArchivo { get; set; }
       public string pathArchivoDuplicado { get; set; }
       /// <summary>
       /// anulacionDeFactura and liberarVentasParaFacturar are independent flags, and nothing here
       /// requires one to imply the other.
       /// </summary>
       public bool anulacionDeFactura { get; set; }
       public bool liberarVentasParaFacturar { get; set; }
       /// <summary>
       /// Both dates are nullable, and null means no email or paper delivery date has been
       /// recorded.
       /// </summary>
       public DateTime? fechaEntregadaEmail { get; set; }
       public DateTime? fechaEntregadaPapel { get; set; }
        public bool impresa { get; set; }
    }
}
