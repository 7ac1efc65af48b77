/*
 * Delivery-route (reparto) service that passes every call to IRepository_Repartos. It lists
 * routes, reads one route by code or by id, lists the clients a route visits on a given day, and
 * saves route-sheet order or bulk day changes. It holds no state besides the repository.
 */
using System.Collections.Generic;
using DalveDor.FrontEnd.WebCore.Services.Interfaces;
using DalveDor.BackEnd.DataRepository.Interfaces;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Services.Implementations
{
    public class Service_Reparto :IService_Reparto
    {
        private IRepository_Repartos _repRepartos;
        public Service_Reparto(IRepository_Repartos repRepartos)
        {
            _repRepartos = repRepartos;
        }
        public List<RepartoDTO> ObtenerRepartos(string token)
        {
            return _repRepartos.ObtenerRepartos();
        }

        public List<VIEW_Repartos_DTO> ObtenerRepartosDetalles(CurrentSession_DTO currentSession)
        {
            return _repRepartos.ObtenerRepartosDetalles();
        }

        /// <summary>
        /// Overloaded with the int-id version below; this one finds a route by its text code.
        /// </summary>
        public RepartoDTO ObtenerReparto(string codigoDeReparto, CurrentSession_DTO currentSession)
        {
            return _repRepartos.ObtenerReparto(codigoDeReparto);
        }


        public List<VIEW_ClientesXRepartos_DTO> ObtenerClientesDeReparto(int reparto_id, int dia_id, string token)
        {

            return _repRepartos.ObtenerClientesDeReparto(reparto_id, dia_id);
        }

        public RepartoDTO ObtenerReparto(int reparto_id, string token)
        {
            return _repRepartos.ObtenerReparto(reparto_id);
        }

        /// <summary>
        /// Saves the edited client rows of a route sheet in a single repository call.
        /// </summary>
        public void GuardarCambiosHojaDeRuta(List<VIEW_ClientesXRepartos_DTO> clientes)
        {
            _repRepartos.GuardarCambiosHojaDeRuta(clientes);
        }

        public List<VIEW_ClientesXRepartos_DTO> ObtenerVisitasDeClientes(int cliente_id, string token)
        {
            return _repRepartos.ObtenerVisitasDeClientes(cliente_id);
        }

        /// <summary>
        /// Applies one route and one set of days to many clients at once; mantenerOrden is passed
        /// through unchanged.
        /// </summary>
        public void ModificacionMasivaRepartoDias(List<int> clientes, int reparto_id, List<int> dias_reparto,
            bool mantenerOrden, CurrentSession_DTO currentSession)
        {
            _repRepartos.ModificacionMasivaRepartoDias(clientes, reparto_id, dias_reparto, mantenerOrden);
        }
    }
}
