/*
 * Page model with two separate lists: VIEW_Facturas_DTO rows and VIEW_AjustesFacturacion_DTO rows.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;
namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class CuentaCorriente_Facturas
    {
        public List<VIEW_Facturas_DTO> Facturas { get; set; }

        public List<VIEW_AjustesFacturacion_DTO> Ajustes { get; set; }

    }
}
