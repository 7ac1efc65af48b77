/*
 * Holds the current ClienteDTO, an optional visit id, the route list and a sale date.
 */
using System;
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class VentasEntregas_Create
    {
        public ClienteDTO ClienteActual { get; set; }

        /// <summary>
        /// Nullable long, so no visit is represented as null rather than 0.
        /// </summary>
        public long? Visita_id { get; set; }

        public List<RepartoDTO> Repartos { get; set; }

        public DateTime FechaVenta { get; set; }
    }
}
