/*
 * Pairs the Barrio_DTO being created with a list of CiudadDTO entries, and both start null.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;


namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Barrio_Create
    {
        public Barrio_DTO BarrioModelo { get; set; }

        public List<CiudadDTO> Ciudades { get; set; }
    }
}
