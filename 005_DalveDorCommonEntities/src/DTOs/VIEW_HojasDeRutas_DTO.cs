/*
 * Holds one hoja de ruta with its money totals, state, vehicle and driver, plus an optional list
 * of its clients, as a plain data object. Every total is assigned by the caller; the class adds or
 * subtracts nothing itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_HojasDeRutas_DTO
    {
        public long id { get; set; }
        public int reparto_id { get; set; }
        public string nombreReparto { get; set; }
        public int dia_ids { get; set; }
        public string dia { get; set; }
        public System.DateTime fechaRuta { get; set; }
        /// <summary>
        /// montoEfectivoDeclarado and the totals are independent decimals; a difference such as
        /// 1000.00 declared minus 950.00 collected is not produced here.
        /// </summary>
        public decimal montoEfectivoDeclarado { get; set; }
        public decimal diferenciaActual { get; set; }
        /// <summary>
        /// Two independent flags; nothing prevents both being true or ties them to
        /// estadoHojaDeRuta_ids.
        /// </summary>
        public bool eliminada { get; set; }
        public bool cerrada { get; set; }
        public decimal totalCobrosFacturas { get; set; }
        public decimal totalCobrosConsumos { get; set; }
        /// <summary>
        /// totalCobrado and diferencia are nullable, while diferenciaActual and the other totals
        /// are not; null means unknown, not zero.
        /// </summary>
        public Nullable<decimal> totalCobrado { get; set; }
        public decimal totalGastos { get; set; }
        public string descripcionMovil { get; set; }
        public string codigoIdentificacionDeMovil { get; set; }
        public string numeroTelefono { get; set; }
        public Nullable<int> movil_id { get; set; }
        public Nullable<decimal> diferencia { get; set; }
        public string estadoHojaDeRuta { get; set; }
        public int estadoHojaDeRuta_ids { get; set; }
        public string nombreRepartidor { get; set; }
        /// <summary>
        /// Nullable ids, so a route may have no driver or vehicle, and the matching name strings
        /// can then be null.
        /// </summary>
        public Nullable<int> repartidor_id { get; set; }
        public string codigoReparto { get; set; }
        public bool tieneAlarmas { get; set; }
        public Nullable<int> vehiculo_id { get; set; }
        public string nombreVehiculo { get; set; }
        /// <summary>
        /// List of VIEW_ClientesXHojaDeRuta_DTO, null until assigned; each entry carries its own
        /// hojaDeRuta_id that nothing here checks against id.
        /// </summary>
        public List<VIEW_ClientesXHojaDeRuta_DTO> Clientes { get; set; }
    }
}
