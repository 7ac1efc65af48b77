/*
 * Address form model: the ClienteDTO, the DomicilioDTO being edited, and the barrios and calles
 * lists for its selectors.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_EditDomicilio
    {
        public ClienteDTO ClienteModelo { get; set; }

        public DomicilioDTO DomicilioModelo { get; set; }

        public List<VIEW_BarriosDTO> Barrios { get; set; }

        public List<CalleDTO> Calles { get; set; }
    }
}
