/*
 * Page model pairing a ClienteDTO with the VIEW_Dispensers_DTO rows in DispensersCliente.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_EditDispensers
    {
        public ClienteDTO ClienteModelo { get; set; }

        public List<VIEW_Dispensers_DTO> DispensersCliente { get; set; }
    }
}
