/*
 * One customer row for the customer dashboard, combining identifiers, names of related lookups,
 * dates, equipment counts, balances and per-weekday values. Fields ending in _ids hold lookup ids
 * next to their readable text, such as tipoCliente_ids beside tipoCliente. Nullable fields keep
 * missing data apart from zero, so a customer with no condicionIva_ids or no fechaBaja reads null.
 */
using System;

namespace DalveDor.Common.Entities.Reportes
{
    public class RepClientesItem
    {
        public int cliente_id { get; set; }
        public string nombreCliente { get; set; }
        public int tipoCliente_ids { get; set; }
        public string tipoCliente { get; set; }
        public int estadoCliente_ids { get; set; }
        public string estadoCliente { get; set; }
        public int reparto_id { get; set; }
        public string nombreReparto { get; set; }
        public int promotor_id { get; set; }
        public string nombrePromotor { get; set; }
        public int? ciudad_id { get; set; }
        public string nombreCiudad { get; set; }
        public string domicilioCompleto { get; set; }
        public int? condicionIva_ids { get; set; }
        public string condicionIva { get; set; }
        public string zona { get; set; }
        public int zona_ids { get; set; }
        public DateTime? fechaBaja { get; set; }
        public DateTime fechaIngreso { get; set; }
        public DateTime? fechaUtlimaEntrega { get; set; }
        public int? clientePadre { get; set; }
        public int cantidadAbonos { get; set; }
        public int cantidadDispensers { get; set; }
        public decimal? consumosSinFacturar { get; set; }
        public decimal? saldoFacturas { get; set; }
        public decimal? creditoAFavor { get; set; }
        public decimal? saldoFinal { get; set; }
        /// <summary>
        /// The weekday fields here are nullable decimals, unlike the int? day fields in other
        /// report rows, so they can carry fractional values.
        /// </summary>
        public decimal? lunes { get; set; }
        public decimal? martes { get; set; }
        public decimal? miercoles { get; set; }
        public decimal? jueves { get; set; }
        public decimal? viernes { get; set; }
        public decimal? sabado { get; set; }
        public decimal? domingo { get; set; }
    }
}
