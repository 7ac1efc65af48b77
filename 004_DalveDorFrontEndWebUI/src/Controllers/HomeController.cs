/*
 * Serves the home entry point. The constructor hands the injected services to the controller's
 * fields, and Index marks HOME as the selected option before choosing which page to show.
 */
namespace DalveDor.FrontEnd.WebUI.Controllers
{
    using DalveDor.BackEnd.DataRepository.Interfaces;
    using DalveDor.FrontEnd.WebCore.Services.Interfaces;
    using DalveDor.FrontEnd.WebUI.Models.Pages;
    using System.Web.Mvc;

    public class HomeController : BaseController
    {
        public HomeController(IRepository_Usuarios repUsuarios, IService_Security srvSecurity, IService_Menu srvMenu)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _repUsuarios = repUsuarios;
        }

        [TokenValidation("HOME")]
        public ActionResult Index()
        {
            CodigoOpcionSeleccionada = "HOME";
            CodigosOpcionNavegacion = new string[] { "HOME" };

            // A user whose session carries a client id is redirected to the client home action
            // instead of getting this view.
            if (CurrentSession.User.cliente_id.HasValue)
            {
                return RedirectToAction("Home", "UsuariosClientes");
            }
            else
            {
                return View();
            }
        }
    }
}
