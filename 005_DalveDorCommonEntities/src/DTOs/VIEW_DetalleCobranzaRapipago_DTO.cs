/*
 * One payment row from a Rapipago settlement, with the raw fields read from the file, the company
 * and depositor commissions, and the invoice and client it was matched to. Unlike the Pago Mis
 * Cuentas detail, here the invoice link, totalImputado and the instrument amount are nullable.
 */
using System;
using System.Web;

namespace DalveDor.Common.Entities.DTOs
{
	public class VIEW_DetalleCobranzaRapipago_DTO
	{
		public long id { get; set; }
		public long cobranzaRapipago_id { get; set; }
		public string identificacionDelRegistro { get; set; }
		public string nroCliente { get; set; }
		public System.DateTime fechaDePago { get; set; }
		public decimal totalDePago { get; set; }
		public string capturaEnCaja { get; set; }
		public decimal comisionEmpresa { get; set; }
		public decimal comisionDepositante { get; set; }
		public string descripcionFormaDePago { get; set; }
		public string nroInstrumento { get; set; }
		public Nullable<decimal> importeInstrumento { get; set; }
		public System.DateTime fechaAcreditacion { get; set; }
		public string tipoDeComprobanteAbonado { get; set; }
		public string nroDeComprobanteAbonado { get; set; }
		public decimal importeDelPago { get; set; }
		public string mensajeError { get; set; }
		/// <summary>
		/// Invoice, client and pending balance are nullable so rows can be kept without a match.
		/// </summary>
		public Nullable<long> factura_id { get; set; }
		public bool cobrosImputados { get; set; }
		public Nullable<System.DateTime> fechaImputaCobros { get; set; }
		public Nullable<int> cliente_id { get; set; }
		public string nombreCliente { get; set; }
		public Nullable<long> numeroComprobante { get; set; }
		public Nullable<decimal> saldoPendiente { get; set; }
		public Nullable<System.DateTime> fechaFactura { get; set; }
		public Nullable<decimal> totalImputado { get; set; }
	}
}
