/*
 * Page model holding the VisitasDelCliente rows, the ClienteDTO and a single RepartoDTO.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_EditReparto
    {
        public List<VIEW_ClientesXRepartos_DTO> VisitasDelCliente { get; set; }

        public ClienteDTO ClienteModelo { get; set; }

        public RepartoDTO RepartoModelo { get; set; }
    }
}
