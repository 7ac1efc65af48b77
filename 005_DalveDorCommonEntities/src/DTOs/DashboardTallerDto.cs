/*
 * Bundles dashboard counts with lists of VIEW_Dispensers_DTO rows grouped by state. The counts are
 * stored apart from the lists, so nothing ties a count to its list's Count. There are seven counts
 * but only five lists, and every list starts null until assigned.
 */
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class DashboardTallerDto
    {
        public int cantidadNoFuncional { get; set; }
        public int cantidadEnReparacion { get; set; }
        public int cantidadEnObservacion { get; set; }
        public int cantidadEnTaller { get; set; }
        public int cantidadFuncionalEnFabrica { get; set; }
        public int cantidadFuncionalEnCliente { get; set; }
        public int cantidadFuncionalEnTransporte { get; set; }

        public List<VIEW_Dispensers_DTO> dispensersNoFuncionales { get; set; }
        public List<VIEW_Dispensers_DTO> dispensersEnReparacion { get; set; }
        public List<VIEW_Dispensers_DTO> dispensersEnObservacion { get; set; }
        public List<VIEW_Dispensers_DTO> dispensersFuncionales { get; set; }
        public List<VIEW_Dispensers_DTO> dispensersEnTransporte { get; set; }
    }
}
