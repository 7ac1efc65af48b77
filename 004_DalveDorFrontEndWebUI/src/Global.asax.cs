/*
 * Starts the MVC site once per application: it runs the bootstrapper, registers the routes, then
 * makes sure the database exists.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using DalveDor.BackEnd.DataRepository;

namespace DalveDor.FrontEnd.WebUI
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            Bootstrapper.Initialise();

            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Home", action = "Index", id = UrlParameter.Optional });

            // Runs on every start but only builds the database when its file is missing.
            BaseDeDatos.CrearSiNoExiste();
        }
    }
}
