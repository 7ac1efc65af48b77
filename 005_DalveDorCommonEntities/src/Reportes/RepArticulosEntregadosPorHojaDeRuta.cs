/*
 * Shapes a report of quantities delivered per article per hoja de ruta. Flat
 * ItemRepArticulosEntregadosPorHojaDeRutaDto rows carry article, route, repartidor, date and
 * periodo together. The nested classes split that into RegistroRepArticuloEntregado rows, each
 * with per-article quantities, plus overall totales and an articulos list that supplies names and
 * internal codes. CantidadEntregadaPorArticulo refers to an article only by articulo_id, so its
 * name needs a lookup in articulos.
 */
using System;
using System.Collections.Generic;
using DalveDor.Common.Entities.Reportes;

namespace DalveDor.Common.Entities.Reportes
{
    public class RepArticulosEntregadosPorHojaDeRuta
    {
        public List<RegistroRepArticuloEntregado> registros { get; set; }
        public List<RegistroRepArticuloEntregado> registrosPorPeriodo { get; set; }
        public List<CantidadEntregadaPorArticulo> totales { get; set; }
        public List<ItemArticulo> articulos { get; set; }
    }

    public class RegistroRepArticuloEntregado
    {
        public string periodo { get; set; }
        public DateTime fecha { get; set; }
        public string nombreReparto { get; set; }
        public int reparto_id { get; set; }
        /// <summary>
        /// Nullable, so a row may have no repartidor while reparto_id is always present.
        /// </summary>
        public int? repartidor_id { get; set; }
        public string repartidor { get; set; }
        public List<CantidadEntregadaPorArticulo> cantidades { get; set; }
    }

    public class CantidadEntregadaPorArticulo
    {
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
    }

    public class ItemArticulo {
        public int articulo_id { get; set; }
        public string nombreArticulo { get; set; }
        public string codigoInterno { get; set; }
    }

    public class ItemRepArticulosEntregadosPorHojaDeRutaDto
    {
        public long id { get; set; }
        public int articulo_id { get; set; }
        public string nombreArticulo { get; set; }
        public string codigoInterno { get; set; }
        public int cantidad { get; set; }
        public decimal precio { get; set; }
        public string nombreReparto { get; set; }
        public DateTime fechaRuta { get; set; }
        public string periodo { get; set; }
        public int reparto_id { get; set; }
        public int? repartidor_id { get; set; }
        public string repartidor { get; set; }
    }
}
