/*
 * Carries one client contact entry as public auto-properties with no logic or validation, so
 * values arrive exactly as the caller sets them.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class DatosDeContactosDeCliente_DTO
    {
        public long id { get; set; }
        public int tipoContacto_ids { get; set; }
        public string nombrePersona { get; set; }
        public string sectorEmpresa { get; set; }
        public string telefono { get; set; }
        public string email { get; set; }
        public string observaciones { get; set; }
        public int cliente_id { get; set; }
        /// <summary>
        /// Bool flags here default to false on a new instance until set.
        /// </summary>
        public bool contactoPrincipal { get; set; }
        public string celular { get; set; }
        public int sector_ids { get; set; }
        public string caracteristicaCelular { get; set; }
        public bool porComprobantesFiscales { get; set; }
        public bool porCuentaCorriente { get; set; }
    }
}
