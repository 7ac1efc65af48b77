/*
 * Form model for creating an article: the ArticuloDTO bound to the form plus the lookup lists that
 * fill its selection controls.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;
namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Articulo_Create
    {
        public ArticuloDTO ArticuloModelo { get; set; }

        //Listas auxiliares para los controles
        public List<ValoresTablasSateliteDTO> Tipos_Envases { get; set; }

        public List<ValoresTablasSateliteDTO> Rubros { get; set; }

        public List<ValoresTablasSateliteDTO> Unidades { get; set; }

        public List<ValoresTablasSateliteDTO> Tipos { get; set; }

        public List<ValoresTablasSateliteDTO> RubrosFiscales { get; set; }

        public List<ValoresTablasSateliteDTO> Marcas { get; set; }

        /// <summary>
        /// The only list of type TiposDeIvaDTO. The others all use ValoresTablasSateliteDTO, and
        /// none is created here, so each stays null until the controller sets it.
        /// </summary>
        public List<TiposDeIvaDTO> TiposDeIva { get; set; }


    }

}
