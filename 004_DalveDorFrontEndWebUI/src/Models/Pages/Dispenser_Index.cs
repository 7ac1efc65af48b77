/*
 * Bundles a DispenserDTO, six ValoresTablasSateliteDTO lookup lists, a client list and the
 * dispenser rows of a search into one object.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;


namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Dispenser_Index
    {
        public DispenserDTO DispenserModelo { get; set; }

        public List<ValoresTablasSateliteDTO> Tipos_Dispensers { get; set; }

        public List<ValoresTablasSateliteDTO> Codigos_Marcas_Dispensers { get; set; }

        public List<ValoresTablasSateliteDTO> Tipos_Contratos_Dispensers { get; set; }

        public List<ValoresTablasSateliteDTO> Estados_Dispensers { get; set; }

        public List<ValoresTablasSateliteDTO> Ubicaciones_Dispensers { get; set; }

        public List<ValoresTablasSateliteDTO> Condiciones_Dispensers { get; set; }

        public List<VIEW_Clientes_DTO> Clientes { get; set; }

        /// <summary>
        /// Search rows are VIEW_Dispensers_DTO, a different type from DispenserModelo.
        /// </summary>
        public List<VIEW_Dispensers_DTO> ListaBuscarDispensers { get; set; }
    }
}
