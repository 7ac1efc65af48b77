namespace DalveDor.Common.Entities.DTOs
{
    /// <summary>
    /// A user holding a role, read from the view VIEW_UsuariosXRoles.
    /// </summary>
    public class View_UsuariosXRol_DTO
    {
        public int usuario_id { get; set; }
        public int rol_id { get; set; }
        public string nombreApellido { get; set; }
    }
}
