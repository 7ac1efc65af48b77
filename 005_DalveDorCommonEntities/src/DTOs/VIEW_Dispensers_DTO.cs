/*
 * Dispenser view row that adds display strings beside the base dispenser's int references, plus a
 * nested list of maintenance rows; System.Collections.Generic supplies that List.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_Dispensers_DTO
    {
        public int id { get; set; }
        public string numeroSerie { get; set; }
        public string numeroInterno { get; set; }
        public int tipoDispenser_ids { get; set; }
        public string tipoDispenser { get; set; }
        /// <summary>
        /// This brand code is named codigoMarca, while DispenserDTO has codigoCarcaDispenser_ids;
        /// the names do not match.
        /// </summary>
        public int codigoMarca { get; set; }
        public string nombreCliente { get; set; }
        /// <summary>
        /// clienteActual_id, clienteLocacion_id and clienteFactura_id are separate nullable links,
        /// so each can be null on its own.
        /// </summary>
        public Nullable<int> clienteActual_id { get; set; }
        public int estadoDispenserActual_ids { get; set; }
        public string estadoDispenser { get; set; }
        public int tipoContratoActual_ids { get; set; }
        public string tipoContrato { get; set; }
        public Nullable<long> abono_id { get; set; }
        public Nullable<int> clienteLocacion_id { get; set; }
        public Nullable<int> clienteFactura_id { get; set; }
        public string marcaDispenser { get; set; }
        public string ubicacionActual { get; set; }
        public int ubicacionActual_ids { get; set; }
        public string condicionActual { get; set; }
        public int condicionActual_ids { get; set; }

        /// <summary>
        /// All dates are nullable DateTime, so an unknown date is null.
        /// </summary>
        public Nullable<System.DateTime> fechaDeNuevo { get; set; }
        public Nullable<System.DateTime> fechaDeCompra { get; set; }
        public Nullable<System.DateTime> fechaUltimaReparacion { get; set; }
        public Nullable<System.DateTime> fechaUltimaRestauracion { get; set; }
        public Nullable<System.DateTime> fechaInstalacionCliente { get; set; }
       
        public Nullable<System.DateTime> fechaUltimaSanitización { get; set; }
        public int mesesEntreSanitizaciones { get; set; }
        public bool sanitizacionPorCliente { get; set; }
        public Nullable<int> diasEntreSanitizacionesPorCliente  { get; set; }
        public Nullable<System.DateTime> fechaProximaSanitizacion { get; set; }
        public string color { get; set; }
        public int color_ids { get; set; }
        /// <summary>
        /// fechaUltimoCambioDeEstado has no counterpart in DispenserDTO.
        /// </summary>
        public Nullable<System.DateTime> fechaUltimoCambioDeEstado { get; set; }

        /// <summary>
        /// mantenimientos has no initializer, so it is null until assigned, and iterating it while
        /// null throws NullReferenceException.
        /// </summary>
        public List<VIEW_MantenimientosDispensers_DTO> mantenimientos {get;set;}

    }
}
