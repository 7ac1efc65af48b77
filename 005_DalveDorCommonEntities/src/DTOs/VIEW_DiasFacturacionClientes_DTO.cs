/*
 * Holds one billing day setting of a client as a plain data object: the day, abono flags, last run
 * date and the client's status data. There is no behavior.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_DiasFacturacionClientes_DTO
    {
        public long id { get; set; }
        public int cliente_id { get; set; }
        /// <summary>
        /// dia is a plain int with no range check, so any value, including 0 or 31 for a short
        /// month, is accepted.
        /// </summary>
        public int dia { get; set; }
        public bool imputarAbonos { get; set; }
        public bool facturarAbonos { get; set; }
        /// <summary>
        /// Null means no run date was recorded.
        /// </summary>
        public Nullable<System.DateTime> fechaUltimoProceso { get; set; }
        public string nombreCliente { get; set; }
        public int estadoCliente_ids { get; set; }
        public bool datosCompletos { get; set; }
        public bool facturacionAutomatica { get; set; }
        public bool esDiaInicio { get; set; }
        public Nullable<int> datosFacturacion_id { get; set; }
    }
}
