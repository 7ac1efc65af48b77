/*
 * Form model for editing an article. It carries the same properties as Articulo_Create, in the
 * same order.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Articulo_Edit
    {
        /// <summary>
        /// Must be filled by the caller. Neither it nor any lookup list is created here, so each is
        /// null until set.
        /// </summary>
        public ArticuloDTO ArticuloModelo { get; set; }

        //Listas auxiliares para los controles
        public List<ValoresTablasSateliteDTO> Tipos_Envases { get; set; }

        public List<ValoresTablasSateliteDTO> Rubros { get; set; }

        public List<ValoresTablasSateliteDTO> Unidades { get; set; }

        public List<ValoresTablasSateliteDTO> Tipos { get; set; }

        public List<ValoresTablasSateliteDTO> RubrosFiscales { get; set; }

        public List<ValoresTablasSateliteDTO> Marcas { get; set; }

        public List<TiposDeIvaDTO> TiposDeIva { get; set; }
    }
}
