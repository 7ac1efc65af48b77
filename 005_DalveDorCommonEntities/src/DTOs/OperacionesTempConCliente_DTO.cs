/*
 * Bundles one temporary visit/sale view record with lists of related temporary view records for
 * articles, invoice payments, returns, containers and consumption payments. There is no
 * constructor, so every list starts null.
 */
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public  class OperacionesTempConCliente_DTO
    {
        public VIEW_TEMP_VisitasVentasEntregas_DTO VentaVisita { get; set; }
        public  List<VIEW_TEMP_ArticulosXVentasEntregas_DTO> Articulos { get; set; }
        public List<VIEW_TEMP_CobrosFacturas_DTO> CobrosFacturas { get; set; }
        public List<VIEW_TEMP_Devoluciones_DTO> Devoluciones { get; set; }
        public List<VIEW_TEMP_Envases_DTO> Envases { get; set; }
        public List<ViewTempCobrosConsumosDto> CobrosConsumos { get; set; }
    }
}
