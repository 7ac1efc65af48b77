/*
 * Holds four plain string values, ClienteId, RepartoId, DiaId and Orden, with no validation or
 * conversion, so even Orden arrives as text rather than a number.
 */
using System.Web.Mvc;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using Ubicacion_DTO = DalveDor.Common.Entities.DTOs.ClusteringDTO.Ubicacion_DTO;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class ConfigurarRuta_DTO
    {
        public string ClienteId { get; set; }
        public string RepartoId { get; set; }
        public string DiaId { get; set; }
        public string Orden { get; set; }

    }
}
