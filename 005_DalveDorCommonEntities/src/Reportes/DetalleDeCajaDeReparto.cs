/*
 * Groups the lists behind a route cash detail (cheques, depositos, gastos and billetes) with a
 * single TotalRetencionesHojaDeRuta value for retenciones.
 */
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.Common.Entities.Reportes
{
    public class DetalleDeCajaDeReparto
    {
        public List<VIEW_Cheques_DTO> cheques { get; set; }
        public List<VIEW_Depositos_DTO> depositos { get; set; }
        public TotalRetencionesHojaDeRuta retenciones { get; set; }
        public List<VIEW_GastosRepartoDto> gastos { get; set; }
        public List<VIEW_DeclaracionesEfectivo_DTO> billetes { get; set; }
    }
}
