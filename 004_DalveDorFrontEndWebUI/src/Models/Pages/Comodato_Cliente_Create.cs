/*
 * Form model for creating a comodato for the client given by Cliente_id, with article summaries to
 * choose from.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Comodato_Cliente_Create
    {
        public int Cliente_id { get; set; }

        public ComodatosXCliente_DTO ComodatoModel { get; set; }

        public List<VIEW_ArticulosResumen_DTO> Articulos { get; set; }
    }
}
