/*
 * Read view of a billing center: legal and trade names, tax data, certificate file and password,
 * point of sale, environment, last issued numbers per voucher letter, and payment service company
 * codes. Its one computed property builds a display name from three fields.
 */
using System;
using System.Web;

namespace DalveDor.Common.Entities.DTOs
{
	public class VIEW_CentrosDeFacturacion_DTO
	{
		public int id { get; set; }
		public string razonSocial { get; set; }
		public string nombreDeFantasia { get; set; }
		public string fechaInicioActividades { get; set; }
		public string domicilio { get; set; }
		public string condicionIva { get; set; }
		public string cuit { get; set; }
		public string emailEmpresa { get; set; }
		public string sitioWebEmpresa { get; set; }
		public string telefonos { get; set; }
		public string nombreArchivoCertificado { get; set; }
		public int tipoFacturacion_ids { get; set; }
		public string tipoDeFacturacion { get; set; }
		public string passwordCertificado { get; set; }
		public string puntoDeVenta { get; set; }
		public string entorno { get; set; }
		public bool activo { get; set; }
		public string archivoLogo { get; set; }
		/// <summary>
		/// Last issued numbers per voucher kind and letter; each is nullable, so a center may have
		/// none yet.
		/// </summary>
		public Nullable<long> ultimoFacturaA { get; set; }
		public Nullable<long> ultimoFacturaB { get; set; }
		public Nullable<long> ultimoFacturaC { get; set; }
		public Nullable<long> ultimaNotaDeCreditoB { get; set; }
		public Nullable<long> ultimaNotaDeCreditoC { get; set; }
		public Nullable<long> ultimaNotaDeCreditoA { get; set; }
		public Nullable<long> ultimaNotaDeDebitoA { get; set; }
		public Nullable<long> ultimaNotaDeDebitoB { get; set; }
		public Nullable<long> ultimaNotaDeDebitoC { get; set; }
		public int codigoEmpresaRapipago { get; set; }
		public int codigoEmpresaPagoMisCuentas { get; set; }
		public string ingresosBrutos { get; set; }
		public bool facturarTipoA { get; set; }
		public bool regimenAfiFacturapM { get; set; }

        public string nombreCentroDeFacturacion
        {
            get
            {
                // String concatenation treats null as empty, so razonSocial "X", nombreDeFantasia
                // null and tipoDeFacturacion "Y" give "X -  (Y)" with two spaces.
                return razonSocial + " - "  +   nombreDeFantasia + " (" + tipoDeFacturacion + ")";

            }
        }
	}
}
