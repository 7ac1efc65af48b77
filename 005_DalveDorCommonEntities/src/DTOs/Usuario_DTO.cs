/*
 * User record with name, login, password string, contact fields, dni and an activo flag, plus role
 * links and group ids. Neither list is initialized, so both start null.
 */
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class Usuario_DTO
    {
        public int id { get; set; }
        public string nombreApellido { get; set; }
        public string userName { get; set; }
        public string password { get; set; }
        public string email { get; set; }
        public string telefono { get; set; }
        public string dni { get; set; }
        public bool activo { get; set; }
        public List<RolesXUsuario_DTO> RolesDelUsuario { get; set; }
        public List<int> IdsGrupos { get; set; }
    }
}
