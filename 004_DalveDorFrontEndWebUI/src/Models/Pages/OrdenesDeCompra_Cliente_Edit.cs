/*
 * Holds the same client id, order and lists as OrdenesDeCompra_Cliente_Create, plus three string
 * fields for the current selections.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;


namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class OrdenesDeCompra_Cliente_Edit
    {
        public int Cliente_id { get; set; }

        public OrdenesDeCompra_DTO OrdenModel { get; set; }

        /// <summary>
        /// The selections are held as strings and not as ints, even though they sit alongside the
        /// article lists.
        /// </summary>
        public string ABONOseleccionado { get; set; }

        public string COMODATOseleccionado { get; set; }

        public string articuloSeleccionado { get; set; }

        public List<ValoresTablasSateliteDTO> Estados_Orden_Compra { get; set; }

        public List<ValoresTablasSateliteDTO> TipoItemOrden { get; set; }

        public List<ArticuloResumen_DTO> ArticulosABONO { get; set; }

        public List<ArticuloResumen_DTO> ArticulosCOMODATO { get; set; }

        public List<VIEW_ArticulosResumen_DTO> Articulos { get; set; }
    }
}
