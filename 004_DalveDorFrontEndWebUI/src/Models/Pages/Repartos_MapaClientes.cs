/*
 * Holds a route, its clients and a day id twice, once as the main set and once as the _Comparacion
 * set, so that two route sheets can sit in one model.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;


namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Repartos_MapaClientes
    {
        public List<RepartoDTO> Repartos { get; set; }

        public List<VIEW_ClientesXRepartos_DTO> ClientesHojaDeRuta { get; set; }

        public RepartoDTO RepartoModelo { get; set; }

        public int DiaId { get; set; }

        /// <summary>
        /// Each _Comparacion property mirrors the one without the suffix and has the same type.
        /// </summary>
        public List<VIEW_ClientesXRepartos_DTO> ClientesHojaDeRuta_Comparacion { get; set; }

        public RepartoDTO RepartoModelo_Comparacion { get; set; }

        public int DiaId_Comparacion { get; set; }
    }
}
