/*
 * Wraps a list of client contacts, each a flat set of strings for name, kind, phones, email and
 * sector. The list starts null until assigned.
 */
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class DatosClienteForPopover
    {
        public List<ContactoDeCliente> contactos { get; set; }
    }

    public class ContactoDeCliente
    {
        public string nombrePersona { get; set; }
        public string tipo { get; set; }
        public string telefonoFijo { get; set; }
        public string telefonoCelular { get; set; }
        public string email { get; set; }
        public string sector { get; set; }
    }
}
