/*
 * Holds the quantity and price of one container article on loan to a client as a plain data object
 * with no behavior.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_EnvasesPorComodato_DTO
    {
        public int id { get; set; }
        /// <summary>
        /// Decimal quantity, while cantidadEnCliente is a nullable int; converting between them
        /// needs an explicit cast, and cantidadEnCliente can be null.
        /// </summary>
        public decimal cantidadComodato { get; set; }
        public System.DateTime fechaAlta { get; set; }
        public decimal precio { get; set; }
        public Nullable<int> cantidadEnCliente { get; set; }
        public int cliente_id { get; set; }
        public string codigoInterno { get; set; }
        public int articulo_id { get; set; }
        public string nombreArticulo { get; set; }
    }
}
