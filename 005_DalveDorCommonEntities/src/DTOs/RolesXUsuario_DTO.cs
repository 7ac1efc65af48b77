/*
 * Link record pairing a usuario_id with a rol_id under its own id.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class RolesXUsuario_DTO
    {
        public int id { get; set; }
        public int usuario_id { get; set; }
        public int rol_id { get; set; }
    }
}
