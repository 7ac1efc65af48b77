using System;
using DalveDor.BackEnd.Security;
using DalveDor.BackEnd.Security.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.BackEnd.Security.Providers
{
    public class SecurityProvider : ISecurityProvider
    {
        [Obsolete]
        public CurrentSession_DTO Obtener_SesionActual(string token)
        {
            var currentSesion = default(CurrentSession_DTO);
            return currentSesion;
        }

        public CurrentSession_DTO IniciarSesion(string username , string password)
        {
            using (var context = new DalveDor_db_security())
            {
                string tokenValido = string.Empty;

                var usernameParam = new System.Data.Entity.Core.Objects.ObjectParameter("tokenValido", typeof(string));
                var ss = context.IniciarSesion(username, password ,usernameParam);

                try
                {
                    return Obtener_SesionActual(usernameParam.Value.ToString());
                }
                catch (Exception)
                {
                    throw new Exception("Error de usuario y/o contraseña");
                }

            }
        }
    }
}
