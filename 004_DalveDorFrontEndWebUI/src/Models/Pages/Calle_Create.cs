/*
 * Pairs the CalleDTO being created with a list of CiudadDTO entries, and both start null.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;
 

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Calle_Create
    {
        public CalleDTO CalleModelo { get; set; }

        public List<CiudadDTO> Ciudades { get; set; }
    }
}
