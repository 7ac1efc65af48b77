/*
 * Carries a user name, a password and a requested URL as strings, plus a remember flag that
 * defaults to false.
 */
using System.Web;

namespace DalveDor.FrontEnd.WebUI.Models.Pages
{
    public class InicioSesion_Model
    {
        public string nombreUsuario { get; set; }

        public string password { get; set; }

        public bool recordarDatos { get; set; }

        public string urlRequested { get; set; }
    }
}
