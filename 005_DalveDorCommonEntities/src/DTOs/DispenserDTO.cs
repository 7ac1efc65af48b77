/*
 * Carries one dispenser record as public auto-properties with no logic; the System import supplies
 * Nullable for the optional client, abono and date fields.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class DispenserDTO
    {
        public int id { get; set; }
        public string numeroInterno { get; set; }
        public string numeroSerie { get; set; }
        public int tipoDispenser_ids { get; set; }
        public int codigoCarcaDispenser_ids { get; set; }
        public string marcaDispenser { get; set; }
        public int tipoContratoActual_ids { get; set; }
        /// <summary>
        /// The client and abono links are nullable, so null can mark an absent link, unlike the
        /// plain int fields that read 0 when unset.
        /// </summary>
        public Nullable<int> clienteActual_id { get; set; }
        public string observaciones { get; set; }
        public int estadoDispenserActual_ids { get; set; }
        public bool eliminado { get; set; }
        public Nullable<long> abono_id { get; set; }
        public Nullable<int> clienteLocacion_id { get; set; }
        public Nullable<int> clienteFactura_id { get; set; }
        public int ubicacionActual_ids { get; set; }
        public int condicionActual_ids { get; set; }

        /// <summary>
        /// Each date here is nullable, so a missing date is null rather than DateTime.MinValue.
        /// </summary>
        public Nullable<System.DateTime> fechaDeNuevo { get; set; }
        public Nullable<System.DateTime> fechaDeCompra { get; set; }
        public Nullable<System.DateTime> fechaUltimaReparacion { get; set; }
        public Nullable<System.DateTime> fechaUltimaRestauracion { get; set; }
        public Nullable<System.DateTime> fechaInstalacionCliente { get; set; }
        
        public Nullable<System.DateTime> fechaUltimaSanitización { get; set; }
        /// <summary>
        /// The interval is kept in two forms: the month count is a plain int, and the per-client
        /// day count is nullable and sits beside the sanitizacionPorCliente flag.
        /// </summary>
        public int mesesEntreSanitizaciones { get; set; }
        public bool sanitizacionPorCliente { get; set; }
        public Nullable<int> diasEntreSanitizacionesPorCliente { get; set; }
        public Nullable<System.DateTime> fechaProximaSanitizacion { get; set; }
        public int color_ids { get; set; }

    }
}
