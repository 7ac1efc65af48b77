/*
 * Gathers an OrdenesDeCompra_DTO with its client id, the item-type and order-state lookup lists,
 * and three article lists, two of them ArticuloResumen_DTO and one VIEW_ArticulosResumen_DTO.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;
 

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class OrdenesDeCompra_Cliente_Create
    {
        /// <summary>
        /// A plain int, so an unset client id reads as 0 and never as null.
        /// </summary>
        public int Cliente_id { get; set; }

        public OrdenesDeCompra_DTO OrdenModel { get; set; }

        public List<ValoresTablasSateliteDTO> TipoItemOrden { get; set; }

        public List<ArticuloResumen_DTO> ArticulosABONO { get; set; }

        public List<ArticuloResumen_DTO> ArticulosCOMODATO { get; set; }

        public List<VIEW_ArticulosResumen_DTO> Articulos { get; set; }

        public List<ValoresTablasSateliteDTO> Estados_Orden_Compra { get; set; }
    }
}
