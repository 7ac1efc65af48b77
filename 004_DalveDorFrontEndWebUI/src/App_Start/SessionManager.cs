/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace DalveDor.FrontEnd.WebUI.App_Start
{
    public class SessionManager
    {
        public SessionManager()
        {
        }
    }
}
