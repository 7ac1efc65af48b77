/*
 * View row of a client-specific article price, with an active flag and deactivation date, who
 * added it and when, a flag for mass price adjustments, and display names for client, article and
 * user.
 */
using System;
using System.Web;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_PrecioDeClienteDTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        public int articulo_id { get; set; }
        public decimal precio { get; set; }
        public bool activo { get; set; }
        public Nullable<System.DateTime> fechaInactivo { get; set; }
        public System.DateTime fechaAlta { get; set; }
        public int usuarioAlta_id { get; set; }
        public bool esAjusteMasivoDePrecios { get; set; }
        public string nombreCliente { get; set; }
        public string codigoInterno { get; set; }
        public string nombreArticulo { get; set; }
        public string usuario { get; set; }
    }
}
