namespace DalveDor.Common.Entities.DTOs
{
    /// <summary>
    /// A user as read from the view VIEW_Usuarios.
    /// </summary>
    public class VIEW_Usuario_DTO
    {
        public int id { get; set; }
        public string userName { get; set; }
        public string nombreApellido { get; set; }
    }
}
