/*
 * Holds a technical-service settlement as two lists. Dispenser entries wrap a VIEW_Dispensers_DTO
 * with error and factory flags and notes. Part entries wrap a VIEW_Articulos_DTO with quantities.
 * They match LiquidacionDispenser and LiquidacionRepuesto, but hold full view objects instead of
 * ids.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class LiquidacionDeServicioTecnicoDto
    {
        public List<DispenserDeHojaDerutaDto> dispensers { get; set; }
        public List<RepuestosDeHojaDerutaDto> repuestos { get; set; }
    }

    public class DispenserDeHojaDerutaDto
    {
        public VIEW_Dispensers_DTO dispenser { get; set; }
        public Boolean esError { get; set; }
        public Boolean esDeFabrica { get; set; }
        public String observaciones { get; set; }
    }

    public class RepuestosDeHojaDerutaDto
    {
        public VIEW_Articulos_DTO articulo { get; set; }
        public bool esError { get; set; }
        public String observaciones { get; set; }
        public int cantidadUtilizada { get; set; }

        public int cantidadSalida { get; set; }
        public int cantidadEntrada { get; set; }
        /// <summary>
        /// diferencia is a plain stored value, and nothing here derives it from the three counts
        /// above.
        /// </summary>
        public int diferencia { get; set; }
    }
}
