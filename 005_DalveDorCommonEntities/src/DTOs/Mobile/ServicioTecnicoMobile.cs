/*
 * Mobile technical-service report, extending MobileBase. It nests dispensers, each with a
 * maintenance record, which in turn lists spare parts and activities by article, quantity and
 * type.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs.Mobile
{
    public class ServicioTecnicoMobile : MobileBase
    {
        /// <summary>
        /// Nullable, so a report may arrive without an existing service id.
        /// </summary>
        public long? servicioTecnico_id { get; set; }
        public int cliente_id { get; set; }
        public int sintoma_id { get; set; }
        public string comentarios { get; set; }
        public int motivoDeCierre_id { get; set; }
        public DateTime fechaHora { get; set; }
        public int usuarioCierra_id { get; set; }
        /// <summary>
        /// Signature as raw bytes, with the signer's name in firmante.
        /// </summary>
        public byte[] firma { get; set; }
        public string firmante { get; set; }
        /// <summary>
        /// The physical delivery-note number and its prefix are both optional.
        /// </summary>
        public long? nroRemitoFisico { get; set; }
        public long? nroRemitoFisicoPrefijo { get; set; }
        public List<DispenserAsociadoMobile> dispensers { get; set; }
    }

    public class DispenserAsociadoMobile
    {
        /// <summary>
        /// Optional, so a dispenser may be identified only by nroDispenser.
        /// </summary>
        public int? dispenser_id { get; set; }
        public string nroDispenser { get; set; }
        public bool deCliente { get; set; }
        public MantenimientosDispensersMobile mantenimiento { get; set; }
    }

    public class MantenimientosDispensersMobile
    {
        public int accionPrincipal_id { get; set; }
        public int sintomaReal_id { get; set; }
        public string comentarios { get; set; }
        /// <summary>
        /// Own time and coordinates, separate from the report's fechaHora and the MobileBase
        /// coordinates.
        /// </summary>
        public DateTime? fechaHora { get; set; }
        public bool dañosDelCliente { get; set; }
        public string latitud { get; set; }
        public string longitud { get; set; }
        public int usuario_id { get; set; }
        public List<RepuestosActividadesMobile> actividadesRepuestos { get; set; }
    }

    public class RepuestosActividadesMobile
    {
        public int articulo_id { get; set; }
        public int cantidad { get; set; }
        public int tipo_id { get; set; }
    }
}
