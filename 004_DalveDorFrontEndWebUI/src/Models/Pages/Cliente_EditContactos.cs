/*
 * Page model pairing a ClienteDTO with contact rows of type VIEW_DatosDeContactosDeClientes_DTO.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_EditContactos
    {

        public ClienteDTO ClienteModelo { get; set; }

        public List<VIEW_DatosDeContactosDeClientes_DTO> ContactosModelo { get; set; }

    }
}
