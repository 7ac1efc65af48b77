/*
 * Gives an article's Decimal price for a client, together with an OrigenPrecio value.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class PrecioDeArticuloDeClienteDTO
    {
        public Int32 articulo_id { get; set; }
        public Decimal precio { get; set; }
        public OrigenPrecio origen { get; set; }
    }
}
