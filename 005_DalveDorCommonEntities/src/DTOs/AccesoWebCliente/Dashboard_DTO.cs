/*
 * Gathers what a client dashboard shows: the client record, four balance figures, the count of
 * owed vouchers, and lists of period consumptions, available articles, comodatos and container
 * loans.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs.AccesoWebCliente
{
    public class Dashboard
    {
        public VIEW_Clientes_DTO cliente { get; set; }
        /// <summary>
        /// saldoActual, saldoComprobantes, creditoAFavor and saldoConsumoActual are stored
        /// independently; nothing here derives one from the others.
        /// </summary>
        public decimal saldoActual { get; set; }
        public decimal saldoComprobantes { get; set; }
        public decimal creditoAFavor { get; set; }
        public decimal saldoConsumoActual { get; set; }
        public int cantidadComprobantesAdeudados { get; set; }

        public List<ConsumoDelPeriodo> consumosDelPeriodo { get; set; }

        public List<ArticuloDisponible> articulosDisponibles { get; set; }

        public List<Comodato> comodatos { get; set; }

        public List<PrestamoDeEnvase> prestamosDeEnvases { get; set; }
    }

    /// <summary>
    /// Per-article allowance; cantidad, consumidos, disponibles and excedentes are separate fields
    /// with no computed link, so whoever fills them must keep them consistent.
    /// </summary>
    public class ArticuloDisponible
    {
        public string articulo { get; set; }
        public int cantidad { get; set; }
        public int consumidos { get; set; }
        public int disponibles { get; set; }
        public int excedentes { get; set; }
        public decimal precio { get; set; }
        public DateTime vencimiento { get; set; }

    }

    /// <summary>
    /// Consumption of the current period, one entry a consumption.
    /// </summary>
    public class ConsumoDelPeriodo
    {
    }

    public class Comodato
    {
        public string cliente { get; set; }
        public string articulo { get; set; }
        public int cantidad { get; set; }
    }



    /// <summary>
    /// A container loan; devuelta and adeudada are stored as given, not derived from cantidad.
    /// </summary>
    public class PrestamoDeEnvase
    {
        public string cliente { get; set; }

        public string articulo { get; set; }
        public int cantidad { get; set; }
        public int devuelta { get; set; }
        public int adeudada { get; set; }
        public DateTime fechaDePrestamo { get; set; }
    }
}
