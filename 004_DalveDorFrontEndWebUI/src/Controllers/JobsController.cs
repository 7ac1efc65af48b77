/*
 * Hands the injected security, menu, general-service and user-repository dependencies to fields
 * inherited from BaseController. The controller declares no actions of its own; its only member is
 * this constructor.
 */
using System.Web;
using System.Web.Mvc;
using DalveDor.BackEnd.Common.Utilities;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;

namespace DalveDor.FrontEnd.WebUI.Controllers
{
    public class JobsController : BaseController
    {
        public JobsController(
            IRepository_Usuarios repUsuarios,
            IService_Security srvSecurity,
            IService_Menu srvMenu,
            IService_General srvGeneral)
        {
            _srvSecurity = srvSecurity;
            _srvMenu = srvMenu;
            _srvGeneral = srvGeneral;
            _repUsuarios = repUsuarios;
        }
    }
}
