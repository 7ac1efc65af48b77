/*
 * Passes session requests straight to the security provider injected in the constructor. One call
 * resolves the current session from a token, the other logs in with a username and password, and
 * both return the provider's session DTO unchanged. The provider reference is the only state the
 * class holds.
 */
using System.Web;

using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;
using DalveDor.BackEnd.Security.Interfaces;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Security : IService_Security
    {
        //-------------------------------------------
        //    Dependencies
        //-------------------------------------------
        ISecurityProvider _provSecurity;

        //-------------------------------------------
        //    Constructor
        //-------------------------------------------
        public Service_Security(ISecurityProvider provSecurity)
        {
            _provSecurity = provSecurity;
        }

        //-------------------------------------------
        //    Metodos
        //-------------------------------------------
        public CurrentSession_DTO Obtener_CurrentSession(string token)
        {
            return _provSecurity.Obtener_SesionActual(token);
        }


        public CurrentSession_DTO IniciarSession(string username, string password)
        {
            return _provSecurity.IniciarSesion(username, password); 
        }
    }
}
