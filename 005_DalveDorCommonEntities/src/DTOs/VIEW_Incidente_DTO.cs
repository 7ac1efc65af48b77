/*
 * Holds one incident as a plain data object: registration, client, description, type, subtype and
 * severity, responsible user or group, linked order and service, estimated and real closing dates,
 * the client's last-activity dates and display strings. Nothing here computes or validates values,
 * so every field is whatever the caller assigned.
 */
using System;

namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_Incidente_DTO
    {
        public long id { get; set; }
        public System.DateTime fechaHoraRegistro { get; set; }
        /// <summary>
        /// Non-nullable user ids read 0 when unset, while cliente_id and pedido_id are nullable.
        /// </summary>
        public int usuarioRegistraId { get; set; }
        public Nullable<int> cliente_id { get; set; }
        public string titulo { get; set; }
        public string descripcion { get; set; }
        /// <summary>
        /// Each _ids int comes with a display string filled separately, so the two can disagree if
        /// only one is changed.
        /// </summary>
        public int tipoIncidente_ids { get; set; }
        public int severidad_ids { get; set; }
        public Nullable<int> pedido_id { get; set; }
        public int usuarioResponsable_id { get; set; }
        /// <summary>
        /// Estimated, real and replanned closing dates are all nullable and independent; nothing
        /// orders them or sets fechaCierreReal when estadoIncidente_ids changes.
        /// </summary>
        public Nullable<System.DateTime> fechaCierreEstimado { get; set; }
        public Nullable<System.DateTime> fechaCierreReal { get; set; }
        public int estadoIncidente_ids { get; set; }
        /// <summary>
        /// eliminado defaults to false when unset.
        /// </summary>
        public bool eliminado { get; set; }
        public string usuarioRegistra { get; set; }
        public string usuarioResponsable { get; set; }
        public string repartoRealAtencion { get; set; }
        public Nullable<System.DateTime> fechaRealAtencion { get; set; }
        public string estadoPedido { get; set; }
        public Nullable<System.DateTime> fechaPlanificadaAtencion { get; set; }
        /// <summary>
        /// The name stays as repartoPlanifiicado; mappers matching by name must use exactly this
        /// spelling.
        /// </summary>
        public string repartoPlanifiicado { get; set; }
        public string cliente { get; set; }
        public string severidad { get; set; }
        public string tipoIncidente { get; set; }
        public string estadoIncidente { get; set; }
        /// <summary>
        /// Optional links; the ids can be null independently of tipoIncidente_ids and
        /// subTipoIncidente_ids.
        /// </summary>
        public Nullable<long> servicioTecnico_id { get; set; }
        public int subTipoIncidente_ids { get; set; }
        public Nullable<int> clientePadre_id { get; set; }
        public string subtipoIncidente { get; set; }
        /// <summary>
        /// esParaAprobacion defaults to false when unset.
        /// </summary>
        public bool esParaAprobacion { get; set; }
        public Nullable<long> solTomaCoordenadas_id { get; set; }
        /// <summary>
        /// Nullable long id of another incident; nothing prevents it pointing to this incident's
        /// own id.
        /// </summary>
        public Nullable<long> incidenteRelacionado { get; set; }
        public string domicilioResumen { get; set; }
        public Nullable<System.DateTime> fechaUltimaEnvases { get; set; }
        public Nullable<System.DateTime> fechaUltimaDevoluciones { get; set; }
        public Nullable<System.DateTime> fechaUltimoCobroConsumos { get; set; }
        public Nullable<System.DateTime> fechaUltimoCobroFactura { get; set; }
        /// <summary>
        /// The last-activity dates repeat those carried on route client rows and are copied in by
        /// the caller, not looked up here.
        /// </summary>
        public Nullable<System.DateTime> fechaUtlimaEntrega { get; set; }
        public string grupoResponsable { get; set; }
        /// <summary>
        /// Nullable, so an incident can have a responsible user with no group.
        /// </summary>
        public Nullable<int> grupoResponsable_ids { get; set; }
        public Nullable<System.DateTime> fechaCierreEstimadoReplanificada { get; set; }
    }
}
