/*
 * Header of one uploaded Pago Mis Cuentas collection file: record count, total amount, who
 * uploaded it and when, whether payments were applied and by whom, and its detail rows.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace DalveDor.Common.Entities.DTOs
{
	public class VIEW_CobranzasPagoMisCuentas_DTO
	{
		public long id { get; set; }
		public System.DateTime fechaDeArchivo { get; set; }
		public int cantidadRegistros { get; set; }
		public decimal importeTotal { get; set; }
		public System.DateTime fechaSubido { get; set; }
		public int usuarioSube_id { get; set; }
		public Nullable<System.DateTime> fechaImputaCobros { get; set; }
		public Nullable<int> usuarioImputaCobros_id { get; set; }
		public string nombreArchivoEnServer { get; set; }
		public bool eliminado { get; set; }
		public bool cobrosImputados { get; set; }
		public string usuarioSube { get; set; }
		public string usuarioImputa { get; set; }
		/// <summary>
		/// Detail rows live in this list; nothing here checks that they match cantidadRegistros or
		/// importeTotal.
		/// </summary>
		public List<VIEW_DetalleCobranzaPagoMisCuentas_DTO> Detalles { get; set; }
	}
}
