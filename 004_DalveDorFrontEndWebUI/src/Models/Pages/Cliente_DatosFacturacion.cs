/*
 * Page model for a client's billing data: the DatosFacturacion_DTO being edited, the ClienteDTO it
 * belongs to, and the lookup lists for its controls.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_DatosFacturacion
    {
        public DatosFacturacion_DTO DatosFacturacionModelo { get; set; }

        public ClienteDTO ClienteModelo { get; set; }

        //Listas auxiliares
        public List<ValoresTablasSateliteDTO> CondicionesIVA { get; set; }

        public List<ValoresTablasSateliteDTO> TiposFacturas { get; set; }

        public List<ValoresTablasSateliteDTO> TiposAbonos { get; set; }

        public List<ValoresTablasSateliteDTO> CalificacionesCrediticias { get; set; }

        public List<ValoresTablasSateliteDTO> CondicionesDeVenta { get; set; }

        /// <summary>
        /// Five of the lists use ValoresTablasSateliteDTO. CentrosDeFacturacion, Cobradores and
        /// DiasDeFacturacion each use their own DTO type.
        /// </summary>
        public List<VIEW_CentrosDeFacturacion_DTO> CentrosDeFacturacion { get; set; }

        /// <summary>
        /// Same users-by-role DTO that the client forms use for Promotores.
        /// </summary>
        public List<View_UsuariosXRol_DTO> Cobradores { get; set; }

        public List<DiasFacturacionCliente_DTO> DiasDeFacturacion { get; set; }


    }

}
