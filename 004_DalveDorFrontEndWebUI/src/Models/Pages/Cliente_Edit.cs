/*
 * Form model for editing a client. It has the lookup lists and weekday flags of Cliente_Create,
 * plus the parent's name, a user name, a password and a status text.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using DalveDor.Common.Entities.DTOs;
namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_Edit
    {
        public ClienteDTO ClienteModelo { get; set; }

        //Listas auxiliares para los controles
        public List<ValoresTablasSateliteDTO> Actividades_Clientes { get; set; }

        public List<ValoresTablasSateliteDTO> Tipos_Clientes { get; set; }

        public List<ValoresTablasSateliteDTO> Estados_Clientes { get; set; }

        public List<ValoresTablasSateliteDTO> CondicionesDeIva { get; set; }

        public List<ValoresTablasSateliteDTO> ZonasDeCliente { get; set; }



        public List<RepartoDTO> Repartos { get; set; }

        public List<View_UsuariosXRol_DTO> Promotores { get; set; }

        /// <summary>
        /// Holds only the parent's name. Unlike Cliente_Create, this model has no clientePadre_id,
        /// CondicionIvaId or FacturaActomatica.
        /// </summary>
        public string ClientePadreNombre { get; set; }

        public string NombreDeUsario { get; set; }

        public string Password { get; set; }


        /// <summary>
        /// A free string, separate from the Estados_Clientes lookup list.
        /// </summary>
        public string EstadoDeCliente { get; set; }

        //Check box de la visita
        public bool visita_lunes { get; set; }

        public bool visita_martes { get; set; }

        public bool visita_miercoles { get; set; }

        public bool visita_jueves { get; set; }

        public bool visita_viernes { get; set; }

        public bool visita_sabado { get; set; }

        public bool visita_doming { get; set; }
    }
}
