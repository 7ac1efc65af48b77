/*
 * Reuses one row type for daily cajas, monthly cajas and a single totales row.
 */
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.Common.Entities.Reportes
{
    public class RepCajasDeReparto
    {
        public List<RepCajaDiariaDeRepartoDto> cajasDiarias { get; set; }
        public List<RepCajaDiariaDeRepartoDto> cajasMensuales { get; set; }
        public RepCajaDiariaDeRepartoDto totales { get; set; }
    }
}
