/*
 * Sets one billing day per row for a client, with two abono flags, an esDiaInicio flag, and a
 * nullable fechaUltimoProceso that stays null until it is set.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class DiasFacturacionCliente_DTO
    {
        public Int64 id { get; set; }
        public Int32 cliente_id { get; set; }
        public Int32 dia { get; set; }
        public Boolean imputarAbonos { get; set; }
        public Boolean facturarAbonos { get; set; }
        public DateTime? fechaUltimoProceso { get; set; }
        public bool esDiaInicio { get; set; }
    }
}
