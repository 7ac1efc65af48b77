/*
 * A deposit as listed in BaseDeDatosMobile.Depositos, with int ids, unlike Deposito_DTO, which
 * uses a long id and nullable links.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class DepositoMobile_DTO
    {
        public int deposito_id { get; set; }
        public string nroDeComprobante { get; set; }
        public int banco_id { get; set; }
        public decimal importe { get; set; }
        public DateTime fechaDeDeposito { get; set; }
        public int cliente_id { get; set; }
    }
}
