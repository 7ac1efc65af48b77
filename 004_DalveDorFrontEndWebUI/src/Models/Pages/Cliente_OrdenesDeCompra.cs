/*
 * Holds one ClienteDTO and two lists of VIEW_OrdenesDeCompra_DTO rows, with active and inactive
 * orders kept in separate properties.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;
 

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_OrdenesDeCompra
    {
        public ClienteDTO ClienteModelo { get; set; }

        public List<VIEW_OrdenesDeCompra_DTO> OrdenesDeCompra_Activas { get; set; }

        public List<VIEW_OrdenesDeCompra_DTO> OrdenesDeCompra_Inactivas { get; set; }
    }
}
