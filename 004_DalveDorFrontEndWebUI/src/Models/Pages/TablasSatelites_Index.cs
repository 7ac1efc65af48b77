/*
 * Holds a ValoresTablasSateliteDTO, the TablasSatelite_DTO list and a list of
 * ValoresTablasSateliteDTO search rows.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;


namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class TablasSatelites_Index
    {
        public ValoresTablasSateliteDTO ValoresModelo { get; set; }

        public List<TablasSatelite_DTO> TablasSatelites { get; set; }

        public List<ValoresTablasSateliteDTO> ListaBuscarValores { get; set; }
    }
}
