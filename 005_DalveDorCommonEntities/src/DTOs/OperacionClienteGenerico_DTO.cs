/*
 * Groups five optional view-record references with a FechaItem date and a TipoItem string. Nothing
 * here checks which references are set or how they relate to TipoItem.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public  class OperacionClienteGenerico_DTO
    {
        public VIEW_ArticulosXVentasEntregas_DTO Articulo { get; set; }
        public VIEW_CobrosConsumos_DTO CobroConsumo { get; set; }
        public VIEW_CobrosFacturas_DTO CobroFactura { get; set; }
        public VIEW_Devoluciones_DTO Devolucion { get; set; }
        public VIEW_PrestamosDevolucionesEnvases_DTO PrestamoDevolucionEnvase { get; set; }
        public DateTime FechaItem { get; set; }
        public string TipoItem { get; set; }
    }
}
