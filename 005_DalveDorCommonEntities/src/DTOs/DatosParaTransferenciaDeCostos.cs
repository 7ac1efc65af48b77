/*
 * Groups maintenance rows, one billing client and two lists of the same detail DTO type, split
 * into actividades and repuestos.
 */
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class DatosParaTransferenciaDeCostos
    {
        public List<VIEW_MantenimientosDispensers_DTO> mantenimientos { get; set; }
        public VIEW_Clientes_DTO clienteFacturacion { get; set; }
        public List<VIEW_DetallesDeMantenimientos_DTO> actividades { get; set; }
        public List<VIEW_DetallesDeMantenimientos_DTO> repuestos { get; set; }
    }
}
