/*
 * Describes one article line of a sale. It holds the selectable article list, the chosen article's
 * id, name and type, a quantity, a free quantity, a unit price and a subtotal. ItemSelect is a
 * separate id-and-text pair.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class VentasEntregas_RegistroArticulo
    {
        public List<VIEW_ArticulosResumen_DTO> ArticulosLista { get; set; }

        public int ArticuloSeleccionado { get; set; }

        public string NombreArticuloSeleccionado { get; set; }

        public int TipoArticuloSeleccionado { get; set; }

        public int Cantidad { get; set; }

        public int CantidadDisponibleSinCosto { get; set; }

        public decimal PrecioUnitario { get; set; }

        /// <summary>
        /// Stored, not computed: nothing here derives it from Cantidad and PrecioUnitario, so
        /// whoever fills the object sets it.
        /// </summary>
        public decimal Subtotal { get; set; }

        public bool PuedeSeleccionar { get; set; }

        public int Articulo_id { get; set; }
    }

    /// <summary>
    /// A bare id-and-text pair declared beside the article model.
    /// </summary>
    public class ItemSelect
    {
        public int Id { get; set; }

        public string Texto { get; set; }
    }
}
