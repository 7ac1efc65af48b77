/*
 * Client record for transfer: identity, address, billing and price-list links, classification
 * codes, visit days, and optional parent client and external-system mapping.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public  class ClienteDTO
    {
        public int id { get; set; }

        public string nombreCliente { get; set; }

        /// <summary>
        /// Nullable links such as domicilio_id, datosFacturacion_id and listaDePrecios_id may be
        /// unset, while int ids such as promotor_id and reparto_id read 0 when not assigned.
        /// </summary>
        public Nullable<int> domicilio_id { get; set; }

        public int actividad_ids { get; set; }

        public int tipoCliente_ids { get; set; }

        public System.DateTime fechaIngreso { get; set; }

        public int estadoCliente_ids { get; set; }

        public int promotor_id { get; set; }

        public int reparto_id { get; set; }

        public Nullable<int> datosFacturacion_id { get; set; }

        public bool eliminado { get; set; }

        public string dniCliente { get; set; }

        public Nullable<System.DateTime> fechaNacimiento { get; set; }

        public bool datosCompletos { get; set; }

        /// <summary>
        /// Holds the parent client's id; ClientePadreNombre carries its name separately.
        /// </summary>
        public Nullable<int> clientePadre { get; set; }

        public Nullable<int> sistemaExterno_ids { get; set; }

        public Nullable<int> clienteIdSistemaExterno { get; set; }

        public List<DiasDeVisitasXCliente_DTO> DiasDeVisitas { get; set; }

        public string ClientePadreNombre { get; set; }

        public int zona_ids { get; set; }

        public Nullable<int> listaDePrecios_id { get; set; }
    }
}
