using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using DalveDor.Common.Entities.DTOs;
namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    /// <summary>
    /// Page model for creating a subscription for the client given by Cliente_id, with VAT types
    /// for the drop-down.
    /// </summary>
    public class AbonosCliente_Create
    {

        public AbonosClienteDTO AbonoModelo { get; set; }

        //cliente al que pertenece
        public int Cliente_id { get; set; }

        //listas auxiliares para los controles
        public List<TiposDeIvaDTO> TiposDeIva { get; set; }

    }
}
