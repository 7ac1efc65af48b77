/*
 * Describes one technical service call in full: the dispenser and symptom, priority, state and
 * time slot, the planned and actual visit, the technician, client and route, closing details and
 * signature data. Lookup values appear both as `_ids` numbers and as display strings, and nothing
 * here keeps each pair in step.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_ServiciosTecnicos_DTO
    {
        public long id { get; set; }
        public int cantidadDispensers { get; set; }
        public string sectorUbicacion { get; set; }
        public string responsableEnCliente { get; set; }
        public string telefonoResponsable { get; set; }
        public string comentariosDeCierre { get; set; }
        public int? usuarioTecnicoId { get; set; }
        public System.DateTime? fechaVisitaPlanificada { get; set; }
        /// <summary>
        /// cumplido and fechaRealVisita are independent, so a reader cannot assume that one implies
        /// the other.
        /// </summary>
        public bool cumplido { get; set; }
        public System.DateTime? fechaRealVisita { get; set; }
        public bool esSanitizacionPlanificada { get; set; }
        public decimal? precio { get; set; }
        public int? RazonesDeCierre_ids { get; set; }
        public int? orden { get; set; }
        public string usuarioTecnico { get; set; }
        public long? incidente_id { get; set; }
        public int? cliente_id { get; set; }
        public string nombreCliente { get; set; }
        public string domicilioCompleto { get; set; }
        public string altitud { get; set; }
        public string longitud { get; set; }
        public int? clientePadre { get; set; }
        public string sintoma { get; set; }
        public string dispenserNumeroInterno { get; set; }
        public string dispenserNumeroSerie { get; set; }
        public string marcaDispenser { get; set; }
        public int? dispenser_id { get; set; }
        /// <summary>
        /// Unlike most references in this class, sintoma_ids, prioridad_ids and
        /// estadoServicioTecnico_ids are non-nullable, so each reads as 0 when unset.
        /// </summary>
        public int sintoma_ids { get; set; }
        public System.DateTime fechaCreacion { get; set; }
        public int prioridad_ids { get; set; }
        public int estadoServicioTecnico_ids { get; set; }
        public string comentarios { get; set; }
        public string estadoServicioTecnico { get; set; }
        public int? franjaHoraria_ids { get; set; }
        public string franjaHoraria { get; set; }
        public string prioridad { get; set; }
        public int? reparto_id { get; set; }
        public string nombreReparto { get; set; }
        public string archivoFirmaComprobanteDeServicio { get; set; }
        public long? firmaRemito_id { get; set; }
        /// <summary>
        /// The paper delivery-note number is split into a prefix and a number, and both are
        /// optional.
        /// </summary>
        public long? nroRemitoFisicoPrefijo { get; set; }
        public long? nroRemitoFisicoComprobante { get; set; }

    }
}
