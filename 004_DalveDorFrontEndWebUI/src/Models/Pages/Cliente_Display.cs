/*
 * Display model for one client: a VIEW_Clientes_DTO row plus its contacts, repartos and comodatos
 * as view DTO lists.
 */
using System.Collections.Generic;
using System.Web;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class Cliente_Display
    {

        public VIEW_Clientes_DTO ClienteModel { get; set; }

        public List<VIEW_DatosDeContactosDeClientes_DTO> ContactosModel { get; set; }

        public List<VIEW_ClientesXRepartos_DTO> RepartosModel { get; set; }

        public List<VIEW_ComodatosXCliente_DTO> ComodatosModel { get; set; }

    }
}
