/*
 * Page model holding a list of CiclosDeFacturacionDTO entries together with the
 * DatosFacturacion_id they relate to.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_CiclosDeFacturacion
    {
        public List<CiclosDeFacturacionDTO> CiclosDeFacturacion { get; set; }

        public int DatosFacturacion_id { get; set; }

    }

}
