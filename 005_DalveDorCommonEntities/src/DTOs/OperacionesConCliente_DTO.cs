/*
 * Gathers a client's operations from five view lists and flattens them into one date-ordered list
 * of OperacionClienteGenerico_DTO. The caller fills the list properties, and
 * ObtenerListaOrdenadaPorFecha reads them without changing them and builds new wrapper objects.
 */
using DalveDor.Common.Entities.DTOs;
using System.Collections.Generic;
using System.Linq;

namespace DalveDor.Common.Entities.DTOs
{
    /// <summary>
    /// No list is created here, so any property may be null, and the merge method checks each one.
    /// </summary>
    public class OperacionesConCliente_DTO
    {
        public List<VIEW_ArticulosXVentasEntregas_DTO> Articulos { get; set; }
        public List<VIEW_CobrosConsumos_DTO> CobrosConsumos { get; set; }
        public List<VIEW_CobrosFacturas_DTO> CobrosFacturas { get; set; }
        public List<VIEW_Devoluciones_DTO> Devoluciones { get; set; }
        public List<VIEW_PrestamosDevolucionesEnvases_DTO> PrestamosDevolucionesEnvases { get; set; }

        /// <summary>
        /// Merges every operation into one list tagged by TipoItem and skips null collections;
        /// items are returned sorted by FechaItem, oldest first.
        /// </summary>
        public List<OperacionClienteGenerico_DTO> ObtenerListaOrdenadaPorFecha() {
            // A new list on every call, so the result never shares storage with the source
            // properties.
            List<OperacionClienteGenerico_DTO> lista = new List<OperacionClienteGenerico_DTO>();

            // Each wrapper sets only its matching payload property, along with a TipoItem string
            // equal to the source property name, so TipoItem tells which payload is filled.
            if (this.Articulos != null) foreach (VIEW_ArticulosXVentasEntregas_DTO i in this.Articulos) { lista.Add(new OperacionClienteGenerico_DTO() { Articulo = i, FechaItem=i.fechaVenta, TipoItem = "Articulos" }); }
            if (this.CobrosConsumos != null) foreach (VIEW_CobrosConsumos_DTO i in this.CobrosConsumos) { lista.Add(new OperacionClienteGenerico_DTO() { CobroConsumo = i, FechaItem = i.fechaCobro, TipoItem = "CobrosConsumos" }); }
            if (this.CobrosFacturas != null) foreach (VIEW_CobrosFacturas_DTO i in this.CobrosFacturas) { lista.Add(new OperacionClienteGenerico_DTO() { CobroFactura = i, FechaItem = i.fechaCobro, TipoItem = "CobrosFacturas" }); }
            if (this.Devoluciones != null) foreach (VIEW_Devoluciones_DTO i in this.Devoluciones) { lista.Add(new OperacionClienteGenerico_DTO() { Devolucion = i, FechaItem = i.fechaDevolucion, TipoItem = "Devoluciones" }); }
            if (this.PrestamosDevolucionesEnvases != null) foreach (VIEW_PrestamosDevolucionesEnvases_DTO i in this.PrestamosDevolucionesEnvases) { lista.Add(new OperacionClienteGenerico_DTO() { PrestamoDevolucionEnvase = i, FechaItem = i.fechaHora, TipoItem = "PrestamosDevolucionesEnvases" }); }
            
            // OrderBy is stable, so items with equal FechaItem keep the order in which they were
            // added. An article and a cobro de consumo on the same date therefore come out with
            // the article first. If every list is null or empty, the result is an empty list, not
            // null.
            return lista.OrderBy(x => x.FechaItem).ToList();
        } 
    }

}
