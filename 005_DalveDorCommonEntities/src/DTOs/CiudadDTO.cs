/*
 * A city: id, external code, province id and name; codigoExterno here is not nullable.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public  class CiudadDTO
    {
        public int id { get; set; }

        public int codigoExterno { get; set; }

        public int provincia_ids { get; set; }

        public string nombreCiudad { get; set; }
    }
}
