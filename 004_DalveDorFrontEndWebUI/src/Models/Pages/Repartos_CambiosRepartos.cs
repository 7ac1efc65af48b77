/*
 * Carries the fields of a client-and-route change form together with the lookup lists it draws on:
 * promoters as View_UsuariosXRol_DTO, routes as RepartoDTO, and three ValoresTablasSateliteDTO
 * lists.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;
 

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Repartos_CambiosRepartos
    {
        public int? id { get; set; }

        public string datosCliente { get; set; }

        public string domicilio { get; set; }

        public int? tipo_id { get; set; }

        public int? estado_id { get; set; }

        public int? promotor_id { get; set; }

        public int? reparto_id { get; set; }

        public string telefono { get; set; }

        /// <summary>
        /// Unlike the nullable int? ids above, dia_id is a plain int, so it defaults to 0 and
        /// cannot hold null.
        /// </summary>
        public int dia_id { get; set; }

        public List<View_UsuariosXRol_DTO> Promotores { get; set; }

        public List<RepartoDTO> Repartos { get; set; }

        public List<ValoresTablasSateliteDTO> EstadosClientes { get; set; }

        public List<ValoresTablasSateliteDTO> TiposClientes { get; set; }

        public List<ValoresTablasSateliteDTO> Dias { get; set; }
    }
}
