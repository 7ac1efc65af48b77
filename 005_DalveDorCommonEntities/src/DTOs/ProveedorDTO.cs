/*
 * Flat supplier record with contact, tax and bank fields. Coordinates are strings, and
 * condicionDePago_ids is an Int32 code that is not range-checked here.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class ProveedorDTO
    {
        public Int32 id { get; set; }
        public String codigoInterno { get; set; }
        public String nombre { get; set; }
        public String direccion { get; set; }
        public String latitud { get; set; }
        public String longitud { get; set; }
        public String telefono { get; set; }
        public String email { get; set; }
        public String cuit { get; set; }
        public Int32 condicionDePago_ids { get; set; }
        public String nroCuentaBancaria { get; set; }
        public String comentarios { get; set; }
    }
}
