/*
 * Search page model for articles: an ArticuloDTO used for the filter fields, lookup lists, and the
 * ListaBuscarArticulos results.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Articulo_Index
    {
        /// <summary>
        /// Unlike the create and edit models, there are no Marcas or RubrosFiscales lists here.
        /// </summary>
        public ArticuloDTO ArticuloModelo { get; set; }

        //Listas auxiliares para los controles
        public List<ValoresTablasSateliteDTO> Tipos_Envases { get; set; }

        public List<ValoresTablasSateliteDTO> Rubros { get; set; }

        public List<ValoresTablasSateliteDTO> Tipos { get; set; }

        public List<ValoresTablasSateliteDTO> Unidades { get; set; }

        public List<TiposDeIvaDTO> TiposDeIva { get; set; }

        public List<VIEW_Articulos_DTO> ListaBuscarArticulos { get; set; }
    }
}
