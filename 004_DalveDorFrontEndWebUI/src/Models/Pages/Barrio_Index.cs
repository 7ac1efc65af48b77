/*
 * Holds a Barrio_DTO, a CiudadDTO list and a separate list of VIEW_BarriosBuscar_DTO rows, and
 * every property starts null.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;


namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Barrio_Index
    {
        public Barrio_DTO BarrioModelo { get; set; }

        public List<CiudadDTO> Ciudades { get; set; }

        public List<VIEW_BarriosBuscar_DTO> ListaBuscarBarrios { get; set; }
    }
}
