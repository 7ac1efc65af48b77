/*
 * Holds one route's RepartoDTO, the list of all routes, a day id, and two
 * VIEW_ClientesXRepartos_DTO lists that split clients into unassigned and on the route sheet.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;


namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Repartos_ConfigurarRuta
    {
        public List<VIEW_ClientesXRepartos_DTO> ClientesSinAsignar { get; set; }

        public List<VIEW_ClientesXRepartos_DTO> ClientesHojaDeRuta { get; set; }

        public RepartoDTO RepartoModelo { get; set; }

        public List<RepartoDTO> Repartos {get; set;}

        public int DiaId { get; set; }
    }
}
