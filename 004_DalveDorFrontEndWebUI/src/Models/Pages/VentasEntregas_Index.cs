/*
 * Holds the lists of delivery users and routes, a date range, and the selected route id and user
 * id.
 */
using System;
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;
 

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class VentasEntregas_Index
    {
        public List<View_UsuariosXRol_DTO> Repartidores { get; set; }

        public List<RepartoDTO> Repartos { get; set; }

        public DateTime FechaDesde { get; set; }

        public DateTime FechaHasta { get; set; }

        /// <summary>
        /// Both selected ids are plain ints, so they default to 0 when not set.
        /// </summary>
        public int Reparto_id { get; set; }

        public int Repartidor_id { get; set; }

    }
}
