/*
 * Gathers what a dispenser-creation page needs in one object: a DispenserDTO, six separate
 * ValoresTablasSateliteDTO lookup lists, a VIEW_Clientes_DTO list and a suggested internal number.
 * The lookup lists share one element type, so only the property name tells them apart.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;


namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Dispenser_Create
    {
        public DispenserDTO DispenserModelo { get; set; }

        public List<ValoresTablasSateliteDTO> Colores { get; set; }

        public List<ValoresTablasSateliteDTO> Tipos_Dispensers { get; set; }

        public List<ValoresTablasSateliteDTO> Codigos_Marcas_Dispensers { get; set; }

        public List<ValoresTablasSateliteDTO> Tipos_Contratos_Dispensers { get; set; }

        public List<ValoresTablasSateliteDTO> Estados_Dispensers { get; set; }

        public List<ValoresTablasSateliteDTO> CondicionesDeDispensers { get; set; }

        public List<VIEW_Clientes_DTO> Clientes { get; set; }

        /// <summary>
        /// Kept as a string, so the suggested number travels as text rather than as a numeric
        /// value.
        /// </summary>
        public string NumeroInternoSugerido { get; set; }
    }
}
