/*
 * Records one article return for a client, with quantity, reason id, date, an esCambioDirecto
 * flag, and the credited amount with the article IVA factor.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class Devolucion_DTO
    {
        public long id{get;set;}
        public int articulo_id{get;set;}
        public int cantidadDevuelta{get;set;}
        public int motivoDevolucion_ids{get;set;}
        public int cliente_id{get;set;}
        public DateTime fechaDevolucion{get;set;}
        public Boolean esCambioDirecto{get;set;}
        /// <summary>
        /// notaDeCredito_id and hojaDeRuta_id are nullable, so a return can exist without either
        /// link.
        /// </summary>
        public Int64? notaDeCredito_id{get;set;}
        public decimal montoAcreditado{get;set;}
        public decimal factorIvaArticulo{get;set;}
        public int clienteFacturar_id { get; set; }
        public int reparto_id { get; set; }
        public Int64? hojaDeRuta_id { get; set; }
    }
}
