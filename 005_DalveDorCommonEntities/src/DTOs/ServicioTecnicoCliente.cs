/*
 * Dashboard payload that wraps a list of technical service rows for clients. Each row carries both
 * ids and display texts for state and route, nullable planned and actual dates, the voucher
 * number, the stored file name and the reported symptom.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class DashboardServicioTecnicoCliente
    {
        public List<ServicioTecnicoCliente> items { get; set; }
    }

    public class ServicioTecnicoCliente
    {
        public long id { get; set; }
        public string clienteUbicacion { get; set; }
        public Nullable<int> clienteIdUbicacion { get; set; }
        public Nullable<DateTime> fechaPlanificada { get; set; }
        public Nullable<DateTime> fechaReal { get; set; }
        public DateTime creado { get; set; }
        public int estadoIds { get; set; }
        public string estado { get; set; }
        public string nroComprobante { get; set; }
        public Nullable<int> repartoId { get; set; }
        public string reparto { get; set; }
        public string archivoComprobante { get; set; }
        public string sintoma { get; set; }
    }
}
