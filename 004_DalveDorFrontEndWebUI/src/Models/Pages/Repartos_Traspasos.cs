/*
 * Holds an origin and a destination route side by side, each with its RepartoDTO, its client list
 * and a day, plus the full route list and a day id.
 */
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;


namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Repartos_Traspasos
    {
        public List<VIEW_ClientesXRepartos_DTO> Reparto_Origen { get; set; }

        public List<VIEW_ClientesXRepartos_DTO> Reparto_Destino { get; set; }

        public RepartoDTO RepartoOrigenModelo { get; set; }

        public RepartoDTO RepartoDestinoModelo { get; set; }

        /// <summary>
        /// The origin and destination days are strings, while DiaId is an int.
        /// </summary>
        public string Dia_Origen { get; set; }

        public string Dia_Destino { get; set; }

        public List<RepartoDTO> Repartos { get; set; }

        public int DiaId { get; set; }
    }
}
