/*
 * Form model for editing a comodato. The chosen article is carried as a string.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Comodato_Cliente_Edit
    {
        public ComodatosXCliente_DTO ComodatoModel { get; set; }

        public string articuloSeleccionado { get; set; }
    }
}
