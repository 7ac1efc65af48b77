/*
 * Describes one report entry: an area code, a name, a permission id, a URL path and an activo
 * flag.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class Reporte_DTO
    {
        public int id { get; set; }

        public int areaEmpresa_ids { get; set; }

        public string nombreReporte { get; set; }

        public int permisoId { get; set; }

        public string urlPath { get; set; }

        public bool activo { get; set; }
    }
}
