/*
 * Holds one entry of BaseDeDatosMobile.ArticulosVendidos: article and client ids, an integer
 * quantity, a date and a decimal unit price.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class ArticuloVendidoMobile_DTO
    {
        public int id { get; set; }
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        public DateTime fecha { get; set; }
        public int cliente_id { get; set; }
        public decimal precioUnitario { get; set; }
    }
}
