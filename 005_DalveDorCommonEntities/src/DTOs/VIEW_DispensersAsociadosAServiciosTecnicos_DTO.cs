/*
 * Holds one dispenser linked to a technical service as a plain data object: identification, type
 * and brand, current client, status, contract, location and condition, lifecycle dates,
 * sanitization schedule, and an optional maintenance record. Nothing here computes the schedule or
 * checks that the fields agree with each other.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_DispensersAsociadosAServiciosTecnicos_DTO
    {
        /// <summary>
        /// id is an int, while dispensersAsociadosAServicioTecnico_id and servicioTecnico_id are
        /// longs, so do not treat them as interchangeable.
        /// </summary>
        public int id { get; set; }
        public int tipoDeAccion_ids { get; set; }
        public string motivoDeAsociacion { get; set; }
        public long servicioTecnico_id { get; set; }
        public string numeroSerie { get; set; }
        public string numeroInterno { get; set; }
        public int tipoDispenser_ids { get; set; }
        public string tipoDispenser { get; set; }
        public int codigoMarca { get; set; }
        public string nombreCliente { get; set; }
        /// <summary>
        /// Three separate nullable client ids; nothing requires them to match each other or to be
        /// set together.
        /// </summary>
        public Nullable<int> clienteActual_id { get; set; }
        /// <summary>
        /// Each current-state _ids int has a display string that is filled independently.
        /// </summary>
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
        /// All lifecycle dates are nullable; null means no date was provided.
        /// </summary>
        public Nullable<System.DateTime> fechaDeNuevo { get; set; }
        public Nullable<System.DateTime> fechaDeCompra { get; set; }
        public Nullable<System.DateTime> fechaUltimaReparacion { get; set; }
        public Nullable<System.DateTime> fechaUltimaRestauracion { get; set; }
        public Nullable<System.DateTime> fechaInstalacionCliente { get; set; }
        /// <summary>
        /// The identifier contains a non-ASCII character; name-based serializers and mappers must
        /// match it exactly.
        /// </summary>
        public Nullable<System.DateTime> fechaUltimaSanitización { get; set; }
        /// <summary>
        /// Two schedules coexist: a non-nullable month count and an optional per-client day count,
        /// chosen by sanitizacionPorCliente.
        /// </summary>
        public int mesesEntreSanitizaciones { get; set; }
        public bool sanitizacionPorCliente { get; set; }
        public Nullable<int> diasEntreSanitizacionesPorCliente { get; set; }
        /// <summary>
        /// fechaProximaSanitizacion is stored, not calculated here from fechaUltimaSanitización and
        /// either interval.
        /// </summary>
        public Nullable<System.DateTime> fechaProximaSanitizacion { get; set; }
        public long dispensersAsociadosAServicioTecnico_id { get; set; }
        public bool deCliente { get; set; }
        /// <summary>
        /// The reference is null by default, so check it before reading members of
        /// VIEW_MantenimientosDispensers_DTO.
        /// </summary>
        public VIEW_MantenimientosDispensers_DTO mantenimientoAsociado { get; set; }
        
    }
}
