/*
 * Carries the data of one venta/entrega confirmation: sold articles, invoice and consumption
 * payments, envase loans and returns, article returns and used physical comprobantes, plus header
 * values such as client, reparto, date and payment links. Confirmacion_VentaEntrega is the root,
 * and the five other classes are its list element types; only CobroFactura has behavior.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class Confirmacion_VentaEntrega
    {
        /// <summary>
        /// Creates all six lists empty so callers can Add at once. transferenciaDeCostoId stays
        /// null, and a setter can still put null back into any list.
        /// </summary>
        public Confirmacion_VentaEntrega()
        {
            this.ArticulosVendidos = new List<ArticuloVentaEntrega>();
            this.CobrosFactuas = new List<CobroFactura>();
            this.CobrosConsumos = new List<CobroConsumos>();
            this.PrestamosDevoluciones = new List<PrestamoDevolucionEnvases>();
            this.Devoluciones = new List<DevolucionArticulo>();
            this.ComprobantesFisicos = new List<ComprobanteFisicoUtilizado>();
        }

        #region Colecciones
        public List<ArticuloVentaEntrega> ArticulosVendidos { get; set; }
        public List<CobroFactura> CobrosFactuas { get; set; }
        public List<CobroConsumos> CobrosConsumos { get; set; }
        public List<PrestamoDevolucionEnvases> PrestamosDevoluciones { get; set; }
        public List<DevolucionArticulo> Devoluciones { get; set; }
        public List<ComprobanteFisicoUtilizado> ComprobantesFisicos { get; set; }
        /// <summary>
        /// Sits in the Colecciones region but is a single nullable id, not a list.
        /// </summary>
        public long? transferenciaDeCostoId { get; set; }
        #endregion 

        #region Propiedades de venta/entrega
        public decimal MontoCobradoCuenta { get; set; }
        /// <summary>
        /// Held as a string, not a DateTime, so its format is whatever the setter wrote, and this
        /// class never parses it.
        /// </summary>
        public string FechaVentaEntrega { get; set; }
        public int Reparto_id { get; set; }
        public int Cliente_id { get; set; }
        public string NroRemito { get; set; }
        public string NroRecibo { get; set; }
        public int Cobrador_id { get; set; }
        public Boolean esHojaDeRuta { get; set; }
        public Boolean esVentaExtra { get; set; }
        public long hojaDeRutaId { get; set; }
        public string longitud { get; set; }
        public string latitud { get; set; }
        public int usuarioRegistradorId { get; set; }
        public Boolean EsRegristroDeAbono { get; set; }
        public long? FirmaRemitoId { get; set; }
        /// <summary>
        /// Set independently of MontoCobradoCuenta and of the CobrosFactuas amounts; this class
        /// computes neither from the others.
        /// </summary>
        public decimal MontoCobroFacturasACuenta { get; set; }
        public int FormaDePago_ids { get; set; }
        public long? Deposito_id { get; set; }
        public long? Cheque_id { get; set; }
        public bool EsVentaMovil { get; set; }
        public long? servicioTecnicoId { get; set; }
        #endregion

    }

    public class ArticuloVentaEntrega
    {
        public int Articulo_id { get; set; }
        public int OrigenArticulo_id { get; set; }
        public int Cantidad { get; set; }
        public long? Abono_id { get; set; }
        public decimal? Precio_Abono { get; set; }
        public string LeyendaConcepto {get;set;}
    }

    public class CobroFactura
    {
        public long Factura_id { get; set; }
        public decimal MontoCobrado { get; set; }
        public int formaDeCobro { get; set; }
        public string leyendaAdicional { get; set; }

        #region Retenciones
        public decimal retencionIVA { get; set; }
        public decimal retencionIngresosBrutos { get; set; }
        public decimal retencionSUSS { get; set; }
        public decimal retencionGanancias { get; set; }
        public decimal retencionComInd { get; set; }
        public decimal retencionOtras { get; set; }
        #endregion

        public long? deposito_id { get; set; }
        public long? cheque_id { get; set; }

        /// <summary>
        /// Returns MontoCobrado plus all six retentions. For example, 900 cash with retencionIVA
        /// 60, retencionGanancias 40 and the rest 0 gives 1000. Decimal addition throws
        /// OverflowException rather than wrapping if the sum is too large.
        /// </summary>
        public decimal ObtenerMontoCobradoTotal() {
            return this.MontoCobrado + this.retencionComInd + this.retencionGanancias +
            this.retencionIVA + this.retencionIngresosBrutos +
            this.retencionOtras + this.retencionSUSS;
        }
    }

    /// <summary>
    /// A consumption payment with no invoice id: amount, a forma de cobro id and optional deposit
    /// or cheque ids.
    /// </summary>
    public class CobroConsumos
    {
        public decimal montoCobrado { get; set; }
        
        public int formaDeCobro_ids { get; set; }
        public long? deposito_id { get; set; }
        public long? cheque_id { get; set; }
    }

    public class PrestamoDevolucionEnvases
    {
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        public string comentarios { get; set; }
        public int eventoId { get; set; }
        /// <summary>
        /// Nullable, unlike eventoId, so a row may leave it unset.
        /// </summary>
        public int? motivoIds { get; set; }
    }

    public class DevolucionArticulo
    {
        public int articulo_id { get; set; }
        public int cantidadDevuelta { get; set; }
        public int motivoDevolucion_ids { get; set; }
        public bool esCambioDirecto { get; set; }
    }

    public class ComprobanteFisicoUtilizado
    {
        public long prefijo { get; set; }
        public long numeroComprobante { get; set; }
        public int idTipoComprobante { get; set; }
    }
}
