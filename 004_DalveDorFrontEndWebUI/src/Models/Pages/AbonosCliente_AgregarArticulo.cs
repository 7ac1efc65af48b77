/*
 * Page model for adding an article to an abono. It holds the ArticulosXAbonoDTO being entered, the
 * article summaries to choose from, and the target Abono_id.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using DalveDor.Common.Entities.DTOs;
namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class AbonosCliente_AgregarArticulo
    {

        public ArticulosXAbonoDTO ArticuloModelo { get; set; }

        //Listan auxilares
        public List<VIEW_ArticulosResumen_DTO> Articulos { get; set; }

        //id abono
        public long Abono_id { get; set; }

    }

}
