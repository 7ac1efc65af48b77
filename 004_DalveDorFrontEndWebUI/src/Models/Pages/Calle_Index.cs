/*
 * Holds a CalleDTO, a CiudadDTO list and a list of VIEW_Calles_DTO rows, and all start null.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;
 

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Calle_Index
    {
        public CalleDTO CalleModelo { get; set; }

        public List<CiudadDTO> Ciudades { get; set; }

        public List<VIEW_Calles_DTO> ListaBuscarCalles { get; set; }
    }
}
