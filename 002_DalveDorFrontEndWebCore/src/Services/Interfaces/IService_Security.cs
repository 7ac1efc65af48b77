/*
 * Produces a CurrentSession_DTO either from a username and password at login or from a token
 * string.
 */
namespace DalveDor.FrontEnd.WebCore.Services.Interfaces
{
    using System;
    using System.Net.Http;
    using System.Web;
    using DalveDor.Common.Entities.DTOs;

    public interface IService_Security
    {
        CurrentSession_DTO Obtener_CurrentSession(String token);

        CurrentSession_DTO IniciarSession(string username, string password);
    }
}
