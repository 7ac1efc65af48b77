/*
 * Describes one billing process for a client. It holds a state code, a historial text, flags for
 * billing abonos and AFIP, and optional process and consumption date ranges, plus links to an
 * ajuste or ventaInvidividual.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
   public class ProcesosFacturacion_DTO
    {
       public long id { get; set; }
       public DateTime? fechaFin { get; set; }
       public int estadoProcesoFacturacion_ids { get; set; }
       public string historial { get; set; }
       public DateTime? fechaInicioConsumos { get; set; }
       public DateTime? fechaFinConsumos { get; set; }
       public int cliente_id { get; set; }
       public bool facturarAbonos { get; set; }
       /// <summary>
       /// fechaInicio and fechaFin are both nullable, while cliente_id is not, so a process record
       /// can exist with neither date set.
       /// </summary>
       public DateTime? fechaInicio { get; set; }
       public bool facturarAfip { get; set; }
       public int tipoAccionProceso_ids { get; set; }
       public long? ajusteFacturacion_id { get; set; }
       public long? ventaInvidividual_id { get; set; }
    }
}
