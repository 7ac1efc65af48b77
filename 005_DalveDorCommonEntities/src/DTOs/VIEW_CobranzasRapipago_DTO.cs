/*
 * Header of one Rapipago settlement file: settlement number and date, upload and application data,
 * record count, settled total, commission totals and its detail rows. Like the Pago Mis Cuentas
 * header, it stores totals as given without summing the details.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace DalveDor.Common.Entities.DTOs
{
	public class VIEW_CobranzasRapipago_DTO
	{
		public long id { get; set; }
		public System.DateTime fechaDeRendicion { get; set; }
		public long nroRendicion { get; set; }
		public System.DateTime fechaSubido { get; set; }
		public int usuarioSube_id { get; set; }
		/// <summary>
		/// The application date and user are nullable, so a settlement can be stored before its
		/// payments are applied.
		/// </summary>
		public Nullable<System.DateTime> fechaImputaCobros { get; set; }
		public Nullable<int> usuarioImputaCobros_id { get; set; }
		public string nombreArchivoEnServer { get; set; }
		public int cantidadRegistros { get; set; }
		public decimal totalImporteRendido { get; set; }
		public decimal acumuladoDeComisionesADevengar { get; set; }
		public decimal totalImporteComisionesCobradas { get; set; }
		public decimal totalComisionesADevengarAEmpresa { get; set; }
		public bool cobrosImputados { get; set; }
		public bool eliminado { get; set; }
		public string usuarioSube { get; set; }
		public string usuarioImputa { get; set; }
		public List<VIEW_DetalleCobranzaRapipago_DTO> Detalles { get; set; }
	}
}
