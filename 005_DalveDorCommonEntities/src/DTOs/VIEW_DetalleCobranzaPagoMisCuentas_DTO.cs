/*
 * One payment row from a Pago Mis Cuentas file, holding the payment data from the file and the
 * matched invoice and client data. Its link to the header is cobranzasPagoMisCuentas, a long id
 * rather than an object.
 */
using System;
using System.Web;

namespace DalveDor.Common.Entities.DTOs
{
	public class VIEW_DetalleCobranzaPagoMisCuentas_DTO
	{
		public long id { get; set; }
		public string nroReferencia { get; set; }
		public long idFactura { get; set; }
		public System.DateTime fechaVencimientoFactura { get; set; }
		public System.DateTime fechaAplicacion { get; set; }
		public decimal importe { get; set; }
		public int codigoMovimiento { get; set; }
		public System.DateTime fechaAcreditacion { get; set; }
		public string canalDePago { get; set; }
		public string nroControl { get; set; }
		public string codigoProvincia { get; set; }
		public long cobranzasPagoMisCuentas { get; set; }
		public bool cobrosImputados { get; set; }
		public Nullable<System.DateTime> fechaImputaCobros { get; set; }
		/// <summary>
		/// Client and invoice fields are nullable, so a row can exist without a matched client or
		/// invoice.
		/// </summary>
		public Nullable<int> cliente_id { get; set; }
		public Nullable<long> numeroComprobante { get; set; }
		public Nullable<decimal> saldoPendiente { get; set; }
		public Nullable<System.DateTime> fechaFactura { get; set; }
		public decimal totalImputado { get; set; }
		public string mensajeError { get; set; }
		public string nombreCliente { get; set; }
	}
}
