/*
 * Pairs a session token with its start and expiry times and the current user, and separately holds
 * a role's name, description and id.
 */
using System;


namespace DalveDor.Common.Entities.BusinessEntities
{
    public class CurrentSession_BE
    {
        public int id { get; set; }
         
        public  string tokenValido     { get; set; }
        public DateTime inicioToken { get; set; }
        public DateTime vencimientoToken{ get; set; }
        public CurrentUser_BE User { get; set; }
    }


    public class RolDeUsuario_BE
    {
        public string nombreRol { get; set; }
        public string descripcionRol { get; set; }
        public int rol_id { get; set; }
    }
}
