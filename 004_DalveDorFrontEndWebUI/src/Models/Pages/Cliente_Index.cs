/*
 * Search form model for clients: the filter fields that are posted back, plus lookup lists for
 * promotor, reparto, status, type and day.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;
namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_Index
    {
        //Datos del formulario de busqueda
        public int? id { get; set; }

        public string datosCliente { get; set; }

        public string domicilio { get; set; }

        public int? tipo_id { get; set; }

        public int? estado_id { get; set; }

        public int? promotor_id { get; set; }

        public int? reparto_id { get; set; }

        public string telefono { get; set; }

        /// <summary>
        /// Unlike the other filters, this is a plain int: it reads 0 unless a value is bound.
        /// </summary>
        public int dia_id { get; set; }

        //Listas auxiliares para los controles
        public List<View_UsuariosXRol_DTO> Promotores { get; set; }

        public List<RepartoDTO> Repartos { get; set; }

        public List<ValoresTablasSateliteDTO> EstadosClientes { get; set; }

        public List<ValoresTablasSateliteDTO> TiposClientes { get; set; }

        public List<ValoresTablasSateliteDTO> Dias { get; set; }
    }
}
