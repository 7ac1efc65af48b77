/*
 * Pairs the ValoresTablasSateliteDTO under edit with the list of TablasSatelite_DTO tables.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;


namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class TablasSatelites_Edit
    {
        public ValoresTablasSateliteDTO ValoresModelo { get; set; }

        public List<TablasSatelite_DTO> TablasSatelites { get; set; }
    }
}
