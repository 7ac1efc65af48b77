/*
 * Carries a snapshot of a bulk billing run: client counts, run state, start and end times, and
 * three free-text messages.
 */
using System;
namespace DalveDor.Common.Entities.BusinessEntities
{
    public class AvanceDeProcesoDeFacturacion
    {
        public DateTime fechaProceso { get; set; }
        public DateTime fechaFacturacion { get; set; }
        public int totalClientes { get; set; }        
        public int totalProcesados { get; set; }
        public int exitosos { get; set; }
        public int errores { get; set; }
        public EstadosProcesoMasivoDeFacturacion estado { get; set; }
        public DateTime horaInicio { get; set; }
        /// <summary>
        /// Nullable, unlike horaInicio, so a run without an end time can leave it null.
        /// </summary>
        public DateTime? horaFin { get; set; }
        public string mensaje1 { get; set; }
        public string mensaje2 { get; set; }
        public string mensaje3 { get; set; }
    }
}
