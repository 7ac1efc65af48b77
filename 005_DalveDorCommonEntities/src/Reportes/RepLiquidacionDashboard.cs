/*
 * Shapes a settlement dashboard of shortages and surpluses per hoja de ruta. Both item kinds share
 * route, repartidor, date and hojaDeRuta_id fields through the base class. An article row has one
 * faltante/sobrante pair, while a container row has three, for llenos, vacios and fallados. Detail
 * lists and summary lists use the same types.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.Reportes
{
    public class RepLiquidacioItemBaseArticuloEnvase
    {
        public int articulo_id { get; set; }
        public string articulo { get; set; }
        public int repartidor_id { get; set; }
        public string repartidor { get; set; }
        public int reparto_id { get; set; }
        public string reparto { get; set; }
        public DateTime fecha { get; set; }
        public long hojaDeRuta_id { get; set; }
    }

    public class RepLiquidacioArticulo: RepLiquidacioItemBaseArticuloEnvase
    {
        /// <summary>
        /// Creating the result up front means resultado is not null right after construction, so
        /// callers can add to its counts directly; both counts start at 0.
        /// </summary>
        public RepLiquidacioArticulo()
        {
            resultado = new ResultadoItemArticuloEnvase();
        }

        public ResultadoItemArticuloEnvase resultado { get; set; }
    }

    public class RepLiquidacioEnvase : RepLiquidacioItemBaseArticuloEnvase
    {
        /// <summary>
        /// Same for all three container results, so each starts as a pair of zero counts.
        /// </summary>
        public RepLiquidacioEnvase()
        {
            llenos = new ResultadoItemArticuloEnvase();
            vacios = new ResultadoItemArticuloEnvase();
            fallados = new ResultadoItemArticuloEnvase();
        }

        public ResultadoItemArticuloEnvase llenos { get; set; }
        public ResultadoItemArticuloEnvase vacios { get; set; }
        public ResultadoItemArticuloEnvase fallados { get; set; }
    }

    public class ResultadoItemArticuloEnvase
    {
        public int cantidadFaltante { get; set; }
        public int cantidadSobrante { get; set; }
    }

    public class RepLiquidacionDashboard
    {
        public List<RepLiquidacioArticulo> itemsArticulos { get; set; }
        public List<RepLiquidacioEnvase> itemsEnvases { get; set; }
        public List<RepLiquidacioArticulo> resumenArticulos { get; set; }
        public List<RepLiquidacioEnvase> resumenEnvases { get; set; }
    }
}
