using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    /// <summary>
    /// The signed-in user of a CurrentSession_DTO; cliente_id is set only for a customer's web access.
    /// </summary>
    public class User_DTO
    {
        public int usuario_id { get; set; }
        public int? cliente_id { get; set; }
        public string userName { get; set; }
        public string nombreApellido { get; set; }
        public List<RolDeUsuario_DTO> rolesDeUsuario { get; set; }
    }
}
