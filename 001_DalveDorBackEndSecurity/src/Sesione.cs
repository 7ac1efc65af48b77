/*
 * Entity for one session: its user, token, start and expiry times, active flag and optional
 * last-query time.
 */
namespace DalveDor.BackEnd.Security
{
    using System;
    
    public class Sesione
    {
        public int id { get; set; }
        public int usuario_id { get; set; }
        public string tokenValido { get; set; }
        public System.DateTime inicioToken { get; set; }
        public System.DateTime vencimientoToken { get; set; }
        public bool activo { get; set; }
        public Nullable<System.DateTime> ultimaConsulta { get; set; }
    
        public virtual Usuario Usuario { get; set; }
    }
}
