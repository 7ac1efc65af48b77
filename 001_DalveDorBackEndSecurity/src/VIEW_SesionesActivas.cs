/*
 * A row of the active sessions view: a user's token with its start and expiry times.
 */
namespace DalveDor.BackEnd.Security
{
    public class VIEW_SesionesActivas
    {
        public int id { get; set; }
        public int usuario_id { get; set; }
        public string tokenValido { get; set; }
        public System.DateTime inicioToken { get; set; }
        public System.DateTime vencimientoToken { get; set; }
    }
}
