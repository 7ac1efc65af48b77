/*
 * Groups five kinds of route-sheet operation rows into one object: articles, account-consumption
 * collections, invoice collections, returns and containers.
 */
using System.Collections.Generic;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.Common.Entities.BusinessEntities
{
    public class OperacionesHojaDeRuta
    {
        /// <summary>
        /// Starts every list empty so callers can Add at once; the public setters can still replace
        /// a list with null or another instance.
        /// </summary>
        public OperacionesHojaDeRuta()
        {
            this.Articulos = new List<VIEW_TEMP_ArticulosXVentasEntregas_DTO>();
            this.CobrosConsumosACuenta = new List<VIEW_TEMP_CobrosConsumosACuenta_DTO>();
            this.CobrosFacturas = new List<VIEW_TEMP_CobrosFacturas_DTO>();
            this.Devoluciones = new List<VIEW_TEMP_Devoluciones_DTO>();
            this.Envases = new List<VIEW_TEMP_Envases_DTO>();

        }
        public List<VIEW_TEMP_ArticulosXVentasEntregas_DTO> Articulos { get; set; }
        public List<VIEW_TEMP_CobrosConsumosACuenta_DTO> CobrosConsumosACuenta { get; set; }
        public List<VIEW_TEMP_CobrosFacturas_DTO> CobrosFacturas { get; set; }
        public List<VIEW_TEMP_Devoluciones_DTO> Devoluciones { get; set; }
        public List<VIEW_TEMP_Envases_DTO> Envases { get; set; }
    }
}
