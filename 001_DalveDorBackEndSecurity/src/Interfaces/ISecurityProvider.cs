/*
 * Contract for signing in and for loading the session that matches a token.
 */
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.Security.Interfaces
{
    public interface ISecurityProvider
    {
        CurrentSession_DTO IniciarSesion(string username, string password);

        CurrentSession_DTO Obtener_SesionActual(string token);
    }
}
