/*
 * Shapes a visits-and-actions report per hoja de ruta. The top-level class repeats the same
 * counters and percentages found in each RegistroRepGestiones row, and also holds those rows both
 * per date and per periodo. The percentages are plain stored decimals, not derived from the counts
 * here, so whoever fills a row must keep them consistent with its counters.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.Reportes {
    public class RepGestionesPorHojaDeRuta {
        public List<RegistroRepGestiones> registros { get; set; }
        public List<RegistroRepGestiones> registrosPorPeriodo { get; set; }

        /// <summary>
        /// These counters mirror the per-row ones field for field, so rows can be summed into them
        /// name by name.
        /// </summary>
        public int cantidadClientes { get; set; }
        public int cantidadVisitados { get; set; }
        public int cantidadNoVisitados { get; set; }
        public int cantidadConGestiones { get; set; }
        public int cantidadSinGestiones { get; set; }
        public int cantidadAusentes { get; set; }
        public int cantidadConEntregas { get; set; }
        public int cantidadConEnvases { get; set; }
        public int cantidadConCobros { get; set; }
        public int cantidadConDevoluciones { get; set; }
        public decimal porcVisitados { get; set; }
        public decimal porcAusentes { get; set; }
        public decimal porcConGestiones { get; set; }
        public decimal porcConGestionesSobreTotal { get; set; }
    }

    public class RegistroRepGestiones {
        public string periodo { get; set; }
        public DateTime fecha { get; set; }
        public string nombreReparto { get; set; }
        public int reparto_id { get; set; }
        /// <summary>
        /// Nullable: a row may lack a repartidor while reparto_id is always set.
        /// </summary>
        public int? repartidor_id { get; set; }
        public string repartidor { get; set; }

        public int cantidadClientes { get; set; }
        public int cantidadVisitados { get; set; }
        public int cantidadNoVisitados { get; set; }
        public int cantidadConGestiones { get; set; }
        public int cantidadSinGestiones { get; set; }
        public int cantidadAusentes { get; set; }
        public int cantidadConEntregas { get; set; }
        public int cantidadConEnvases { get; set; }
        public int cantidadConCobros { get; set; }
        public int cantidadConDevoluciones { get; set; }
        public decimal porcVisitados { get; set; }
        public decimal porcAusentes { get; set; }
        public decimal porcConGestiones { get; set; }
        public decimal porcConGestionesSobreTotal { get; set; }
    }
}
