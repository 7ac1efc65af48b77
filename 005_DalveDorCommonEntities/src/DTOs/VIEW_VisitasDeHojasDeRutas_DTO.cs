/*
 * A route-sheet visit view row combining the sheet (delivery, day, date, state, closed flag,
 * driver) with the client visit (id, name, time, coordinates, address) and per-kind activity
 * flags.
 */
using System;
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_VisitasDeHojasDeRutas_DTO
    {
        public long hojaDeRuta_id { get; set; }
        public int cliente_id { get; set; }
        /// <summary>
        /// The activity flags are nullable bools, so each has three states: true, false or null.
        /// </summary>
        public Nullable<bool> esVisitado { get; set; }
        public Nullable<bool> esVentaEntrega { get; set; }
        public Nullable<bool> esCobroConsumos { get; set; }
        public Nullable<bool> esCobroFacturas { get; set; }
        public Nullable<bool> esEnvases { get; set; }
        public Nullable<bool> esDevoluciones { get; set; }
        public Nullable<bool> esAusente { get; set; }
        /// <summary>
        /// orden and esVentaExtra are non-nullable, unlike the activity flags.
        /// </summary>
        public int orden { get; set; }
        public bool esVentaExtra { get; set; }
         public Nullable<int> reparto_id { get; set; }
         public string nombreReparto { get; set; }
         public string dia { get; set; }
         public Nullable<int> dia_ids { get; set; }
         public Nullable<System.DateTime> fechaRuta { get; set; }
         public Nullable<bool> cerrada { get; set; }
        public string nombreRepartidor { get; set; }

        public string estadoHojaDeRuta { get; set; }
        /// <summary>
        /// State kept both as text and as a nullable code.
        /// </summary>
        public Nullable<int> estadoHojaDeRuta_ids { get; set; }

        /// <summary>
        /// A long id distinct from hojaDeRuta_id and cliente_id.
        /// </summary>
        public long id { get; set; }
        public string nombreCliente { get; set; }
        public Nullable<System.DateTime> fechaHora { get; set; }
        public string altitud { get; set; }
        public string longitud { get; set; }
        public string domicilioCompleto { get; set; }

        public Nullable<bool> liquidada { get; set; }
    }
}
