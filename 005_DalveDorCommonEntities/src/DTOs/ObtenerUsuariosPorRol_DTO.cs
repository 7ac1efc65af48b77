/*
 * Request by role id and response listing the users under that role as View_UsuariosXRol_DTO rows.
 */
using DalveDor.Common.Entities.BusinessEntities;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
    public class ObtenerUsuariosPorRol_Request: BaseDTO_Request
    {
        public int Rol_Id { get; set; }
    }

    public class ObtenerUsuariosPorRol_Response :BaseDTO_Response
    {
        public List<View_UsuariosXRol_DTO> Usuarios { get; set; }
    }
}
