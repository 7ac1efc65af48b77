/*
 * Handles sign-in and session lookup. IniciarSesion makes a new GUID token, passes it to the
 * database function with the credentials, and then loads that session through
 * Obtener_SesionActual. Each call opens its own context and disposes it. Both methods report
 * failure with a plain Exception.
 */
using System;
using System.Linq;
using DalveDor.BackEnd.Security;
using DalveDor.BackEnd.Security.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.Security.Providers
{
    public class SecurityProvider : ISecurityProvider
    {
        public CurrentSession_DTO Obtener_SesionActual(string token)
        {
            using (var context = new DalveDor_db_security())
            {
                // Only the first row is used; any further rows for the token are ignored.
                var sesion = context.ObtenerSesionActiva(token).FirstOrDefault();
                if (sesion == null)
                    throw new Exception("No se detecta sesión activa");

                var currentSesion = new CurrentSession_DTO();
                currentSesion.tokenValido = sesion.tokenValido;
                currentSesion.inicioToken = sesion.inicioToken;
                currentSesion.vencimientoToken = sesion.vencimientoToken;
                currentSesion.User = new User_DTO()
                {
                    usuario_id = sesion.usuario_id,
                    cliente_id = sesion.cliente_id,
                    userName = sesion.userName,
                    nombreApellido = sesion.nombreApellido,
                    rolesDeUsuario = context.VIEW_RolesXSesion.Where(e => e.sesion_id == sesion.id)
                        .Select(e => new RolDeUsuario_DTO() { nombreRol = e.nombreRol, descripcionRol = e.descripcionRol, rol_id = e.rol_id })
                        .ToList()
                };
                return currentSesion;
            }
        }

        public CurrentSession_DTO IniciarSesion(string username , string password)
        {
            using (var context = new DalveDor_db_security())
            {
                // The token is generated here rather than by the database, so the same string can
                // be used right away to read the session back.
                string tokenValido = Guid.NewGuid().ToString();

                var tokenParam = new System.Data.Entity.Core.Objects.ObjectParameter("tokenValido", tokenValido);
                var ss = context.IniciarSesion(username, password ,tokenParam);

                if (ss == 0)
                {
                    throw new Exception("Error de usuario y/o contraseña");
                }

                // This opens a second context while the first is still open.
                return Obtener_SesionActual(tokenValido);
            }
        }
    }
}
