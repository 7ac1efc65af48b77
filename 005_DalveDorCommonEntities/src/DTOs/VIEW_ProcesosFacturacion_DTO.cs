/*
 * Describes one billing run for a client: the consumption period it covers, optional start and end
 * times, its state and action type, and flags for subscriptions and electronic invoicing.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ProcesosFacturacion_DTO
    {
        public long id { get; set; }
        public System.DateTime fechaInicioConsumos { get; set; }
        public System.DateTime fechaFinConsumos { get; set; }
        /// <summary>
        /// These stay null until set. The consumption period dates above are non-nullable, so an
        /// unset one reads as DateTime.MinValue instead.
        /// </summary>
        public System.DateTime? fechaInicio { get; set; }
        public System.DateTime? fechaFin { get; set; }
        public bool facturarAbonos { get; set; }
        public int cliente_id { get; set; }
        public string nombreCliente { get; set; }
        public string estado { get; set; }
        public int estadoProcesoFacturacion_ids { get; set; }
        public bool facturarAfip { get; set; }
        public int tipoAccionProceso_ids { get; set; }
        public long? ventaInvidividual_id { get; set; }
        public long? ajusteFacturacion_id { get; set; }
        public string tipoAccionProceso { get; set; }
        public int tipoCliente_ids { get; set; }
    }
}
