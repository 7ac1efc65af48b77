/*
 * Form model for creating a client: the ClienteDTO, lookup lists for its dropdowns, one visit flag
 * per weekday, an optional parent client and two billing fields.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;
namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_Create
    {
        public ClienteDTO ClienteModelo { get; set; }

        //Listas auxiliares para los controles
        public List<ValoresTablasSateliteDTO> Actividades_Clientes { get; set; }

        public List<ValoresTablasSateliteDTO> Tipos_Clientes { get; set; }

        public List<ValoresTablasSateliteDTO> Estados_Clientes { get; set; }

        public List<ValoresTablasSateliteDTO> CondicionesDeIva { get; set; }

        public List<ValoresTablasSateliteDTO> ZonasDeCliente { get; set; }

        public List<RepartoDTO> Repartos { get; set; }

        /// <summary>
        /// Promotores come from users by role rather than from a satellite table.
        /// </summary>
        public List<View_UsuariosXRol_DTO> Promotores { get; set; }

        //Check box de la visita
        public bool visita_lunes { get; set; }

        public bool visita_martes { get; set; }

        public bool visita_miercoles { get; set; }

        public bool visita_jueves { get; set; }

        public bool visita_viernes { get; set; }

        public bool visita_sabado { get; set; }

        public bool visita_doming { get; set; }

        /// <summary>
        /// Nullable, so a client without a parent binds to null rather than 0. nombrePadre holds
        /// the matching name.
        /// </summary>
        public int? clientePadre_id { get; set; }

        public string nombrePadre { get; set; }

        /// <summary>
        /// A plain int, so it reads 0 unless a value is bound.
        /// </summary>
        public int CondicionIvaId { get; set; }

        public bool FacturaActomatica { get; set; }
    }
}
