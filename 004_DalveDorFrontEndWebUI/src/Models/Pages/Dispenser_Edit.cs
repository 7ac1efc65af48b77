/*
 * Holds a DispenserDTO next to a VIEW_Dispensers_DTO for the same edit page, plus four
 * ValoresTablasSateliteDTO lookup lists.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;


namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Dispenser_Edit
    {
        public DispenserDTO DispenserModelo { get; set; }

        /// <summary>
        /// A view-shaped record carried beside DispenserModelo and typed separately from it.
        /// </summary>
        public VIEW_Dispensers_DTO DispensersView { get; set; }

        public List<ValoresTablasSateliteDTO> Tipos_Dispensers { get; set; }

        public List<ValoresTablasSateliteDTO> Colores { get; set; }

        public List<ValoresTablasSateliteDTO> Codigos_Marcas_Dispensers { get; set; }

        public List<ValoresTablasSateliteDTO> Tipos_Contratos_Dispensers { get; set; }
            
    }
}
