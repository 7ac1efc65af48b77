/*
 * Street row with city and province ids and names; unlike the barrio views, codigoExterno and
 * provincia_ids here are plain ints that read 0 when unset.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class VIEW_Calles_DTO
    {
        public int id { get; set; }
        public int codigoExterno { get; set; }
        public string nombreCalle { get; set; }
        public int ciudad_id { get; set; }
        public string nombreCiudad { get; set; }
        public int provincia_ids { get; set; }
        public string nombreProvincia { get; set; }
    }
}
