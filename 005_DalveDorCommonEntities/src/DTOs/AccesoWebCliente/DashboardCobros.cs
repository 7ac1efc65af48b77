/*
 * Lists a client's payments for a web dashboard; each Cobro carries date, payment method by name
 * and id, amount, info text, receipt number and optional links by id.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs.AccesoWebCliente
{
    public class DashboardCobros
    {
        public List<Cobro> Cobros { get; set; }
    }

    public class Cobro
    {
        public DateTime fecha { get; set; }
        public string formaDePago { get; set; }
        public int formaDePagoId { get; set; }
        public decimal importe { get; set; }
        public string info { get; set; }
        public long? recibo_id { get; set; }
        public string nroDeRecibo { get; set; }
        public long? ajusteFacturacionId { get; set; }
        public long? chequeId { get; set; }
        public long? depositoId { get; set; }
    }
}
