/*
 * Row shape returned by the ObtenerSesionActiva function, joining a session's token and validity
 * window with its user's details. SecurityProvider copies part of it into CurrentSession_DTO and
 * uses id to fetch the session's roles.
 */
namespace DalveDor.BackEnd.Security
{
    using System;
    
    public class ObtenerSesionActiva_Result
    {
        public int id { get; set; }
        public int usuario_id { get; set; }
        public string tokenValido { get; set; }
        public System.DateTime inicioToken { get; set; }
        public System.DateTime vencimientoToken { get; set; }
        public string nombreApellido { get; set; }
        public string userName { get; set; }
        public string email { get; set; }
        public string telefono { get; set; }
        public string dni { get; set; }
        public bool usuarioActivo { get; set; }
        public Nullable<int> cliente_id { get; set; }
        public int esPrimerAcceso { get; set; }
    }
}
