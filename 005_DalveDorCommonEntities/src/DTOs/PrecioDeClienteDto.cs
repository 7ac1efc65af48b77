/*
 * Stores a client-specific price for one article. It has an activo flag with a nullable
 * fechaInactivo, creation data, and the esAjusteMasivoDePrecios flag.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class PrecioDeClienteDto
    {

        public Int64 id { get; set; }
        public Int32 cliente_id { get; set; }
        public Int32 articulo_id { get; set; }
        public Decimal precio { get; set; }
        public Boolean activo { get; set; }
        public Nullable<DateTime> fechaInactivo { get; set; }
        public DateTime fechaAlta { get; set; }
        public Int32 usuarioAlta_id { get; set; }
        public Boolean esAjusteMasivoDePrecios { get; set; }
    }
}
