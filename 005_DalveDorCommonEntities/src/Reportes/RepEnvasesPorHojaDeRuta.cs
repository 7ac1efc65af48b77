/*
 * Shapes a container movements report per hoja de ruta, built like the delivered-articles report.
 * It has flat REPObtenerEnvasesPorHojaDeRutaDto rows, RegistroRepEnvase rows per route and period
 * with per-article counters, overall totales and an articulos lookup.
 * AgrupadorDeCantidadesDeEnvases keeps five separate counters per articulo_id, so rows and totals
 * are combined counter by counter.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.Reportes {
    public class RepEnvasesPorHojaDeRuta {
        public List<ItemArticulo> articulos { get; set; }
        public List<RegistroRepEnvase> registros { get; set; }
        public List<RegistroRepEnvase> registrosPorPeriodo { get; set; }
        public List<AgrupadorDeCantidadesDeEnvases> totales { get; set; }
    }

    public class RegistroRepEnvase {
        public string periodo { get; set; }
        public DateTime fecha { get; set; }
        public string nombreReparto { get; set; }
        public int reparto_id { get; set; }
        public int? repartidor_id { get; set; }
        public string repartidor { get; set; }
        public List<AgrupadorDeCantidadesDeEnvases> cantidades { get; set; }
    }

    /// <summary>
    /// One counter set per articulo_id. All counters are ints that start at 0, so a kind of
    /// movement that did not occur reads 0 rather than missing.
    /// </summary>
    public class AgrupadorDeCantidadesDeEnvases {
        public int articulo_id { get; set; }
        public int prestados { get; set; }
        public int devueltos { get; set; }
        public int relevados { get; set; }
        public int solicitudesStockAlta { get; set; }
        public int solicitudesStockBaja { get; set; }
    }

    public class REPObtenerEnvasesPorHojaDeRutaDto {
        public long id { get; set; }
        public string codigoInterno { get; set; }
        public string nombreArticulo { get; set; }
        public bool controlableEnPlaya { get; set; }
        public string evento { get; set; }
        public string motivoSolicitudStock { get; set; }
        /// <summary>
        /// Nullable, unlike tipoEvento_ids, so rows without a stock-request reason carry null here.
        /// </summary>
        public int? motivoSolicitudDeStock_ids { get; set; }
        public int tipoEvento_ids { get; set; }
        public int cantidad { get; set; }
        public DateTime fechaRuta { get; set; }
        public long hojaDeRuta_id { get; set; }
        public string periodo { get; set; }
        public string nombreApellido { get; set; }
        public int? repartidor_id { get; set; }
        public int reparto_id { get; set; }
        public string nombreReparto { get; set; }
    }
}
