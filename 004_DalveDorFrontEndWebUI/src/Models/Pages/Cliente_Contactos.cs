/*
 * Page model for one contact form: the DatosDeContactosDeCliente_DTO being edited, plus the
 * TiposDeConctactos and Sectores lookup lists.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using DalveDor.Common.Entities.DTOs;
namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_Contactos
    {

        public DatosDeContactosDeCliente_DTO ModeloContacto { get; set; }

        //Listas auxiliares para los controles
        public List<ValoresTablasSateliteDTO> TiposDeConctactos { get; set; }

        public List<ValoresTablasSateliteDTO> Sectores { get; set; }

    }

}
