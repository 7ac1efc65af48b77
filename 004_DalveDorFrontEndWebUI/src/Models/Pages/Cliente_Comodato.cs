/*
 * Page model for a client's comodatos. Active and non-active entries are kept in two separate
 * lists next to the ClienteDTO.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_Comodato
    {

        public ClienteDTO ClienteModelo { get; set; }

        public List<VIEW_ComodatosXCliente_DTO> ComodatosDelCliente_Activos { get; set; }

        public List<VIEW_ComodatosXCliente_DTO> ComodatosDelCliente_NoActivos { get; set; }
    }
}
