/*
 * Page model pairing a ClienteDTO with a list of AbonosClienteDTO entries.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_EditAbono
    {


        public ClienteDTO ClienteModelo { get; set; }

        public List<AbonosClienteDTO> AbonosClientes { get; set; }
    }
}
