/*
 * Holds a load plan header and its lines per article and per route, each line keeping a calculated
 * and a final quantity.
 */
using System;
using System.Collections.Generic;
namespace DalveDor.Common.Entities.DTOs
{
    public class PlanificacionDeCarga_DTO
    {
        public long id { get; set; }
        public System.DateTime fechaDeCarga { get; set; }
        public decimal factor { get; set; }
        public System.DateTime fechaDeGeneracion { get; set; }
        public int usuarioGenera_id { get; set; }
        /// <summary>
        /// With no access modifier these two lists are private to the class and cannot be reached
        /// by outside code.
        /// </summary>
        List<DateTime> Fechas { get; set; }
        List<VIEW_ArticulosXPlanificacionDeCarga_DTO> Articulos { get; set; }
    }

    public class ArticulosXPlanificacionDeCarga_DTO
    {
        public long id { get; set; }
        public long planificacion_id { get; set; }
        public int articulo_id { get; set; }
        public int reparto_id { get; set; }
        public int cantidadCalculada { get; set; }
        public int cantidadFinal { get; set; }
    }
}
