/*
 * Role record with an id, name, description and an activo flag.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class Role_DTO
    {
        public int id { get; set; }
        public string nombreRol { get; set; }
        public string descripcion { get; set; }
        public bool activo { get; set; }
    }
}
