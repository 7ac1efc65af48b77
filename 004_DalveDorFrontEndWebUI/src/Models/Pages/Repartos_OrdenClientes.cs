/*
 * Wraps a single list of VIEW_Repartos_DTO rows.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;
 

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Repartos_OrdenClientes
    {
        public List<VIEW_Repartos_DTO> Repartos { get; set; }
        
    }
}
